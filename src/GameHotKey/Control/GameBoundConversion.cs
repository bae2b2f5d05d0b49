/*
 * Turns configured key positions into scripted touch events: each key's screen point becomes a bag
 * of XYPoint entries (event type, x, y, delay), and hotkeysInitPoint returns these bags under each
 * key's name. The constructor scales the joystick radii and the perspective offset once. press,
 * move and slide read those fields to build the bags for single keys. After all keys are handled,
 * the slide and direction handlers add bags for two-key diagonal combos and their return moves,
 * and handlerDirectionIncrement rebuilds the per-key perspective offsets. The public static timing
 * fields are shared by all instances, so changing them affects every later conversion.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// 游戏按键规则转换
    /// </summary>
    class GameBoundConversion
    {
        #region 属性变量

        /// <summary>
        /// 轨迹时间点设置-40%
        /// </summary>
        public static int DELAY_TIME = 10;

        /// <summary>
        /// 移动间前置操作延时-轮盘激活-40%
        /// </summary>
        public static int DIRECTION_DELAY_TIME = 5;

        /// <summary>
        /// 左右向与上下向弧线时间点设置-40%
        /// </summary>
        public static int DIRECTION_HV_DELAY_TIME = 30;

        /// <summary>
        /// 直线类型方向键轨迹时间点设置-40%
        /// </summary>
        public static int DIRECTION_SWIPE_NUM = 16;

        /// <summary>
        /// 圆形类型方向键轨迹时间点设置-40%
        /// </summary>
        public static int DIRECTION_SWIPE_CIRCLE = 9;

        /// <summary>
        /// 游戏输入类型
        /// </summary>
        private GameControlMode controlMode;

        /// <summary>
        /// 虚拟方向半径大小
        /// </summary>
        private int slideCircle = 200;

        /// <summary>
        /// 真实方向半径大小
        /// </summary>
        private int directionCircle = 200;

        /// <summary>
        /// 方向键集合
        /// </summary>
        private HashSet<string> directionSet;

        /// <summary>
        /// 方向特殊键映射表
        /// </summary>
        private ConcurrentDictionary<string, Point> directionPerspectiveMap = new ConcurrentDictionary<string, Point>();

        /// <summary>
        /// 方向透视，移动到轮盘外圈上某个点
        /// </summary>
        private int directionPerspective = GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT;

        /// <summary>
        /// 方向透视放大倍数 = directionPerspective * directionMultiplier
        /// </summary>
        private int directionMultiplier = 5;

        #endregion

        #region 构造函数
        /// <summary>
        /// 转换为特殊类型数据结构
        /// </summary>
        /// <param name="controlMode">游戏输入模式</param>
        /// <param name="gameHotkeyValue">游戏摇杆、方向初始值大小</param>
        /// <param name="directionPerspective">方向离摇杆偏移比例</param>
        public GameBoundConversion(GameControlMode controlMode, GameHotkeyValue gameHotkeyValue, int directionPerspective)
        {
            // The radii arrive as configured sizes. They are converted to device-scale values only
            // when a control mode is given; otherwise the raw numbers are used as they stand.
            this.controlMode = controlMode;
            this.slideCircle = gameHotkeyValue.getSlideCircle();
            this.directionCircle = gameHotkeyValue.getDirectionCircle();
            this.directionSet = new HashSet<string>();
            this.directionPerspective = directionPerspective;
            if (controlMode != null)
            {
                // A zero or negative size skips conversion and keeps its raw value, which move and
                // slide then use directly as the travel distance.
                if (slideCircle > 0)
                {
                    // The slide radius gets 50 added after conversion: if the conversion returns
                    // 240, slideCircle becomes 290, while an equal directionCircle stays 240.
                    slideCircle = controlMode.switchCircleToMobileCircle(slideCircle) + 50;
                }
                if (directionCircle > 0)
                {
                    directionCircle = controlMode.switchCircleToMobileCircle(directionCircle);
                }
                if (this.directionPerspective > 0)
                {
                    // The offset is scaled by directionMultiplier, which is already 5 here because
                    // field initializers run before the constructor body. A perspective of 3
                    // becomes 15 in every offset that handlerDirectionIncrement builds.
                    this.directionPerspective = calculatedirectionPerspective(directionPerspective);
                }
            }
        }
        #endregion

        #region 方案数据转换
        /// <summary>
        /// 按键组合初始化
        /// -- 转换为传递数据结构以及特殊按键处理
        /// </summary>
        /// <param name="inputkeys"></param>
        /// <returns></returns>
        public ConcurrentDictionary<String, ConcurrentBag<XYPoint>> hotkeysInitPoint(ConcurrentDictionary<String, ConcurrentDictionary<String, object>> inputkeys)
        {
            // Three maps are built in one pass. directionMap and slideMap file each DIRECTION or
            // SLIDE key under its orientation name (orientation, then key, then point) for the
            // combo handlers. datamap holds the finished event bag for every key.
            ConcurrentDictionary<string, ConcurrentDictionary<string, Point>> directionMap = new ConcurrentDictionary<string, ConcurrentDictionary<string, Point>>();
            ConcurrentDictionary<string, ConcurrentDictionary<string, Point>> slideMap = new ConcurrentDictionary<string, ConcurrentDictionary<string, Point>>();
            ConcurrentDictionary<String, ConcurrentBag<XYPoint>> datamap = new ConcurrentDictionary<string, ConcurrentBag<XYPoint>>();

            foreach (string key in inputkeys.Keys)
            {
                ConcurrentDictionary<String, object> keyData = inputkeys[key];
                // A fresh bag is made for each key. It is stored in datamap at the end of the loop
                // even when no type matched or the data was not a Point, so every input key gets
                // an entry, possibly an empty one.
                ConcurrentBag<XYPoint> _xypointlist = new ConcurrentBag<XYPoint>();
                // 默认
                if (keyData.ContainsKey(GameHotkeyConstant.ToolboxType.DEFAULT.ToString().ToUpper()))
                {
                    // The type checks are exclusive and ordered: a key whose data holds DEFAULT is
                    // treated as a plain press even if it also carries DIRECTION or SLIDE.
                    object data = keyData[GameHotkeyConstant.ToolboxType.DEFAULT.ToString().ToUpper()];
                    if (data != null && data is Point)
                    {
                        Point point = (Point)data;
                        lock (_xypointlist)
                        {
                            // press clears the bag and adds a single BEGIN event at the point with
                            // delay DELAY_TIME (10 by default). No move or END event follows it.
                            press(_xypointlist, point);
                        }
                    }
                }
                // 方向
                else if (keyData.ContainsKey(GameHotkeyConstant.ToolboxType.DIRECTION.ToString().ToUpper()))
                {
                    // Only DIRECTION keys enter the direction set, and they enter it with
                    // SEPARATOR removed, whereas directionMap below keeps the key exactly as
                    // given.
                    getDirectionSet().Add(key.Replace(GameHotkeyConstant.SEPARATOR.ToString(), ""));
                    // The ConcurrentDictionary indexer is used here, so a DIRECTION key's data
                    // must contain the ORIENTATION_FIELD entry. A missing entry throws
                    // KeyNotFoundException rather than reading as null.
                    object orientation = keyData[GameHotkeyConstant.ORIENTATION_FIELD];
                    object data = keyData[GameHotkeyConstant.ToolboxType.DIRECTION.ToString().ToUpper()];
                    if (data != null && orientation != null)
                    {
                        if (data != null && data is Point)
                        {
                            Point point = (Point)data;
                            lock (_xypointlist)
                            {
                                ConcurrentDictionary<string, Point> _pointmap = new ConcurrentDictionary<string, Point>();
                                // Each key is wrapped in a one-entry map and filed under its
                                // orientation text, which the combo handlers later look up by the
                                // KEY enum names LEFT, UP, DOWN and RIGHT.
                                Constants.addDataToTable(_pointmap, key, point);
                                Constants.addDataToTable(directionMap, orientation.ToString(), _pointmap);
                                // move gives the stepped drag of directionCircle length for a
                                // straight orientation. An orientation that move does not
                                // recognise leaves the bag empty.
                                move(_xypointlist, point, orientation.ToString());
                            }
                        }
                    }
                }
                // 只有单纯上下左右时使用，便于特殊键区分
                else if (keyData.ContainsKey(GameHotkeyConstant.ToolboxType.SLIDE.ToString().ToUpper()))
                {
                    // This branch has the same shape as the DIRECTION branch, including the
                    // required ORIENTATION_FIELD entry. The difference is that the key is not
                    // added to the direction set and its events come from slide.
                    object orientation = keyData[GameHotkeyConstant.ORIENTATION_FIELD];
                    object data = keyData[GameHotkeyConstant.ToolboxType.SLIDE.ToString().ToUpper()];
                    if (data != null && orientation != null)
                    {
                        if (data != null && data is Point)
                        {
                            Point point = (Point)data;
                            lock (_xypointlist)
                            {
                                ConcurrentDictionary<string, Point> _pointmap = new ConcurrentDictionary<string, Point>();
                                Constants.addDataToTable(_pointmap, key, point);
                                Constants.addDataToTable(slideMap, orientation.ToString(), _pointmap);
                                // slide builds a BEGIN, a run of MOVE steps and a closing END over
                                // slideCircle. An unknown orientation still produces these events,
                                // but all of them sit at the start point because the offsets stay
                                // 0.
                                slide(_xypointlist, point, orientation.ToString());
                            }
                        }
                    }
                }
                Constants.addDataToTable(datamap, key.ToString(), _xypointlist);
            }

            // Slide combos are added before direction combos. Both write into the same datamap
            // under concatenated key names, after every single key is already in place.
            if (slideMap != null && slideMap.Count > 0)
            {
                datamap = handlerSpecialForSlide(datamap, slideMap);
            }
            if (directionMap != null && directionMap.Count > 0)
            {
                datamap = handlerSpecialForDirection(datamap, directionMap);

                // directionPerspectiveMap is replaced only here. With no direction keys it keeps
                // what an earlier call built, or the initial empty map.
                directionPerspectiveMap = handlerDirectionIncrement(directionMap);
            }

            return datamap;
        }

        /// <summary>
        /// 滑动类型的上下、左右组合键处理
        /// </summary>
        /// <param name="result"></param>
        /// <param name="map"></param>
        /// <returns></returns>
        public ConcurrentDictionary<String, ConcurrentBag<XYPoint>> handlerSpecialForSlide(ConcurrentDictionary<String, ConcurrentBag<XYPoint>> result, ConcurrentDictionary<String, ConcurrentDictionary<String, Point>> map)
        {
            // The editor saves only the filled boxes of a group, so an orientation without a key
            // reads as null and the combos that need it are left out.
            map.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out ConcurrentDictionary<string, Point> left);
            map.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out ConcurrentDictionary<string, Point> up);
            map.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out ConcurrentDictionary<string, Point> down);
            map.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out ConcurrentDictionary<string, Point> right);
            // The combos need both UP and DOWN present, plus LEFT for the left pair or RIGHT for
            // the right pair. In each group the first key the dictionary enumerates is taken, and
            // its name is joined with the others to form the combo keys.
            ConcurrentBag<XYPoint> _xypointlist = new ConcurrentBag<XYPoint>();
            // 向量-为上下左右组合提供依赖索引
            if (left != null && up != null && down != null)
            {
                string _left = "";
                string _up = "";
                string _down = "";
                // The loop only captures the first key and then breaks. With one key filed per
                // orientation, that is the one key's name.
                foreach (string key in left.Keys)
                {
                    _left = key.ToString();
                    break;
                }
                foreach (string key in up.Keys)
                {
                    _up = key.ToString();
                    break;
                }
                foreach (string key in down.Keys)
                {
                    _down = key.ToString();
                    break;
                }
                // LEFT_UP moves slideCircle on both axes, so the diagonal end lies slideCircle·√2
                // away. With slideCircle 250 from (100, 400), it ends at (-150, 150).
                Point pointHead = left[_left];
                // 滑动处理 left_up -> up_left 重复数据只依据特殊键索引引用
                slide(_xypointlist, pointHead, GameHotkeyConstant.KEY.LEFT_UP.ToString());
                // Both key orders map to the same bag object, so L+U and U+L resolve to identical
                // events. Anything later done to one entry's bag shows in the other.
                Constants.addDataToTable(result, _left + _up, _xypointlist);
                Constants.addDataToTable(result, _up + _left, _xypointlist);

                // 滑动处理 left_down -> down_left
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The left diagonals all start from the LEFT key's point.
                slide(_xypointlist, pointHead, GameHotkeyConstant.KEY.LEFT_DOWN.ToString());
                Constants.addDataToTable(result, _left + _down, _xypointlist);
                Constants.addDataToTable(result, _down + _left, _xypointlist);
            }
            // 向量-为上下左右组合提供依赖索引
            if (right != null && up != null && down != null)
            {
                string _right = "";
                string _up = "";
                string _down = "";
                foreach (string key in right.Keys)
                {
                    _right = key.ToString();
                    break;
                }
                foreach (string key in up.Keys)
                {
                    _up = key.ToString();
                    break;
                }
                foreach (string key in down.Keys)
                {
                    _down = key.ToString();
                    break;
                }
                // 滑动处理 right_up -> up_right
                _xypointlist = new ConcurrentBag<XYPoint>();
                // One pointHead, the RIGHT key's point, serves as the start of both right
                // diagonals.
                Point pointHead = right[_right];
                slide(_xypointlist, pointHead, GameHotkeyConstant.KEY.RIGHT_UP.ToString());
                Constants.addDataToTable(result, _right + _up, _xypointlist);
                Constants.addDataToTable(result, _up + _right, _xypointlist);

                // 滑动处理 right_down -> down_right
                _xypointlist = new ConcurrentBag<XYPoint>();
                // RIGHT_DOWN adds +slideCircle on both axes, mirroring LEFT_UP.
                slide(_xypointlist, pointHead, GameHotkeyConstant.KEY.RIGHT_DOWN.ToString());
                Constants.addDataToTable(result, _right + _down, _xypointlist);
                Constants.addDataToTable(result, _down + _right, _xypointlist);
            }
            return result;
        }

        /// <summary>
        /// 方向类型的上下、左右组合键处理
        /// 为每个组合键生成斜向移动，以及松开其中一个键时的回退移动(仍按住的键+松开的键+TEMPKEY)
        /// </summary>
        /// <param name="result"></param>
        /// <param name="map"></param>
        /// <returns></returns>
        public ConcurrentDictionary<String, ConcurrentBag<XYPoint>> handlerSpecialForDirection(ConcurrentDictionary<String, ConcurrentBag<XYPoint>> result, ConcurrentDictionary<String, ConcurrentDictionary<String, Point>> map)
        {
            // As in the slide handler, an orientation without a DIRECTION key reads as null.
            map.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out ConcurrentDictionary<string, Point> left);
            map.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out ConcurrentDictionary<string, Point> up);
            map.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out ConcurrentDictionary<string, Point> down);
            map.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out ConcurrentDictionary<string, Point> right);
            // On each side, the four combo keys each get a single diagonal MOVE and the four
            // TEMPKEY keys each get a single straight MOVE. None of these has a BEGIN event,
            // unlike move's straight branch, and all use DIRECTION_DELAY_TIME as their delay.
            ConcurrentBag<XYPoint> _xypointlist = new ConcurrentBag<XYPoint>();
            // 向量-为上下左右组合提供依赖索引
            if (left != null && up != null && down != null)
            {
                string _left = "";
                string _right = "";
                string _up = "";
                string _down = "";
                // Names and points are read from all four groups, taking the first key that each
                // dictionary enumerates.
                foreach (string key in left.Keys)
                {
                    _left = key.ToString();
                    break;
                }
                foreach (string key in right.Keys)
                {
                    _right = key.ToString();
                    break;
                }
                foreach (string key in up.Keys)
                {
                    _up = key.ToString();
                    break;
                }
                foreach (string key in down.Keys)
                {
                    _down = key.ToString();
                    break;
                }

                // startpoint is the LEFT key's point. Each entry below picks its own anchor point
                // rather than one fixed point per diagonal.
                Point startpoint = left[_left];
                Point upPoint = up[_up];
                Point downPoint = down[_down];
                Point rightPoint = right[_right];

                /** 左上：先左后上 left_up_center_up **/
                move(_xypointlist, upPoint, GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP.ToString());
                // This entry is stored under the LEFT name then the UP name. It is anchored on the
                // UP key's point and pushed directionCircle up-left at 45 degrees: with r 200 from
                // (500, 800) that is (358, 658), stored as (359, 659) after the +1.
                Constants.addDataToTable(result, _left + _up, _xypointlist);

                /** 左上回退 left_up_center_up_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for UP+LEFT+TEMPKEY goes to the DOWN key's point shifted
                // directionCircle upward, that is (down.X + 1, down.Y - r + 1).
                move(_xypointlist, downPoint, GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP_BACK.ToString());
                // The return moves are stored under the key still held, the released key and
                // TEMPKEY, so each diagonal keeps its own way back.
                Constants.addDataToTable(result, _up + _left + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 左上：先上后左 left_up_center_down **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The UP-then-LEFT order anchors on the LEFT key's point instead, with the same
                // up-left 45 degree offset.
                move(_xypointlist, startpoint, GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, _up + _left, _xypointlist);

                /** 左上回退 left_up_center_down_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for LEFT+UP+TEMPKEY goes to the RIGHT key's point shifted
                // directionCircle to the left.
                move(_xypointlist, rightPoint, GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, _left + _up + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 左下：先下后左 left_down_center_up **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // DOWN+LEFT starts from the LEFT key's point and goes r·sin45 left and r·cos45
                // down. At 45 degrees both factors are equal, so the offset matches
                // LEFT_DOWN_CENTER_DOWN.
                move(_xypointlist, startpoint, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP.ToString());
                Constants.addDataToTable(result, _down + _left, _xypointlist);

                /** 左下回退 left_down_center_up_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for LEFT+DOWN+TEMPKEY has the same target as LEFT+UP+TEMPKEY:
                // the RIGHT key's point moved r to the left.
                move(_xypointlist, rightPoint, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, _left + _down + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 左下：先左后下 left_down_center_down **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // LEFT+DOWN anchors on the DOWN key's point with the down-left 45 degree offset.
                move(_xypointlist, downPoint, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, _left + _down, _xypointlist);

                /** 左下回退 left_down_center_down_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for DOWN+LEFT+TEMPKEY goes to the UP key's point moved r
                // downward.
                move(_xypointlist, upPoint, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, _down + _left + GameHotkeyConstant.TEMPKEY, _xypointlist);
            }


            // 向量-为上下左右组合提供依赖索引
            if (right != null && up != null && down != null)
            {
                string _left = "";
                string _right = "";
                string _up = "";
                string _down = "";

                foreach (string key in left.Keys)
                {
                    _left = key.ToString();
                    break;
                }
                foreach (string key in right.Keys)
                {
                    _right = key.ToString();
                    break;
                }
                foreach (string key in up.Keys)
                {
                    _up = key.ToString();
                    break;
                }
                foreach (string key in down.Keys)
                {
                    _down = key.ToString();
                    break;
                }
                Point rightPoint = right[_right];
                Point upPoint = up[_up];
                Point downPoint = down[_down];
                Point leftPoint = left[_left];

                /** 右上：先右后上 right_up_center_up **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The right side mirrors the left. RIGHT+UP anchors on the UP key's point, offset
                // r·sin45 to the right and r·cos45 up.
                move(_xypointlist, upPoint, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP.ToString());
                Constants.addDataToTable(result, _right + _up, _xypointlist);

                /** 右上回退 right_up_center_up_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for UP+RIGHT+TEMPKEY goes to the DOWN key's point moved r
                // upward, the same target as UP+LEFT+TEMPKEY.
                move(_xypointlist, downPoint, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, _up + _right + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 右上：先上后右 right_up_center_down **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // UP+RIGHT anchors on the RIGHT key's point with the same up-right offset.
                move(_xypointlist, rightPoint, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, _up + _right, _xypointlist);

                /** 右上回退 right_up_center_down_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for RIGHT+UP+TEMPKEY goes to the LEFT key's point moved r to the
                // right.
                move(_xypointlist, leftPoint, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, _right + _up + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 右下：先下后右 right_down_center_up **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // DOWN+RIGHT anchors on the RIGHT key's point with the down-right offset.
                move(_xypointlist, rightPoint, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP.ToString());
                Constants.addDataToTable(result, _down + _right, _xypointlist);

                /** 右下回退 right_down_center_up_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for RIGHT+DOWN+TEMPKEY again goes to the LEFT key's point moved
                // r to the right.
                move(_xypointlist, leftPoint, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, _right + _down + GameHotkeyConstant.TEMPKEY, _xypointlist);

                /** 右下：先右后下 right_down_center_down **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // RIGHT+DOWN anchors on the DOWN key's point.
                move(_xypointlist, downPoint, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, _right + _down, _xypointlist);

                /** 右下回退 right_down_center_down_back **/
                _xypointlist = new ConcurrentBag<XYPoint>();
                // The return move for DOWN+RIGHT+TEMPKEY goes to the UP key's point moved r down,
                // the same target as DOWN+LEFT+TEMPKEY.
                move(_xypointlist, upPoint, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, _down + _right + GameHotkeyConstant.TEMPKEY, _xypointlist);

            }
            return result;
        }

        /// <summary>
        /// 方向间数据增幅联动
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public ConcurrentDictionary<string, Point> handlerDirectionIncrement(ConcurrentDictionary<string, ConcurrentDictionary<string, Point>> map)
        {
            // An orientation without a key reads as null and gets no offset.
            map.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out ConcurrentDictionary<string, Point> left);
            map.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out ConcurrentDictionary<string, Point> up);
            map.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out ConcurrentDictionary<string, Point> down);
            map.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out ConcurrentDictionary<string, Point> right);
            // This local shadows the field of the same name. The method only builds and returns a
            // new map; hotkeysInitPoint is what stores it in the field.
            ConcurrentDictionary<string, Point> directionPerspectiveMap = new ConcurrentDictionary<string, Point>();

            // The names start as the text "null" and are overwritten with the first key of each
            // group that is present.
            string _up = "null";
            string _down = "null";
            string _left = "null";
            string _right = "null";

            if (up != null)
            {
                foreach (string key in up.Keys)
                {
                    _up = key.ToString();
                    break;
                }
                // Straight keys get a single-axis offset equal to the scaled perspective. UP gets
                // a negative y, matching move, where UP uses y = -r: with a value of 15, UP gets
                // (0, -15) and DOWN gets (0, 15).
                Constants.addDataToTable(directionPerspectiveMap, _up, new Point(0, -directionPerspective));
            }
            if (down != null)
            {
                foreach (string key in down.Keys)
                {
                    _down = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, _down, new Point(0, directionPerspective));
            }
            if (left != null)
            {
                foreach (string key in left.Keys)
                {
                    _left = key.ToString();
                    break;
                }
                // LEFT gets (-p, 0) and RIGHT gets (p, 0), where p is the current
                // directionPerspective.
                Constants.addDataToTable(directionPerspectiveMap, _left, new Point(-directionPerspective, 0));
            }
            if (right != null)
            {
                foreach (string key in right.Keys)
                {
                    _right = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, _right, new Point(directionPerspective, 0));
            }
            if (up != null && down != null)
            {
                // Diagonal combos get both components and are registered under both key orders to
                // match the combo names in datamap. With p = 15, LEFT+UP and UP+LEFT both map to
                // (-15, -15).
                Constants.addDataToTable(directionPerspectiveMap, _left + _up, new Point(-directionPerspective, -directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, _up + _left, new Point(-directionPerspective, -directionPerspective));
            }
            if (left != null && down != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, _left + _down, new Point(-directionPerspective, directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, _down + _left, new Point(-directionPerspective, directionPerspective));
            }
            if (right != null && up != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, _right + _up, new Point(directionPerspective, -directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, _up + _right, new Point(directionPerspective, -directionPerspective));
            }
            if (right != null && down != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, _right + _down, new Point(directionPerspective, directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, _down + _right, new Point(directionPerspective, directionPerspective));
            }
            // The values use directionPerspective as it is at this moment. A later
            // setdirectionPerspective call is not reflected until hotkeysInitPoint runs again.
            return directionPerspectiveMap;
        }

        /// <summary>
        /// 获取计算后的透视向量点
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<string, Point> getdirectionPerspectiveMap()
        {
            // This map is empty until hotkeysInitPoint has seen a direction key. After that it
            // holds one offset per single key and one per diagonal combo name.
            return directionPerspectiveMap;
        }

        #endregion

        #region 数据转换

        /**
         * 点击(0)-抬起(1)-滑动(2)
         * x,y坐标-绝对坐标转化为相对地面初始化操作时间相对于上一个点间的时间
         **/
        /// <summary>
        /// 转换远程指令模式
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="point"></param>
        public void press(ConcurrentBag<XYPoint> pointList, Point point)
        {
            //前置清理避免循环调用时数据重刷
            Constants.ClearBag(pointList);
            // x,y坐标-绝对坐标转化为相对地面 // 2-down 0.move 1.up
            pointList.Add(new XYPoint((int)EventType.BEGIN, point.X, point.Y, DELAY_TIME));
        }

        /// <summary>
        /// 方向键数据转为执行指令
        /// 
        /// mType, x, y, delaty;
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="point"></param>
        /// <param name="orientation"></param>
        public void move(ConcurrentBag<XYPoint> pointList, Point point, string orientation)
        {
            //前置清理避免循环调用时数据重刷
            Constants.ClearBag(pointList);

            // x and y become the full travel for the four straight orientations, and _flag records
            // that one of them matched so the stepped drag below runs. Every other orientation
            // falls through to the single-event diagonal and return cases.
            int x = 0;
            int y = 0;
            bool _flag = false;
            if (GameHotkeyConstant.KEY.UP.ToString().Equals(orientation))
            {
                _flag = true;
                y = -this.directionCircle;
            }
            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(orientation))
            {
                _flag = true;
                x = -this.directionCircle;
            }
            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(orientation))
            {
                _flag = true;
                x = this.directionCircle;
            }
            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(orientation))
            {
                _flag = true;
                y = this.directionCircle;
            }
            //只统计直线类操作返回参数
            if (_flag)
            {
                // 加强版
                int _DELAY_TIME = DIRECTION_DELAY_TIME + DIRECTION_HV_DELAY_TIME;
                // This is integer division: with the defaults, 5 + 30 = 35 and 35 / 16 = 2, so
                // every step's delay is a multiple of 2.
                int delaty = _DELAY_TIME / DIRECTION_SWIPE_NUM;

                //间距过大间接过小时需控制方向移动-step 1 to 10   
                int _stepX = x / DIRECTION_SWIPE_NUM;
                // The steps truncate too. A radius of 200 gives 200 / 16 = 12, so 16 steps cover
                // only 192, and the last point is snapped to the exact end below.
                int _stepY = y / DIRECTION_SWIPE_NUM;
                // The loop emits DIRECTION_SWIPE_NUM + 1 points, 17 by default, running from the
                // key's point to point + (x, y).
                for (int i = 0; i <= DIRECTION_SWIPE_NUM; i++)
                {
                    //x,y坐标-绝对坐标转化为相对地面
                    int _x = point.X + i * _stepX;
                    int _y = point.Y + i * _stepY;
                    // Points wobble by one on both axes: -1 at i = 0 and at odd i, +1 at other
                    // even i. For a LEFT drag from (500, 800) with r 200, this gives (499, 799),
                    // (487, 799), (477, 801) and so on.
                    if (i % 2 == 0 && i != 0)
                    {
                        _x = _x + 1;
                        _y = _y + 1;
                    }
                    else
                    {
                        _x = _x - 1;
                        _y = _y - 1;
                    }
                    // Delays count down from DIRECTION_SWIPE_NUM × delaty to 0, which is 32, 30,
                    // and so on down to 0 with the defaults.
                    int _delaty = (DIRECTION_SWIPE_NUM - i) * delaty;
                    if (i == DIRECTION_SWIPE_NUM)
                    {
                        // The last point overrides the wobble and lands exactly on point + (x, y),
                        // for example (300, 800) after (319, 799) at i = 15.
                        _x = point.X + x;
                        _y = point.Y + y;
                    }

                    // Only the first point is a BEGIN and the rest are MOVE. No END is added,
                    // unlike slide.
                    if (i == 0)
                    {
                        pointList.Add(new XYPoint((int)EventType.BEGIN, _x, _y, _delaty));
                    }
                    else
                    {
                        pointList.Add(new XYPoint((int)EventType.MOVE, _x, _y, _delaty));
                    }
                }
            }
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP.ToString().Equals(orientation))
            {
                /** right_up-right_up_center_up**/
                int _x = (int)(point.X + directionCircle * Math.Sin(45 * (2 * Math.PI) / 360));
                // 45 × (2π) / 360 and 45 × (π / 180) both equal π/4, so every diagonal case uses
                // the same offset size r·√2/2. That is about 141 for r 200, truncated toward zero
                // by the int cast before the +1.
                int _y = (int)(point.Y - directionCircle * Math.Cos(45 * (2 * Math.PI) / 360));
                // Each diagonal or return case adds exactly one MOVE, with DIRECTION_DELAY_TIME as
                // its delay and a +1 shift on both axes.
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                /** right_up_center_up_back **/
                int _x = point.X;
                // Return targets are straight offsets of a full directionCircle from the anchor,
                // with no trigonometry.
                int _y = point.Y - directionCircle;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN.ToString().Equals(orientation))
            {
                /** right_up-right_up_center_down**/
                int _x = (int)(point.X + directionCircle * Math.Sin(45 * (Math.PI / 180)));
                int _y = (int)(point.Y - directionCircle * Math.Cos(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                /**right_up_center_down_back **/
                int _x = point.X + directionCircle;
                int _y = point.Y;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP.ToString().Equals(orientation))
            {
                /** right_down-right_down_center_up**/
                int _x = (int)(point.X + directionCircle * Math.Cos(45 * (Math.PI / 180)));
                // For the down diagonals the cos and sin factors are swapped relative to the up
                // cases, which changes nothing at 45 degrees.
                int _y = (int)(point.Y + directionCircle * Math.Sin(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                /** right_down_center_up_back**/
                int _x = point.X + directionCircle;
                int _y = point.Y;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN.ToString().Equals(orientation))
            {
                /** right_down-right_down_center_down**/
                int _x = (int)(point.X + directionCircle * Math.Cos(45 * (Math.PI / 180)));
                // RIGHT_DOWN_CENTER_UP and RIGHT_DOWN_CENTER_DOWN compute identical targets.
                // handlerSpecialForDirection tells them apart only by anchoring one on the RIGHT
                // key and the other on the DOWN key.
                int _y = (int)(point.Y + directionCircle * Math.Sin(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                /** right_down_center_down_back **/
                int _x = point.X;
                int _y = point.Y + directionCircle;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP.ToString().Equals(orientation))
            {
                /** left_up-left_up_center_up**/
                int _x = (int)(point.X - directionCircle * Math.Cos(45 * (2 * Math.PI) / 360));
                // Left diagonals subtract the horizontal offset. LEFT_UP_CENTER_UP and
                // LEFT_UP_CENTER_DOWN compute the same offset and differ only in the anchor point
                // the caller passes.
                int _y = (int)(point.Y - directionCircle * Math.Sin(45 * (2 * Math.PI) / 360));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                /** left_up_center_up_back **/
                int _x = point.X;
                int _y = point.Y - directionCircle;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN.ToString().Equals(orientation))
            {
                /** left_up-left_up_center_down**/
                int _x = (int)(point.X - directionCircle * Math.Cos(45 * (Math.PI / 180)));
                int _y = (int)(point.Y - directionCircle * Math.Sin(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                /**left_up_center_down_back **/
                int _x = point.X - directionCircle;
                int _y = point.Y;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP.ToString().Equals(orientation))
            {
                /** left_down-left_down_center_up**/
                int _x = (int)(point.X - directionCircle * Math.Sin(45 * (Math.PI / 180)));
                // LEFT_DOWN cases add the vertical offset, so the target lies below and to the
                // left of the anchor.
                int _y = (int)(point.Y + directionCircle * Math.Cos(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                /** left_down_center_up_back**/
                int _x = point.X - directionCircle;
                int _y = point.Y;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN.ToString().Equals(orientation))
            {
                /** left_down-left_down_center_down**/
                int _x = (int)(point.X - directionCircle * Math.Sin(45 * (Math.PI / 180)));
                int _y = (int)(point.Y + directionCircle * Math.Cos(45 * (Math.PI / 180)));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                /** left_down_center_down_back **/
                int _x = point.X;
                int _y = point.Y + directionCircle;
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, DIRECTION_DELAY_TIME));
            }
        }

        /// <summary>
        /// Appends DIRECTION_SWIPE_CIRCLE + 1 MOVE events (10 by default) to a List without
        /// clearing it first. The points lie on an arc of radius directionCircle around the point,
        /// sweeping from straight below it at i = 0 to 45 degrees toward the lower left at the last
        /// step.
        /// </summary>
        public void moveCircleLeftDown(List<XYPoint> pointList, Point point)
        {
            // This local DELAY_TIME hides the static field of the same name. 35 / 9 = 3 gives
            // every point the same delay of 3, unlike the countdown used by move and slide.
            int DELAY_TIME = DIRECTION_DELAY_TIME + DIRECTION_HV_DELAY_TIME;
            int delaty = DELAY_TIME / DIRECTION_SWIPE_CIRCLE;
            for (int i = 0; i <= DIRECTION_SWIPE_CIRCLE; i++)
            {
                // The angle is π/4 · i / DIRECTION_SWIPE_CIRCLE, computed in floating point. With
                // r 200 from (500, 800), i = 0 gives (500, 1000) and i = 9 gives (358, 941), each
                // stored with +1.
                int _x = (int)(point.X - directionCircle * Math.Sin(45 * (Math.PI / 180) * i / DIRECTION_SWIPE_CIRCLE));
                int _y = (int)(point.Y + directionCircle * Math.Cos(45 * (Math.PI / 180) * i / DIRECTION_SWIPE_CIRCLE));
                pointList.Add(new XYPoint((int)EventType.MOVE, _x + 1, _y + 1, delaty));
            }
        }

        /// <summary>
        /// 转换远程滑动操作
        /// </summary>
        /// <param name="pointList"></param>
        /// <param name="point"></param>
        /// <param name="orientation"></param>
        /// <returns></returns>
        public void slide(ConcurrentBag<XYPoint> pointList, Point point, string orientation)
        {
            //前置清理避免循环调用时数据重刷
            Constants.ClearBag(pointList);

            // Straight orientations move slideCircle along one axis, and the four diagonal names
            // move slideCircle on both axes. Any other orientation leaves x and y at 0, so every
            // event sits on the start point.
            int x = 0;
            int y = 0;
            if (GameHotkeyConstant.KEY.UP.ToString().Equals(orientation))
            {
                y = -this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(orientation))
            {
                x = -this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(orientation))
            {
                x = this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(orientation))
            {
                y = this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.LEFT_UP.ToString().Equals(orientation))
            {
                x = -this.slideCircle;
                y = -this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.LEFT_DOWN.ToString().Equals(orientation))
            {
                x = -this.slideCircle;
                y = this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.RIGHT_UP.ToString().Equals(orientation))
            {
                x = this.slideCircle;
                y = -this.slideCircle;
            }
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN.ToString().Equals(orientation))
            {
                x = this.slideCircle;
                y = this.slideCircle;
            }

            // Timing is fixed by DELAY_TIME: 10 + 15 = 25 spread over 5 steps gives a delay of 5
            // per step, counting 25, 20, 15, 10, 5, 0.
            int _DELAY_TIME = DELAY_TIME + 15;
            // swipeNum 范围0-10 delaty delaty关联
            int swipeNum = 5;
            int delaty = _DELAY_TIME / swipeNum;

            //间距过大间接过小时需控制方向移动-step 1 to 10
            int _stepX = x / (swipeNum * 2);
            // The steps use x / 10, not x / 5, so the intermediate points cover only 40% of the
            // distance by i = 4, and the final point jumps the rest. For example, slideCircle 250
            // to the right from (100, 400) gives x 100, 125, 150, 175, 200 and then 350.
            int _stepY = y / (swipeNum * 2);
            for (int i = 0; i <= swipeNum; i++)
            {
                int _x = point.X + i * _stepX;
                int _y = point.Y + i * _stepY;

                int _delaty = (swipeNum - i) * delaty;

                if (i == swipeNum)
                {
                    _x = point.X + x;
                    _y = point.Y + y;
                }
                // The first point is a BEGIN and the rest are MOVE, as in move's straight drag.
                if (i == 0)
                {
                    pointList.Add(new XYPoint((int)EventType.BEGIN, _x, _y, _delaty));
                }
                else
                {
                    pointList.Add(new XYPoint((int)EventType.MOVE, _x, _y, _delaty));
                }

                // 最后一个点追加抬起
                if (i == swipeNum)
                {
                    // The end point is added twice, first as a MOVE and then as an END at the same
                    // place with delay 0. A slide therefore yields swipeNum + 2 events, which is 7
                    // here.
                    pointList.Add(new XYPoint((int)EventType.END, _x, _y, _delaty));
                }
            }
        }
        #endregion

        #region 配置参数计算
        /// <summary>
        /// 显示参数转精确参数
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public int calculatedirectionPerspective(int val)
        {
            // The constructor calls this. With the multiplier at 5, a shown value of 4 becomes 20.
            return val * directionMultiplier;
        }
        #endregion

        #region 数据、对象属性获取
        /// <summary>
        /// 获取方向直线操作关联值直线理论长度
        /// </summary>
        /// <returns></returns>
        public int getDirectionMobileCircle()
        {
            // Returns the radius as converted in the constructor, which move uses both as the
            // straight travel and as the diagonal offset length.
            return directionCircle;
        }

        /// <summary>
        /// 获取方位大小
        /// 
        /// directionPerspective 方向透视参数
        /// </summary>
        public int getdirectionPerspective()
        {
            // Returns the scaled value when the constructor applied the multiplier, or whatever
            // setdirectionPerspective last stored.
            return directionPerspective;
        }

        /// <summary>
        /// 获取方向键集合
        /// </summary>
        /// <returns></returns>
        public HashSet<string> getDirectionSet()
        {
            // Creates the set on first use if the field is null, so callers never get null back.
            if (directionSet == null)
            {
                directionSet = new HashSet<string>();
            }
            return directionSet;
        }

        /// <summary>
        /// 设置方向透视参数
        /// </summary>
        public void setdirectionPerspective(int directionPerspective)
        {
            // Stores the value as given, without the multiplier the constructor applies, and does
            // not rebuild directionPerspectiveMap.
            this.directionPerspective = directionPerspective;
        }
        #endregion
    }
}
