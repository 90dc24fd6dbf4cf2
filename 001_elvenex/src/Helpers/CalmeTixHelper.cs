/*
 * Finds the Add and Info image buttons among a grid's children, moves them to the end of the
 * children list and starts their animations. On iOS both buttons are handled, and true is returned
 * even when neither is found. On Android or Windows only the Info button is moved, and true is
 * returned only when it exists. Any other platform gets false and no changes.
 */
using elvenex.Common;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ImageButton = elvenex.Controls.ImageButton;

namespace elvenex.Helpers
{
    public static class CalmeTixHelper
    {
        public static bool SetImageButtonOnTop(ref Grid rootGrid)
        {
            ImageButton addButton = null;
            ImageButton infoButton = null;
            // If several children share a button type, the last one in the list is the one kept.
            foreach (var child in rootGrid.Children)
            {
                var imgbtn = child as ImageButton;
                if (imgbtn != null)
                {
                    if (imgbtn.Type == ButtonType.Add)
                    {
                        addButton = imgbtn;
                    }
                    if(imgbtn.Type == ButtonType.Info)
                    {
                        infoButton = imgbtn;
                    }
                }
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                if (addButton != null)
                {
                    // Removing and re-adding puts the button last in Children, so it is drawn
                    // above the earlier children.
                    rootGrid.Children.Remove(addButton);
                    rootGrid.Children.Add(addButton);
                    AnimationHelper.Animate(addButton, Device.OS);
                }
                if (infoButton != null)
                {
                    rootGrid.Children.Remove(infoButton);
                    rootGrid.Children.Add(infoButton);
                    AnimationHelper.AnimateScale(infoButton);
                }
                return true;
            }
            else if (Device.OS == TargetPlatform.Android || Device.OS == TargetPlatform.Windows)
            {
                if (infoButton != null)
                {
                    rootGrid.Children.Remove(infoButton);
                    rootGrid.Children.Add(infoButton);
                    AnimationHelper.Animate(infoButton, Device.OS);
                    return true;
                }
            }
            return false;
        }
    }
}
