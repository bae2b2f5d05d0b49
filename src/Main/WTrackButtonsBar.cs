/*
 * Track bar that snaps to button items: a single left click on one of the inherited buttonItems
 * sets the bar's Value to that item's Value and raises the button-click event.
 */
using System;
using System.Windows.Forms;

namespace EvlaZo.Main
{
    /// <summary>
    /// 按钮BAR
    /// </summary>
    public class WTrackButtonsBar: WTrackBar
    {
        public WTrackButtonsBar()
        {
            TrackLineWidth = 10;
            TrackSliderSize = new System.Drawing.Size(20,20);

            IsDrawBackgroundText = true;
            VewSliderValueFont = true;

        }
        /// <summary>
        /// Empty overrides skip the base handlers entirely, so MouseMove and MouseUp events are not
        /// raised.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {

        }
        protected override void OnMouseUp(MouseEventArgs e)
        {

        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.Focus();
            // Double-clicks and other buttons are ignored.
            if (e.Button == MouseButtons.Left && e.Clicks == 1)
            {
                ButtonItem btn = buttonItems.IndexOf(e.Location);
                if (btn != null)
                {
                    this.isMouseDown = true;
                    this.Value = btn.Value;

                    ActivateButtonClickEvent(btn,e);
                }
            }
        }
    }
}
