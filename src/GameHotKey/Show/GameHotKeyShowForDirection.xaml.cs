/*
 * Code-behind for the GameHotKeyShowForDirection user control; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.Show
{
    /// <summary>
    /// GameHotKeyShowForDirection.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyShowForDirection : UserControl
    {
        public GameHotKeyShowForDirection()
        {
            InitializeComponent();
        }
    }
}
