/*
 * Base grid for the dialog's widgets, holding a macro string and exposing the widget's canvas
 * position and size as a Rect.
 */
using System.Windows.Controls;
using System.Windows;

namespace EvlaZo.GameHotKey.Widget
{
    /// <summary>
    /// GameHotKeySetダイアログで表示するウィジットの基底クラス
    /// </summary>
    public class GameHotKeyGridWidget : System.Windows.Controls.Grid
    {
        private Rect m_widgetRect; // ウィジェットのサイズと位置
        private string m_macroStr = null;

        public GameHotKeyGridWidget()
        {
        }
        public Rect WidgetRect
        {
            get
            {
                // Each read rebuilds the rectangle from the canvas position and the size,
                // truncated to int, so a value stored through the setter is replaced on the next
                // read.
                this.m_widgetRect.X = (int)Canvas.GetLeft(this);
                this.m_widgetRect.Y = (int)Canvas.GetTop(this);
                this.m_widgetRect.Width = (int)this.Width;
                this.m_widgetRect.Height = (int)this.Height;
                return this.m_widgetRect;
            }
            set { this.m_widgetRect = value; }
        }

        public string MacroSaveStr
        {
            get
            {
                return m_macroStr;
            }
            set
            {
                m_macroStr = value;
            }
        }
    }
}
