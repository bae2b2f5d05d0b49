/*
 * Code-behind for the GameHotKeyShowForDefaultLong user control; the constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace EvlaZo.GameHotKey.Show
{
    /// <summary>
    /// GameHotKeyShowForDefaultLong.xaml 的交互逻辑
    /// </summary>
    public partial class GameHotKeyShowForDefaultLong : UserControl
    {
        public GameHotKeyShowForDefaultLong()
        {
            InitializeComponent();
        }
    }
}
