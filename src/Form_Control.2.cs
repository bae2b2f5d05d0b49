using System;
using System.Drawing;
using System.Windows.Forms;
using EvlaZo.Http.Client;

namespace EvlaZo
{
    public partial class Form_Control : Form
    {
        public delegate void UpdateSettingState(int messge, int par);

        private delegate void SetTopMostCallback(bool isTopMost);

        private delegate void UpdateUILoginStatusCallback(int status);

        /// <summary>
        /// Static, so every form in the process shares one value; it defaults to true until
        /// something changes it.
        /// </summary>
        public static bool is32Bit = true;

        /// <summary>
        /// Stays IntPtr.Zero until a handle is assigned, so callers must check for zero before
        /// using it.
        /// </summary>
        public static IntPtr wndHandle = IntPtr.Zero;

        // 国际化版本
        public static bool international = false;

        // 公共代理服务器
        public static ProxySettings proxySettings = null;

        /// <summary>
        /// Every overridden surface returns the same colour, so menus and toolbars paint flat with
        /// no gradient or visible border; for example (36, 37, 74) gives one dark shade everywhere.
        /// </summary>
        public class CustomColorTable : ProfessionalColorTable
        {
            /// <summary>
            /// These defaults are always replaced, because the only constructor assigns all three
            /// fields.
            /// </summary>
            private int r = 36;
            private int g = 37;
            private int b = 74;
            /// <summary>
            /// Color.FromArgb throws ArgumentException unless each of r, g and b lies in 0 to 255,
            /// so out-of-range values surface on the first paint, not here.
            /// </summary>
            public CustomColorTable(int r, int g, int b)
            {
                this.r = r;
                this.g = g;
                this.b = b;
            }
            public override Color ToolStripBorder
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripDropDownBackground
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ToolStripGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientBegin
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientEnd
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
            public override Color ImageMarginRevealedGradientMiddle
            {
                get
                {
                    return Color.FromArgb(r, g, b);
                }
            }
        }

        /// <summary>
        /// A struct, so copies are independent; window size and picture size are kept apart.
        /// </summary>
        private struct DefaultWindowProperties
        {
            public int x;
            public int y;
            public int window_w;
            public int window_h;
            public int picture_w;
            public int picture_h;
        }
    }
}
