/*
 * Builds, from the key bindings, a table mapping each view-slide direction key, and each two-key
 * diagonal combination, to a pixel offset of slidePixel. One shared instance is created lazily by
 * getInstance. initSlideCenterPoint groups bindings that carry a slide point by their orientation
 * value, keeps the first key found for each orientation, then turns up, down, left and right into
 * offsets; the returned table is new on every call.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    ///  设置处理视角滑动
    /// </summary>
    internal class GameControlSlideHander
    {
        /// <summary>
        /// getInstance creates the instance on its first call and returns the same one afterwards.
        /// </summary>
        private static volatile GameControlSlideHander instance;
        public static GameControlSlideHander getInstance()
        {
            if (instance == null)
            {
                instance = new GameControlSlideHander();
            }
            return instance;
        }

        private int slidePixel = GameHotkeyConstant.SIDE_PERSPECTIVE_DEFAULT;
        /// <summary>
        /// Orientation name to a one-entry dictionary of key name and slide point; rebuilt by each
        /// initSlideCenterPoint.
        /// </summary>
        private ConcurrentDictionary<String, ConcurrentDictionary<String, Point>> slideTab = null;
        private Point centerPoint;
        private object orientation = null;

        private GameControlSlideHander()
        {
        }

        /// <summary>
        ///  设置视角滑动滑动
        /// </summary>
        /// <param name="inputkeys">按键绑定集合</param>
        /// <param name="slidePixel">视角上下左右滑动距离</param>
        public ConcurrentDictionary<string, Point> initSlideCenterPoint(ConcurrentDictionary<string, ConcurrentDictionary<string, object>> inputkeys, int slidePixel)
        {
            this.slidePixel = slidePixel;
            this.slideTab = new ConcurrentDictionary<string, ConcurrentDictionary<string, Point>>();
            var slideDic = new ConcurrentDictionary<string, Point>();

            foreach (string key in inputkeys.Keys)
            {
                if (null != key)
                {
                    ConcurrentDictionary<string, object> ctlBinds = inputkeys[key];
                    // 存在滑动键位
                    if (ctlBinds.ContainsKey(GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString()))
                    {
                        this.orientation = ctlBinds[GameHotkeyConstant.ORIENTATION_FIELD];
                        var point = ctlBinds[GameHotkeyConstant.ToolboxType.SLIDE_PERSPECTIVEL.ToString()];
                        // Skipped unless both point and orientation are non-null; TryAdd keeps
                        // only the first key seen for an orientation, and dictionary order decides
                        // which one that is.
                        if (point != null && this.orientation != null)
                        {
                            this.centerPoint = ((Point)point);

                            ConcurrentDictionary<string, Point> slDicPoint = new ConcurrentDictionary<string, Point>();
                            slDicPoint.TryAdd(key, this.centerPoint);
                            // UP + Centerpoint
                            this.slideTab.TryAdd(orientation.ToString(), slDicPoint);
                        }
                    }
                }
            }

            // 选中方位按键组，且方位滑动键位大于0，超出对应合法方位静态时不向下继续进行
            if (this.slideTab != null && this.slideTab.Count > 0)
            {
                // Orientation values are matched by their string form against the KEY names UP,
                // DOWN, LEFT and RIGHT; other values are stored but never used.
                ConcurrentDictionary<string, Point> kup, kdown, kleft, kright;
                this.slideTab.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out kup);
                this.slideTab.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out kdown);
                this.slideTab.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out kleft);
                this.slideTab.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out kright);
                String up = "null", down = "null", left = "null", right = "null";
               
                if (kup != null)
                {
                    String dir = null;
                    // Each inner dictionary holds one entry, so this loop just takes its key name.
                    foreach (String k in kup.Keys)
                    {
                        dir = k;
                    }
                    up = dir;
                    slideDic.TryAdd(up, new Point(0, -this.slidePixel));
                }
                
                if (kdown != null)
                {
                    String dir = null;
                    foreach (String k in kdown.Keys)
                    {
                        dir = k;
                    }
                    down = dir;
                    slideDic.TryAdd(down, new Point(0, this.slidePixel));
                }
                
                if (kleft != null)
                {
                    String dir = null;
                    foreach (String k in kleft.Keys)
                    {
                        dir = k;
                    }
                    left = dir;

                    slideDic.TryAdd(left, new Point(-this.slidePixel, 0));
                }
                
                if (kright != null)
                {
                    String dir = null;
                    foreach (String k in kright.Keys)
                    {
                        dir = k;
                    }
                    right = dir;

                    slideDic.TryAdd(right, new Point(this.slidePixel, 0));
                }

                // Diagonals are added under both concatenation orders of the two key names.
                // Example: slidePixel 20, up key "W" and left key "A" give W to (0, -20), A to
                // (-20, 0), and both "AW" and "WA" to (-20, -20).
                if (kup != null && kleft != null)
                {
                    slideDic.TryAdd(left + up, new Point(-this.slidePixel, -this.slidePixel));
                    slideDic.TryAdd(up + left, new Point(-this.slidePixel, -this.slidePixel));
                }

                if (kdown != null && kleft != null)
                {
                    slideDic.TryAdd(left + down, new Point(-this.slidePixel, this.slidePixel));
                    slideDic.TryAdd(down + left, new Point(-this.slidePixel, this.slidePixel));
                }

                if (kup != null && kright != null)
                {
                    slideDic.TryAdd(right + up, new Point(this.slidePixel, -this.slidePixel));
                    slideDic.TryAdd(up + right, new Point(this.slidePixel, -this.slidePixel));
                }

                if (kdown != null && kright != null)
                {
                    slideDic.TryAdd(right + down, new Point(this.slidePixel, this.slidePixel));
                    slideDic.TryAdd(down + right, new Point(this.slidePixel, this.slidePixel));
                }          
            }
            // Empty when no binding had a slide point; a direction without a key also drops its
            // diagonals.
            return slideDic;
        }

        /// <summary>
        ///  设置视角滑动滑动
        /// </summary>
        /// <param name="slidePixel">视角上下左右滑动距离</param>
        public void setSlidePixel(int slidePixel)
        {
            this.slidePixel = slidePixel;
        }

        public int getSlidePixel()
        {
            return this.slidePixel;
        }
    }
}
