using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace elvenex.Views.Agenda
{
	public static class PageExtensions
	{
		/// <summary>
		/// Callable from any thread. The returned task completes only after the user dismisses the
		/// alert, with true for accept.
		/// </summary>
		public static Task<bool> DisplayAlertOnUi (this Page source, string title, string message, string accept, string cancel)
		{
			// Create the TaskCompletionSource, which has the async that we need to display
			var doneSource = new TaskCompletionSource<bool>();
			Device.BeginInvokeOnMainThread(async () => {
				// The lambda is async void, so failures are passed to the task instead of escaping
				// on the main thread.
				try
				{
					// Fire the DisplayAlert async thread
					var result = await source.DisplayAlert(title, message, accept, cancel);
					// Set the result of the alert as the task's result
					doneSource.SetResult(result);
				}
				catch (Exception ex)
                {
					// Set an exception as the result
					doneSource.SetException(ex);
                }
			}); // <--This is our action

			// Return the task to the caller
			return doneSource.Task;
		}
	}
}
