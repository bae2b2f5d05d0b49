using System.Windows.Controls;

namespace EvlaZo.PublicComponents
{
    /// <summary>
    /// Check box of the tip windows ("do not remind me again"). It keeps the look and the
    /// Checked/Unchecked events of the plain WPF CheckBox.
    /// </summary>
    public class PublicCheckBoxEx : CheckBox
    {
    }
}
