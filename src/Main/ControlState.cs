namespace EvlaZo.Main
{
    /// <summary>
    /// 控件的鼠标状态 (WTrackBar)
    /// </summary>
    public enum ControlState
    {
        Normal,
        Hover,
        Pressed,
        Focused
    }
}
