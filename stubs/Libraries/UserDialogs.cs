// Stand-in for Acr.UserDialogs: Loading marks the page on top busy (Page.IsBusy) until disposed; Alert shows that page's DisplayAlert.
using System;
using System.Collections.Generic;
using System.Threading;
using Libraries;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public enum MaskType
    {
        Black,
        Clear,
        Gradient
    }

    public interface IProgressDialog : IDisposable
    {
    }

    public interface IUserDialogs
    {
        IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null);

        IDisposable Alert(string message, string title = null, string okText = null);
    }

    public static class UserDialogs
    {
        public static IUserDialogs Instance { get; } = new UserDialogsImpl();
    }

    class UserDialogsImpl : IUserDialogs
    {
        public IProgressDialog Loading(string title = null, Action onCancel = null, string cancelText = null, bool show = true, MaskType? maskType = null)
        {
            return new ProgressDialog();
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Device.BeginInvokeOnMainThread(() => TopPage.Find()?.DisplayAlert(title ?? "", message, okText ?? "OK"));
            return new AlertDialog();
        }
    }

    class AlertDialog : IDisposable
    {
        public void Dispose()
        {
        }
    }

    // Open dialogs are counted per page; the page is busy while its count is above zero.
    // The count and IsBusy change on the main thread only: opening runs at once when called there,
    // closing is always queued, so it runs after its own opening.
    class ProgressDialog : IProgressDialog
    {
        static readonly Dictionary<Page, int> open = new Dictionary<Page, int>();

        Page page;
        int disposed;

        public ProgressDialog()
        {
            Action opening = () =>
            {
                page = TopPage.Find();
                if (page != null)
                {
                    open.TryGetValue(page, out int count);
                    open[page] = count + 1;
                    page.IsBusy = true;
                }
            };
            if (Device.IsInvokeRequired)
            {
                Device.BeginInvokeOnMainThread(opening);
            }
            else
            {
                opening();
            }
        }

        public void Dispose()
        {
            if (Interlocked.Exchange(ref disposed, 1) == 1)
            {
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                if (page != null && --open[page] == 0)
                {
                    open.Remove(page);
                    page.IsBusy = false;
                }
            });
        }
    }
}
