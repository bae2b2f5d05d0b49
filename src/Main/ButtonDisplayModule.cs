namespace EvlaZo.Main
{
    /// <summary>
    /// 按钮显示值还是标题 (ButtonItem.DisplayModule)
    /// </summary>
    public enum ButtonDisplayModule
    {
        Value,
        Caption
    }
}
