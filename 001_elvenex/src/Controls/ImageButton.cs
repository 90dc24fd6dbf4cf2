/*
 * Makes an Image act as a button: a tap shrinks it to 80% and back, then runs the bindable Command
 * with CommandParameter when one is set.
 */
using System.Windows.Input;
using elvenex.Common;
using Xamarin.Forms;

namespace elvenex.Controls
{
	public class ImageButton : Image
    {
	    public ImageButton() => Initialize();

        /// <summary>
        /// The getter builds a new Command each time it is read, so the recognizer keeps the one
        /// made here.
        /// </summary>
        public void Initialize() => GestureRecognizers.Add(new TapGestureRecognizer { Command = TransitionCommand });

        public static readonly BindableProperty CommandProperty = BindableProperty.Create<ImageButton, ICommand>(p => p.Command, default(ICommand), BindingMode.OneWay);
		public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create<ImageButton, object>(p => p.CommandParameter, null, BindingMode.OneWay);

		ICommand TransitionCommand
        {
			get 
            {
				return new Command(async () =>
				{
					AnchorX = .48;
					AnchorY = .48;
					// About 200 ms in all, 50 to shrink, a 100 pause and 50 to restore, before the
					// command runs.
					await this.ScaleTo(.8, 50, Easing.Linear);
					await System.Threading.Tasks.Task.Delay(100);
					await this.ScaleTo(1, 50, Easing.Linear);

					// Command is read only after the animation, so a null value means the tap just
					// animates.
					if (Command != null)
                    {
                        Command.Execute(CommandParameter);
					}
				});
			}
		}

		public ICommand Command
        {
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public ButtonType Type { get; set; }

		public object CommandParameter
        {
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}
	}
}
