/*
 * Code-behind for the GameHotKeyShowForDefault user control; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.Show
{
    /// <summary>
    /// GameHotKeyShowForDefault.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyShowForDefault : UserControl
    {
        public GameHotKeyShowForDefault()
        {
            InitializeComponent();
        }
    }
}
