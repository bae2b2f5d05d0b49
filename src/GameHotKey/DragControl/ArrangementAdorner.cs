/*
 * Draws square handles at the corners of an element and lets the user drag them to resize it,
 * keeping it square and inside its parent Canvas. Each enabled corner gets a Thumb whose drag
 * events do the resize. Drag start takes a snapshot of the location. Each drag delta works out a
 * new width from one drag axis, sets the height equal to it, clamps both to the canvas, shifts the
 * stored location for corners that move the top or left edge, and writes the location back through
 * SetLocation. Drag completion reports the old and new rectangles through ArrangementChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using EvlaZo.GameHotKey.Widget;

namespace EvlaZo.GameHotKey.DragControl
{
    /// <summary>
    /// Abstract; a subclass supplies GetLocation and SetLocation, which the drag handlers use to
    /// read the starting position and to move the element.
    /// </summary>
    public abstract class ArrangementAdorner : Adorner
    {
        #region Private Constant Fields

        /// <summary>
        /// Side of each corner handle in device-independent units; ArrangeOverride uses it both as
        /// the handle size and as the inset from the right and bottom edges.
        /// </summary>
        private const double ThumbSideLength = 6.0;

        #endregion

        #region Private Fields

        /// <summary>
        /// Holds only the thumbs that were created, in the order they were added, and serves as
        /// this adorner's visual children.
        /// </summary>
        private readonly VisualCollection visualCollection;
        /// <summary>
        /// Flag set fixed at construction; a corner gets a thumb only when its flag is fully
        /// contained in this set.
        /// </summary>
        private readonly ArrangementDirection direction;

        /// <summary>
        /// Stays null when its corner is not enabled; ArrangeThumbIfNeeded skips null thumbs.
        /// </summary>
        private readonly Thumb leftTopthumb;
        private readonly Thumb rightTopThumb;
        private readonly Thumb rightBottomThumb;
        private readonly Thumb leftBottomThumb;

        /// <summary>
        /// Location taken when a drag starts and then shifted by each accepted delta;
        /// ThumbDragDelta writes it back to the element on every delta.
        /// </summary>
        private Point currentLocation;
        private Size oldSize;
        /// <summary>
        /// Drag-start position used as the top-left of the old rectangle reported when the drag
        /// completes.
        /// </summary>
        private double oldLeft;
        private double oldTop;

        #endregion

        #region Protected Abstract Methods

        /// <summary>
        /// The drag handlers read the position only through this method at drag start and drag
        /// completion.
        /// </summary>
        protected abstract Point GetLocation(FrameworkElement element);

        protected abstract void SetLocation(FrameworkElement element, Point location);

        #endregion

        #region Protected Constructors

        /// <summary>
        /// Thumbs are added in the fixed order left-top, right-top, right-bottom, left-bottom, so
        /// visual child indexes follow that order among the enabled corners.
        /// </summary>
        protected ArrangementAdorner(FrameworkElement adornedElement, ArrangementDirection arrangementDirection = ArrangementDirection.All)
            : base(adornedElement)
        {
            this.direction = arrangementDirection;
            this.visualCollection = new VisualCollection(this);

            // Add thumbs that enable the user to resize the adorned element.
            AddThumbIfNeeded(ref this.leftTopthumb, ArrangementDirection.LeftTop, HorizontalAlignment.Left, VerticalAlignment.Top, Cursors.SizeNWSE, "leftTopthumb");
            AddThumbIfNeeded(ref this.rightTopThumb, ArrangementDirection.RightTop, HorizontalAlignment.Right, VerticalAlignment.Top, Cursors.SizeNESW, "rightTopThumb");
            AddThumbIfNeeded(ref this.rightBottomThumb, ArrangementDirection.RightBottom, HorizontalAlignment.Right, VerticalAlignment.Bottom, Cursors.SizeNWSE, "rightBottomThumb");
            AddThumbIfNeeded(ref this.leftBottomThumb, ArrangementDirection.LeftBottom, HorizontalAlignment.Left, VerticalAlignment.Bottom, Cursors.SizeNESW, "leftBottomThumb");
        }

        #endregion

        #region Event Definitions

        /// <summary>
        /// Raised from ThumbDragCompleted once per finished drag when there are subscribers, even
        /// if nothing moved or resized.
        /// </summary>
        public event EventHandler<ArrangementChangedEventArgs> ArrangementChanged;

        #endregion

        #region Protected Properties

        /// <summary>
        /// Equals the number of enabled corners; WPF uses this count with GetVisualChild to render
        /// and hit-test the thumbs.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get
            {
                return visualCollection.Count;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Places each 6x6 thumb at a corner of the arranged size; for example, with finalSize
        /// 100x80 the right-bottom thumb goes at (94, 74).
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            ArrangeThumbIfNeeded(this.leftTopthumb, new Point(0.0, 0.0), new Size(ThumbSideLength, ThumbSideLength));
            ArrangeThumbIfNeeded(this.rightTopThumb, new Point(finalSize.Width - ThumbSideLength, 0.0), new Size(ThumbSideLength, ThumbSideLength));
            ArrangeThumbIfNeeded(this.rightBottomThumb, new Point(finalSize.Width - ThumbSideLength, finalSize.Height - ThumbSideLength), new Size(ThumbSideLength, ThumbSideLength));
            ArrangeThumbIfNeeded(this.leftBottomThumb, new Point(0.0, finalSize.Height - ThumbSideLength), new Size(ThumbSideLength, ThumbSideLength));
            return base.ArrangeOverride(finalSize);
        }

        protected override Visual GetVisualChild(int index)
        {
            return visualCollection[index];
        }

        /// <summary>
        /// Overrides must keep Name as given, because ThumbDragDelta chooses the resize behaviour
        /// by switching on the thumb's Name.
        /// </summary>
        protected virtual Thumb CreateResizeThumb(HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Cursor cursor, string name)
        {
            Thumb resizeThumb = new Thumb
            {
                Name = name,
                HorizontalAlignment = horizontalAlignment,
                VerticalAlignment = verticalAlignment,
                Cursor = cursor,
                Template = GetResizeThumbControlTemplate(),
            };
            return resizeThumb;
        }

        /// <summary>
        /// Checks only that the location after the offset keeps X at zero or more; with
        /// currentLocation.X 5 and offset X -8, the result is -3 and is rejected.
        /// </summary>
        protected virtual bool IsLocationOffsetLegal(FrameworkElement element, Vector offset)
        {
            var temp = currentLocation + offset;
            if (temp.X < 0)
            {
                return false;
            }
            return true;
        }

        protected virtual double GetWidth(FrameworkElement element)
        {
            return element.Width;
        }

        protected virtual double GetHeight(FrameworkElement element)
        {
            return element.Height;
        }

        protected virtual double GetX(FrameworkElement element)
        {
            return Canvas.GetLeft(element);
        }

        protected virtual double GetY(FrameworkElement element)
        {
            return Canvas.GetTop(element);
        }

        /// <summary>
        /// Legal means the resulting width is between MinWidth and MaxWidth, both inclusive; an
        /// unset (NaN) Width makes the sum NaN, so the check fails and no resize happens.
        /// </summary>
        protected virtual bool IsWidthDeltaLegal(FrameworkElement element, double widthDelta)
        {
            double size = GetWidth(element) + widthDelta;
            return IsInRange(element.MaxWidth, element.MinWidth, size);
        }

        protected virtual bool IsHeightDeltaLegal(FrameworkElement element, double heightDelta)
        {
            double size = GetHeight(element) + heightDelta;
            return IsInRange(element.MaxHeight, element.MinHeight, size);
        }

        protected virtual void SetWidthDelta(FrameworkElement element, double widthDelta)
        {
            element.Width += widthDelta;
        }

        protected virtual void SetHeightDelta(FrameworkElement element, double heightDelta)
        {
            element.Height += heightDelta;
        }

        #endregion

        /// <summary>
        /// Only for an enabled corner: builds the thumb, wires the three drag handlers and adds it
        /// as a visual child; otherwise the field stays null.
        /// </summary>
        private void AddThumbIfNeeded(ref Thumb thumb, ArrangementDirection arrangementDirection, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment, Cursor cursor, string name)
        {
            if (HasDirectionFlagSet(arrangementDirection))
            {
                thumb = CreateResizeThumb(horizontalAlignment, verticalAlignment, cursor, name);
                thumb.DragStarted += ThumbDragStarted;
                thumb.DragDelta += ThumbDragDelta;
                thumb.DragCompleted += ThumbDragCompleted;
                this.visualCollection.Add(thumb);
            }
        }

        /// <summary>
        /// True only when every bit of the given flag is present in the direction set, so a
        /// multi-bit flag needs all of its bits.
        /// </summary>
        private bool HasDirectionFlagSet(ArrangementDirection arrangementDirection)
        {
            return (this.direction & arrangementDirection) == arrangementDirection;
        }

        /// <summary>
        /// Builds a new template for each thumb that renders it as a rectangle with white fill and
        /// white stroke.
        /// </summary>
        private ControlTemplate GetResizeThumbControlTemplate()
        {
            FrameworkElementFactory element = new FrameworkElementFactory(typeof(Rectangle));
            element.SetValue(Rectangle.FillProperty, Brushes.White);
            element.SetValue(Rectangle.StrokeProperty, Brushes.White);

            ControlTemplate template = new ControlTemplate
            {
                TargetType = typeof(Thumb),
                VisualTree = element
            };
            return template;
        }

        /// <summary>
        /// Fixed Width and Height are set unless the thumb stretches on that axis; the thumbs built
        /// here use left/right and top/bottom alignments, so both get set.
        /// </summary>
        private void ArrangeThumbIfNeeded(Thumb thumb, Point location, Size size)
        {
            if (thumb != null)
            {
                if (thumb.HorizontalAlignment != HorizontalAlignment.Stretch)
                {
                    thumb.Width = size.Width;
                }
                if (thumb.VerticalAlignment != VerticalAlignment.Stretch)
                {
                    thumb.Height = size.Height;
                }
                thumb.Arrange(new Rect(location, size));
            }
        }

        /// <summary>
        /// Inclusive at both ends; note that the maximum comes first in the argument order.
        /// </summary>
        private bool IsInRange(double maximum, double minimum, double value)
        {
            return value >= minimum && value <= maximum;
        }

        /// <summary>
        /// Runs once at the start of each drag, so every delta in that drag builds on this
        /// snapshot.
        /// </summary>
        private void ThumbDragStarted(object sender, DragStartedEventArgs e)
        {
            var element = AdornedElement as FrameworkElement;
            // Snapshot the original value.
            this.currentLocation = GetLocation(element);
            this.oldLeft = currentLocation.X;
            this.oldTop = currentLocation.Y;
            var width = GetWidth(element);
            var height = GetHeight(element);
            this.oldSize = new Size(width, width);
        }

        /// <summary>
        /// Acts only when the element's parent is a Canvas; otherwise nothing changes. Each case
        /// takes a single drag axis, derives the new width, makes the height equal to it, and
        /// clamps both to the canvas's right and bottom edges.
        /// </summary>
        private void ThumbDragDelta(object sender, DragDeltaEventArgs e)
        {
            var element = AdornedElement as FrameworkElement;
            var currentThumb = sender as Thumb;
            if (element.Parent is Canvas)
            {
                // Adjust the location of the control and the size of the adorned control and adorner
                // based on the changes that the user has made to the thumb.
                var canvas = element.Parent as Canvas;

                // Dispatches on the thumb Name set in the constructor; an unknown name falls to
                // default and only writes the current location back.
                switch (currentThumb.Name)
                {
                    // Left-top moves both the left and top edges by the vertical drag, so the
                    // right-bottom corner stays put: at X 100, width 50 and VerticalChange -10,
                    // the width becomes 60 and X moves to 90, keeping the right edge at 150.
                    case "leftTopthumb":
                        var leftTopOffset = new Vector(e.VerticalChange, e.VerticalChange);
                        if (IsLocationOffsetLegal(element, leftTopOffset))
                        {
                            if (IsHeightDeltaLegal(element, -e.VerticalChange))
                            {
                                var delta = e.VerticalChange;
                                var horizontalChange = delta;
                                var verticalChange = delta;
                                var width = GetWidth(element) - delta;
                                var height = width;
                                var canMove = true;
                                // This break leaves the switch with no size change; SetLocation
                                // below still runs with the unchanged location.
                                if (GetX(element) + delta <= 0 || GetY(element)+delta<=0)
                                {
                                    break;
                                }
                                // If the square would pass the canvas edge, it is shrunk to fit
                                // and canMove is cleared, so the size changes but the location is
                                // not shifted on this delta.
                                if (GetX(element) + width >= canvas.Width)
                                {
                                    width = canvas.Width - GetX(element);
                                    height = width;
                                    canMove = false;
                                }
                                if (GetY(element) + height >= canvas.Height)
                                {
                                    height = canvas.Height - GetY(element);
                                    width = height;
                                    canMove = false;
                                }
                                element.Width = width;
                                element.Height = height;
                                // Marks the widget's hotkey state as changed after each applied
                                // resize.
                                handleSizeChangeSavaState(element);
                                if (canMove)
                                {
                                    currentLocation.Offset(horizontalChange, verticalChange);
                                }
                            }
                        }

                        break;
                    // Right-top moves only the top edge, driven by the vertical drag; the left
                    // edge stays fixed, so only the right side is clamped to the canvas.
                    case "rightTopThumb":
                        var rightTopOffset = new Vector(0.0, e.VerticalChange);
                        if (IsLocationOffsetLegal(element, rightTopOffset))
                        {
                            if (IsHeightDeltaLegal(element, -e.VerticalChange))
                            {
                                var delta = e.VerticalChange;
                                var horizontalChange = 0.0;
                                var verticalChange = delta;
                                var width = GetWidth(element) - delta;
                                var height = width;
                                if (GetY(element) + delta <= 0)
                                {
                                    break;
                                }
                                var canMove = true;
                                if (GetX(element) + width >= canvas.Width)
                                {
                                    width = canvas.Width - GetX(element);
                                    height = width;
                                    canMove = false;
                                }
                                element.Width = width;
                                element.Height = height;
                                handleSizeChangeSavaState(element);
                                if (canMove)
                                {
                                    currentLocation.Offset(horizontalChange, verticalChange);
                                }
                                
                            }
                        }
                        break;
                    // Left-bottom moves only the left edge, driven by the horizontal drag; the top
                    // stays fixed, so only the bottom is clamped to the canvas.
                    case "leftBottomThumb":
                        var leftBottomOffset = new Vector(e.HorizontalChange, 0.0);
                        if (IsLocationOffsetLegal(element, leftBottomOffset))
                        {
                            if (IsWidthDeltaLegal(element, -e.HorizontalChange))
                            {
                                var delta = e.HorizontalChange;
                                var horizontalChange = delta;
                                var verticalChange = 0.0;
                                var width = GetWidth(element) - delta;
                                var height = width;
                                if (GetX(element) + delta <= 0)
                                {
                                    break;
                                }
                                var canMove = true;
                                if (GetY(element) + height >= canvas.Height)
                                {
                                    height = canvas.Height - GetY(element);
                                    width = height;
                                    canMove = false;
                                }
                                element.Width = width;
                                element.Height = height;
                                handleSizeChangeSavaState(element);
                                if (canMove)
                                {
                                    currentLocation.Offset(horizontalChange, verticalChange);
                                }
                                
                            }

                        }
                        break;
                    // Right-bottom never moves the location. At X 100, width 50, canvas width 200
                    // and HorizontalChange 80, the width becomes 130 and is clamped to 100. If Y
                    // is 150 and the canvas height is 200, the height is then clamped to 50 and
                    // the width follows.
                    case "rightBottomThumb":
                        if (IsWidthDeltaLegal(element, e.HorizontalChange))
                        {
                            var delta = e.HorizontalChange;
                            var width = GetWidth(element) + delta;
                            var height = width;
                            if (GetX(element) + width >= canvas.Width)
                            {
                                width = canvas.Width - GetX(element);
                                height = width;
                            }
                            if (GetY(element) + height >= canvas.Height)
                            {
                                height = canvas.Height - GetY(element);
                                width = height;
                            }
                            element.Width = width;
                            element.Height = height;
                            handleSizeChangeSavaState(element);
                        }
                        break;
                    default:
                        break;
                }

                // Applies the accumulated location on every delta, including when a case left the
                // switch early.
                SetLocation(element, currentLocation);
            }
            
        }

        /// <summary>
        /// The old rectangle comes from the drag-start snapshot; the new one reads the element's
        /// current location and size.
        /// </summary>
        private void ThumbDragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (ArrangementChanged != null)
            {
                var element = AdornedElement as FrameworkElement;
                var oldArrangement = new Rect(new Point(this.oldLeft, this.oldTop), this.oldSize);
                var newArrangement = new Rect(GetLocation(element), new Size(GetWidth(element), GetHeight(element)));
                ArrangementChanged(this, new ArrangementChangedEventArgs(oldArrangement, newArrangement));
            }
        }

        /// <summary>
        /// Only the two hotkey widget types are notified; any other adorned element is resized with
        /// no notification.
        /// </summary>
        private void handleSizeChangeSavaState(FrameworkElement element)
        {
            if (element is GameHotKeyForDirection)
            {
                GameHotKeyForDirection directionControl = element as GameHotKeyForDirection;
                directionControl.HotKeySaveStateChanged(true);
            }
            else if(element is GameHotKeyForRightMouseMove)
            {
                GameHotKeyForRightMouseMove rightMouseMoveControl = element as GameHotKeyForRightMouseMove;
                rightMouseMoveControl.HotKeySaveStateChanged(true);
            }
        }
    }
}
