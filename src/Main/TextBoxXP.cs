/*
 * Text box that paints its own one-pixel border, switching between a normal colour and a highlight
 * colour. Mouse enter/leave and focus changes record state and invalidate. After the base window
 * procedure handles either of two message codes, WndProc obtains the whole-window device context
 * and draws the border over the system one. Border painting only happens with BorderStyle
 * FixedSingle, and the highlight colour is only used when HotTrack is on.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System;
using System.ComponentModel;

namespace EvlaZo.Main
{
    /// <summary>
    /// Windows XP样式文本框
    /// </summary>
    [ToolboxItem(true)]
    public class TextBoxXP : TextBox
    {
        #region "自定义属性"

        [Category("行为"),
        Description("获得或设置一个值，指示当鼠标经过控件时控件边框是否发生变化。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(true)]
        public bool HotTrack
        {
            get
            {
                return _HotTrack;
            }
            set
            {
                _HotTrack = value;
                // Each setter invalidates so the border is redrawn with the new setting.
                this.Invalidate();
            }
        }

        [Category("外观"),
        Description("获得或设置控件的边框颜色"),
        DefaultValue(typeof(Color), "#A7A6AA")]
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                _BorderColor = value;
                this.Invalidate();
            }
        }

        [Category("外观"),
        Description("获得或设置当鼠标经过控件时控件的边框颜色。只在控件的BorderStyle为FixedSingle时有效"),
        DefaultValue(typeof(Color), "#335EA8")]
        public Color HotColor
        {
            get
            {
                return _HotColor;
            }
            set
            {
                _HotColor = value;
                this.Invalidate();
            }
        }
        #endregion


        private bool _HotTrack = true;                                         //是否启用视觉效果
        private Color _BorderColor = Color.Black;                              //边框颜色
        private Color _HotColor = Color.FromArgb(51, 94, 168);                 //当视觉效果为真时，鼠标经过边框的颜色
        /// <summary>
        /// Set on every mouse move and cleared on mouse leave; read only by WndProc to choose the
        /// border colour.
        /// </summary>
        private bool _IsMouseOver = false;                                     //鼠标是否经过

        /// <summary>
        /// 构造函数
        /// </summary>
        public TextBoxXP()
        {

        }

        /// <summary>
        /// 鼠标经过事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The flag is set even with HotTrack off, so turning HotTrack on later reflects the
            // current hover state.
            _IsMouseOver = true;
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnMouseMove(e);
        }

        /// <summary>
        /// 鼠标离开事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseLeave(EventArgs e)
        {
            _IsMouseOver = false;
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// 控件获得焦点事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            // Focus affects the border colour, so gaining or losing it needs a repaint.
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnGotFocus(e);
        }

        /// <summary>
        /// 控件失去焦点事件
        /// </summary>
        /// <param name="e"></param>
        protected override void OnLostFocus(EventArgs e)
        {
            if (_HotTrack)
            {
                this.Invalidate();
            }
            base.OnLostFocus(e);
        }

        /// <summary>
        /// 窗体创体过程，根据不同的状态绘画边框颜色
        /// </summary>
        /// <param name="m"></param>
        protected override void WndProc(ref Message m)
        {
            // The base runs first so standard painting is finished before the border is drawn over
            // it.
            base.WndProc(ref m);
            if (m.Msg == 0xf || m.Msg == 0x133)
            {
                // GetWindowDC covers the whole window, including the non-client edge, which is why
                // the rectangle starts at 0,0.
                IntPtr Hwnd = GetWindowDC(m.HWnd);   //获得窗体的Windows设备句柄
                // With no device context there is nothing to draw or release, so the method
                // returns and leaves m.Result as the base set it.
                if (Hwnd.ToInt32() == 0) //Control is removed Or Changed
                    return;
                if (this.BorderStyle == BorderStyle.FixedSingle)
                {
                    Pen p = new Pen(_BorderColor, 1);
                    // With HotTrack off the colour is always BorderColor; with it on, focus or
                    // hover gives HotColor, and anything else gives BorderColor.
                    if (_HotTrack)
                    {
                        if (this.Focused) //获得焦点
                        {
                            p.Color = _HotColor;    //获得焦点的边框颜色与鼠标经过时的边框颜色相同
                        }
                        else        //未获得焦点
                        {
                            if (_IsMouseOver)  //鼠标经过
                            {
                                p.Color = _HotColor;
                            }
                            else
                            {
                                p.Color = _BorderColor;
                            }
                        }
                    }
                    Graphics g = Graphics.FromHdc(Hwnd);
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    // Width-1 and Height-1 keep the one-pixel pen on the window's outermost
                    // pixels.
                    g.DrawRectangle(p, 0, 0, this.Width - 1, this.Height - 1); //重绘边框
                    g.Dispose();
                    p.Dispose();
                }
                m.Result = IntPtr.Zero;
                // The DC is released on every path that obtained one, including when no border was
                // drawn.
                ReleaseDC(m.HWnd, Hwnd);  //释放设备句柄
            }
        }

        #region "调用User32.dll"

        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        #endregion
    }
}
