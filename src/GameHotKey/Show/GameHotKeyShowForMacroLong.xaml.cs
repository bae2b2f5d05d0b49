/*
 * Code-behind for the GameHotKeyShowForMacroLong user control; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.Show
{
    /// <summary>
    /// GameHotKeyShowForMacroLong.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyShowForMacroLong : UserControl
    {
        public GameHotKeyShowForMacroLong()
        {
            InitializeComponent();
        }
    }
}
