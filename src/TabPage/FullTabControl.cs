/*
 * Enlarges a TabControl's page area by returning a widened DisplayRectangle, so a base of (4, 24,
 * 100, 50) becomes (-2, 20, 110, 54).
 */
namespace EvlaZo.TabPages
{
    using System.Windows.Forms;
    using System.Drawing;

    public class FullTabControl : TabControl
    {
        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle d = base.DisplayRectangle;
                return new Rectangle(d.Left - 6, d.Top - 4, d.Width + 10, d.Height + 4);
                
            }
        }
    }
}
