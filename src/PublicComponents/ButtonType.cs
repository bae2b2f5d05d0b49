namespace EvlaZo.PublicComponents
{
    /// <summary>
    /// Kind of PublicButtons; Normal is the default look.
    /// </summary>
    public enum ButtonType
    {
        Normal
    }
}
