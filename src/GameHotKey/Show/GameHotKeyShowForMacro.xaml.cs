/*
 * Code-behind for the GameHotKeyShowForMacro user control; its constructor only loads the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.Show
{
    /// <summary>
    /// GameHotKeyShowForMacro.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyShowForMacro : UserControl
    {
        public GameHotKeyShowForMacro()
        {
            InitializeComponent();
        }
    }
}
