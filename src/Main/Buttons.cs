/*
 * Draws a row or column of caption buttons on one control and reports which button was clicked.
 * ButtonsControl owns a ButtonItemCollection. Each paint lays the visible items out in equal slots
 * with SetRect and has every item draw itself. The mouse handlers hit-test against the rectangles
 * stored by that paint, through IndexOf(Point). Mouse movement and mouse-down clear the hover or
 * selection flag on all items, set it on the item under the cursor and invalidate, so the next
 * paint shows the new state; a click raises ButtonClick with the hit ButtonItem as sender.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace EvlaZo.Main
{
    [System.ComponentModel.DefaultProperty("Object")]
    public class ButtonsControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Layout is only written during a paint, so before the first paint every item's Rect is
        /// empty and hit testing finds nothing.
        /// </summary>
        ButtonItemCollection btns = new ButtonItemCollection();
        /// <summary>
        /// Raised from OnMouseClick with the ButtonItem as sender and the MouseEventArgs as
        /// arguments; nothing happens when no handler is attached.
        /// </summary>
        public event System.EventHandler ButtonClick = null;

        private ButtonViewOption viewOption = ButtonViewOption.Horizontal;

        /// <summary>
        /// Content serialization lets the designer write the items themselves, since the collection
        /// property has no setter.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
        public ButtonItemCollection Items
        {
            get { return this.btns; }
        }

        public ButtonViewOption ViewOption
        {
            get { return this.viewOption; }
            // Setting the value does not invalidate; the new layout appears on the next paint.
            set { this.viewOption = value; }
        }

        public ButtonsControl()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // Refresh repaints at once instead of waiting for a queued paint.
            this.Refresh();
        }

        protected virtual void OnVerticalDraw(Graphics g)
        {
            // Slot height is integer division of the inner height by the total item count, hidden
            // items included, converted to float only afterwards. For example, Height 101 with 4
            // items gives 100/4 = 25, while Height 100 with 3 items gives 99/3 = 33 and leaves a
            // pixel unused. Max(1, ...) avoids dividing by zero on an empty list.
            float h = (this.Height-1) / Math.Max(1, this.btns.Count);

            System.Drawing.SolidBrush b = new SolidBrush(System.Drawing.Color.FromName("ActiveCaption"));
            g.FillRectangle(b, new Rectangle(0, 0, this.Width, this.Height));
            g.DrawRectangle(new Pen(System.Drawing.Color.White), new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            // p counts only visible items, so hidden ones close up and the spare slots collect at
            // the bottom.
            int p = 0;
            for (int i = 0; i < this.btns.Count; i++)
            {
                if (!this.btns[i].Visible) continue;

                this.btns[i].SetRect(1, p * h, (this.Width - 2), h);
                this.btns[i].Display(g);
                p++;
            }
        }

        protected virtual void OnHorizontalDraw(Graphics g)
        {
            // Same integer-division rule applied to width; e.g. Width 201 with 4 items gives slots
            // 50 wide starting at x = 1, 51, 101, 151.
            float w = (this.Width - 1) / Math.Max(1, this.btns.Count);

            SolidBrush b = new SolidBrush(Color.FromName("ActiveCaption"));
            g.FillRectangle(b, new Rectangle(0, 0, this.Width, this.Height));
            g.DrawRectangle(new Pen(System.Drawing.Color.White), new Rectangle(0, 0, this.Width - 1, this.Height - 1));
            int p = 0;
            for (int i = 0; i < this.btns.Count; i++)
            {
                if (!this.btns[i].Visible) continue;

                this.btns[i].SetRect(p * w + 1, 1, w, this.Height - 2);
                this.btns[i].Display(g);
                p++;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Each paint renders into a full-size offscreen bitmap and copies it to the screen in
            // one DrawImage; a view option other than the two handled values leaves the bitmap
            // blank.
            using (Bitmap bmp = new System.Drawing.Bitmap(this.Width, this.Height))
            {
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
                switch (ViewOption)
                {
                    case ButtonViewOption.Horizontal:
                        OnHorizontalDraw(g);
                        break;
                    case ButtonViewOption.Vertical:
                        OnVerticalDraw(g);
                        break;
                }
                e.Graphics.DrawImage(bmp, new Rectangle(0, 0, this.Width, this.Height));
                g.Dispose();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // Clearing every hover flag first means at most one item is highlighted, and none once
            // the cursor is off all buttons.
            this.btns.InitMouseMove();
            ButtonItem b = this.btns.IndexOf(e.Location);
            if (b != null)
            {
                b.IsMouseMove = true;
            }
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Selection is exclusive: any press clears it, and a press outside every button leaves
            // nothing selected.
            this.btns.InitSelected();
            ButtonItem b = this.btns.IndexOf(e.Location);
            if (b != null)
            {
                b.Selected = true;
            }

            this.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Hit test uses the rectangles from the last paint.
            ButtonItem b = this.btns.IndexOf(e.Location);
            if (b != null)
            {
                if (this.ButtonClick != null)
                    this.ButtonClick(b, e);
            }

            this.Invalidate();
        }
    }






    /// <summary>
    /// 按钮项集合
    /// </summary>
    [Serializable]
    public class ButtonItemCollection : System.Collections.Generic.List<ButtonItem>
    {


        /// <summary>
        /// Adds one item per caption in array order.
        /// </summary>
        public void AddItems(string[] buttons)
        {
            for (int i = 0; i < buttons.Length; i++)
                this.AddItem(buttons[i]);
        }

        /// <summary>
        /// New items start visible with Value 0 and an empty Rect until the next paint lays them
        /// out.
        /// </summary>
        public ButtonItem AddItem(string c)
        {
            ButtonItem b = new ButtonItem();

            b.Caption = c;

            this.Add(b);

            return b;
        }

        public void InitSelected()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].Selected = false;
            }
        }

        public void InitMouseMove()
        {
            for (int i = 0; i < this.Count; i++)
            {
                this[i].IsMouseMove = false;
            }
        }


        /// <summary>
        /// Returns the first visible item whose last laid-out rectangle contains the point, or
        /// null; hidden items are skipped even if they keep an old rectangle.
        /// </summary>
        public ButtonItem IndexOf(System.Drawing.Point p)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Visible && this[i].Rect.Contains(p))
                {
                    return this[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on Value, not list position; with duplicate values the earliest item wins, and
        /// every item defaults to Value 0.
        /// </summary>
        public ButtonItem IndexOf(int Value)
        {
            for (int i = 0; i < this.Count; i++)
            {
                if (this[i].Value == Value)
                {
                    return this[i];
                }
            }
            return null;
        }
    }

    /// <summary>
    /// 按钮项
    /// </summary>
    [Serializable]
    public class ButtonItem
    {
        private int id = 0;
        private object tag = null;
        private string caption = "";
        private float width = 0;
        private float height = 0;
        private float x = 0;
        private float y = 0;
        private bool selected = false;
        private bool visible = true;
        private bool isMouseMove = false;
        private int value = 0;
        private ButtonDisplayModule displayModule = ButtonDisplayModule.Value;

        /// <summary>
        /// Renders the caption into a bitmap of the truncated width and height, fills Rect with the
        /// state colour, then stretches the bitmap over Rect and outlines it. A width or height
        /// below 1 truncates to 0, which the Bitmap constructor rejects, so SetRect must give at
        /// least one pixel each way.
        /// </summary>
        public void Display(System.Drawing.Graphics g)
        {
            int w = 0;
            using (Bitmap bmp = new System.Drawing.Bitmap((int)width, (int)height))
            {
                System.Drawing.Graphics gra = System.Drawing.Graphics.FromImage(bmp);

                Font f = new Font("宋体", 10);

                Pen p = new Pen(Color.YellowGreen, 1);
                SolidBrush b = new SolidBrush(Color.Yellow);
                SolidBrush bc = new SolidBrush(Color.Black);

                StringFormat f2 = new StringFormat();
                f2.Alignment = StringAlignment.Center;
                f2.LineAlignment = StringAlignment.Center;

                // w is 0, so the text area spans the full bitmap width.
                Rectangle rc = new Rectangle(0, 0, (int)width - w, (int)height);

                gra.DrawString(this.caption, f, bc, rc, f2);
                // Selected wins over hover; with neither flag set the fill stays yellow.
                if (selected)
                    b.Color = Color.PaleVioletRed;
                else if (this.IsMouseMove)
                    b.Color = Color.BlanchedAlmond;
                g.FillRectangle(b, Rect);
                // The integer-sized bitmap is scaled to the fractional Rect.
                g.DrawImage(bmp, Rect, new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);

                g.DrawRectangle(p, this.Rect.X, this.Rect.Y, this.Rect.Width, this.Rect.Height);
            }
        }

        /// <summary>
        /// Fills and outlines, in the same colour, the rounded path that
        /// RenderHelper.CreateRoundPath builds from Rect and radius r.
        /// </summary>
        public void Display(Graphics g, Color color, int r)
        {
            using (SolidBrush brush = new SolidBrush(color))
            {
                using (System.Drawing.Drawing2D.GraphicsPath path = RenderHelper.CreateRoundPath(this.Rect, r))
                {
                    g.FillPath(brush, path);
                    using (Pen pen = new Pen(color, 1))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        public void DrawText(Graphics g, Font font, RectangleF r, string text, Color color)
        {
            SolidBrush brush = new SolidBrush(color);
            // NoClip lets text longer than r draw past its edges instead of being cut.
            StringFormat format = new StringFormat(StringFormatFlags.NoClip);
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            g.DrawString(text, font, brush, r, format);
        }

        /// <summary>
        /// Only stores the geometry; nothing repaints until the owning control paints again.
        /// </summary>
        public void SetRect(float x, float y, float w, float h)
        {
            this.x = x;
            this.y = y;
            this.width = w;
            this.height = h;
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool Selected
        {
            get { return this.selected; }
            set { this.selected = value; }
        }

        /// <summary>
        /// 返回按钮所占的区域
        /// </summary>
        public RectangleF Rect
        {
            // A new RectangleF is built on each read, so changing the returned value does not move
            // the button.
            get { return new RectangleF(x, y, width, height); }
        }

        /// <summary>
        /// 获得或设置按钮上的文本
        /// </summary>
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }

        /// <summary>
        /// 获得或设置是否可见
        /// </summary>
        public bool Visible
        {
            get { return this.visible; }
            set { this.visible = value; }
        }

        public bool IsMouseMove
        {
            get { return this.isMouseMove; }
            set { this.isMouseMove = value; }
        }

        /// <summary>
        /// 获得或设置按钮的Id
        /// </summary>
        public int Id
        {
            get { return this.id; }
            set { this.id = value; }
        }

        /// <summary>
        /// 获得或设置按钮相关联的对象
        /// </summary>
        public object Tag
        {
            get { return this.tag; }
            set { this.tag = value; }
        }

        /// <summary>
        /// Matched by ButtonItemCollection.IndexOf(int), and copied into the bar's Value when
        /// WTrackButtonsBar is clicked.
        /// </summary>
        public int Value
        {
            get { return this.value; }
            set { this.value = value; }
        }

        public ButtonDisplayModule DisplayModule
        {
            get { return this.displayModule; }
            set { this.displayModule = value; }
        }
    }
}
