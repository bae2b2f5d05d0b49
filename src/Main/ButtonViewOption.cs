namespace EvlaZo.Main
{
    /// <summary>
    /// 按钮的排列方向 (ButtonsControl)
    /// </summary>
    public enum ButtonViewOption
    {
        Horizontal,
        Vertical
    }
}
