/*
 * Adorner whose element position lives in the Canvas.Left and Canvas.Top attached properties, read
 * together as one point and written back one axis at a time during drags.
 */
using System.Windows;
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.DragControl
{
    public class CanvasArrangementAdorner : ArrangementAdorner
    {
        #region Constructors

        public CanvasArrangementAdorner(FrameworkElement adornedElement, ArrangementDirection arrangementDirection = ArrangementDirection.All)
            : base(adornedElement, arrangementDirection)
        {
        }

        #endregion

        #region Methods

        protected override Point GetLocation(FrameworkElement element)
        {
            // Either coordinate is NaN when that attached property was never set on the element.
            return new Point(Canvas.GetLeft(element), Canvas.GetTop(element));
        }

        protected override void SetLocation(FrameworkElement element, Point location)
        {
            Canvas.SetLeft(element, location.X);
            Canvas.SetTop(element, location.Y);
        }

        #endregion
    }
}
