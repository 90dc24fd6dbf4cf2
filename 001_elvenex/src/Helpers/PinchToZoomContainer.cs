/*
 * Lets the user pinch to scale the wrapped content, never below 1, while keeping it inside the
 * view. The constructor attaches a pinch recognizer. Each gesture stores its start scale, updates
 * the scale and translation while running, and on completion saves the translation as the offset
 * the next gesture starts from.
 */
using Xamarin.Forms;

namespace elvenex.Helpers
{
    public class PinchToZoomContainer : ContentView
    {
        private double currentScale = 1;
        private double startScale = 1;
        private double xOffset = 0;
        private double yOffset = 0;

        public PinchToZoomContainer()
        {
            try
            {

                PinchGestureRecognizer pinchGesture = new PinchGestureRecognizer();
                pinchGesture.PinchUpdated += OnPinchUpdated;
                GestureRecognizers.Add(pinchGesture);
            }
            catch (System.Exception ex)
            {
                // Failures while attaching the recognizer go to Static.RegisterError instead of
                // propagating.
                Static.RegisterError(ex, "PinchToZoomContainer.cs", "", "");
            }
        }


        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                startScale = Content.Scale;
                // A top-left anchor lets the translation be computed from the content's origin.
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            if (e.Status == GestureStatus.Running)
            {
                // Each event adds its relative change times the start scale; for example, a start
                // scale of 1 and an e.Scale of 1.1 raise the scale by 0.1.
                currentScale += (e.Scale - 1) * startScale;
                currentScale = System.Math.Max(1, currentScale);

                var renderedX = Content.X + xOffset;
                var deltaX = renderedX / Width;
                var deltaWidth = Width / (Content.Width * startScale);
                var originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                var renderedY = Content.Y + yOffset;
                var deltaY = renderedY / Height;
                var deltaHeight = Height / (Content.Height * startScale);
                var originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                var targetX = xOffset - (originX * Content.Width) * (currentScale - startScale);
                var targetY = yOffset - (originY * Content.Height) * (currentScale - startScale);


                // Clamping to [-size*(scale-1), 0] keeps the scaled content covering the original
                // area; at scale 2 and width 300, X stays between -300 and 0.
                Content.TranslationX =
                    targetX.Clamp(-Content.Width * (currentScale - 1), 0);
                Content.TranslationY =
                    targetY.Clamp(-Content.Height * (currentScale - 1), 0);
                Content.Scale = currentScale;
            }
            if (e.Status == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
