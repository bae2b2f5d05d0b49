using System;

namespace EvlaZo.GameHotKey.DragControl
{
    /// <summary>
    /// Corners that get a resize thumb. All is the four corners.
    /// </summary>
    [Flags]
    public enum ArrangementDirection
    {
        LeftTop = 1,
        RightTop = 2,
        RightBottom = 4,
        LeftBottom = 8,
        All = LeftTop | RightTop | RightBottom | LeftBottom
    }
}
