/*
 * Draws a copy of a dragged element centered on the mouse cursor, as a layer above the element it
 * adorns. The constructor takes the adorned element as the one to draw, and DraggedElement can
 * replace it. OnRender paints that element with a VisualBrush at the cursor position it reads from
 * Win32 each time rendering runs.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey
{
    public class GameHotKeyDragAdorner : Adorner
    {
        private FrameworkElement mDraggedElement = null;
        public GameHotKeyDragAdorner(UIElement parent)
            : base(parent)
        {
            // Keeps the drawn copy out of hit testing, so mouse events under the cursor reach the
            // elements beneath it instead of the adorner.
            this.IsHitTestVisible = false;
            mDraggedElement = parent as FrameworkElement;
        }
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (this.mDraggedElement != null)
            {
                Win32.POINT ptScreenSpace = new Win32.POINT();
                // Nothing is drawn if the cursor position cannot be read, or if no element is set.
                if (Win32.GetCursorPos(ref ptScreenSpace))
                {
                    Point ptZoomSpace = this.PointFromScreen(new Point(ptScreenSpace.X, ptScreenSpace.Y));
                    // Centers a box of the element's size on the cursor, in adorner coordinates: a
                    // cursor at (300, 200) with an 80 by 40 element gives a rectangle at (260,
                    // 180), 80 wide and 40 high.
                    Rect r = new Rect(ptZoomSpace.X - this.mDraggedElement.ActualWidth / 2, ptZoomSpace.Y - this.mDraggedElement.ActualHeight / 2, this.mDraggedElement.ActualWidth, this.mDraggedElement.ActualHeight);
                    drawingContext.PushOpacity(1d);
                    drawingContext.DrawRectangle(new VisualBrush(this.mDraggedElement), new Pen(Brushes.Transparent, 0d), r);
                }
            }
        }
        public FrameworkElement DraggedElement
        {
            get { return mDraggedElement; }
            set { mDraggedElement = value; }
        }
    }
}
