/*
 * Turns the direction-key settings of a joystick-style control mode into touch-move data. For each
 * configured key it records a target point offset from the key's stored screen position. It also
 * builds curved paths of move points for two-key diagonal presses, and an offset vector for each
 * key and key pair. The constructor first converts the configured radii and the offset size
 * through the control mode, and every later calculation reads those converted fields.
 * hotkeysInitPoint is the entry point: it calls move for each single key, then
 * handlerSpecialForDirection for the diagonal arcs and handlerDirectionIncrement for the offsets,
 * which it keeps in a field that getdirectionPerspectiveMap returns.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Control
{
    /**
     * 摇杆模式时数据装配器
     */
    class DirectionRockModeDataAssembly
    {

        /// <summary>
        /// These timing and count settings are public, static and writable, so a change made
        /// anywhere affects every instance. move stamps each point with DIRECTION_DELAY_TIME, and
        /// moveCircleLeftDown combines DIRECTION_DELAY_TIME, DIRECTION_HV_DELAY_TIME and
        /// DIRECTION_SWIPE_CIRCLE.
        /// </summary>
        public static int DELAY_TIME = 10;
        public static int DIRECTION_DELAY_TIME = 5;
        public static int DIRECTION_HV_DELAY_TIME = 30;
        public static int DIRECTION_SWIPE_NUM = 16;
        /// <summary>
        /// Number of steps in the left-down ring built by moveCircleLeftDown. It is also a divisor
        /// there, so it must not be zero.
        /// </summary>
        public static int DIRECTION_SWIPE_CIRCLE = 9;

        /// <summary>
        /// Number of points in each diagonal arc built by move. The arcs key their points with the
        /// strings "1" to "5", which sort in numeric order only while this stays below 10, because
        /// "10" sorts before "2".
        /// </summary>
        private const int RANGE_ANGLE = 5;
        /// <summary>
        /// Step i of an arc passes ANGLE * i / 180 to Math.Sin and Math.Cos, so each step turns the
        /// offset by the same amount.
        /// </summary>
        private const double ANGLE = 28.274333882308138;

        /// <summary>
        /// The constructor overwrites both radii from the hotkey value, so these starting values
        /// never survive construction.
        /// </summary>
        private int slideCircle = 200;
        /// <summary>
        /// After construction this holds the converted distance at which move and
        /// moveCircleLeftDown place each point from the centre they are given.
        /// </summary>
        private int directionCircle = 200;
        private GameControlMode controlMode;
        /// <summary>
        /// Names of every direction key seen by hotkeysInitPoint, with the separator replaced by a
        /// space. Nothing in this class clears the set, so repeated calls keep adding to it.
        /// </summary>
        private HashSet<String> directionSet;
        /// <summary>
        /// Offsets for each key and key pair, built by handlerDirectionIncrement. The map stays
        /// empty until hotkeysInitPoint finds a direction key with a usable position; after a later
        /// call that finds none, it keeps its last value.
        /// </summary>
        private ConcurrentDictionary<String, Point> directionPerspectiveMap = new ConcurrentDictionary<String, Point>();
        /// <summary>
        /// Offset size used by handlerDirectionIncrement. The constructor replaces this default
        /// with the passed value, and scales it by directionMultiplier only when a control mode is
        /// given.
        /// </summary>
        private int directionPerspective = GameHotkeyConstant.DIRECTION_ROCK_MODE_DEFAULT;
        /// <summary>
        /// Scale factor applied by calculatedirectionPerspective; for example, a passed value of 3
        /// becomes 15.
        /// </summary>
        private int directionMultiplier = 5;

        /// <summary>
        /// gameHotkeyValue is read before any check, so it must not be null. controlMode may be
        /// null, and then both radii and the offset size stay exactly as passed in.
        /// </summary>
        public DirectionRockModeDataAssembly(GameControlMode controlMode, GameHotkeyValue gameHotkeyValue, int directionPerspective)
        {
            this.controlMode = controlMode;
            //滑屏 内径
            this.slideCircle = gameHotkeyValue.getSlideCircle();
            //方向键 内径
            this.directionCircle = gameHotkeyValue.getDirectionCircle();

            this.directionSet = new HashSet<String>();

            this.directionPerspective = directionPerspective;

            // Conversion happens only when there is a control mode, and only for positive values,
            // so zero or negative settings pass through unchanged.
            if (controlMode != null)
            {
                if (slideCircle > 0)
                {
                    // The slide radius gets 50 added on top of its converted value; the direction
                    // radius in the next step gets no such margin.
                    slideCircle = controlMode.switchCircleToMobileCircle(slideCircle) + 50;
                }
                if (directionCircle > 0)
                {
                    directionCircle = controlMode.switchCircleToMobileCircle(directionCircle);
                }
                if (this.directionPerspective > 0)
                {
                    // For example, a passed value of 4 becomes 4 * 5 = 20 here.
                    // setdirectionPerspective skips this scaling.
                    this.directionPerspective = calculatedirectionPerspective(directionPerspective);
                }
            }
        }

        //初始化点位

        public ConcurrentDictionary<String, SortedList<string, ConcurrentBag<XYPoint>>> hotkeysInitPoint(
  ConcurrentDictionary<String, ConcurrentDictionary<string, object>> inputkeys)
        {
            ///方向键实际的滑屏位置映射Map
            ConcurrentDictionary<string, ConcurrentDictionary<string, Point>> temp_directionApplyMap = new ConcurrentDictionary<string, ConcurrentDictionary<string, Point>>();

            // Maps each direction key name to its move steps. handlerSpecialForDirection later
            // adds entries for two-key combinations to this same dictionary.
            ConcurrentDictionary<string, SortedList<string, ConcurrentBag<XYPoint>>> result = new ConcurrentDictionary<string, SortedList<string, ConcurrentBag<XYPoint>>>();
            //key是键位的val是某种类型的组件的Hashmap,也就是直接去除val为空的键值对
            foreach (string inputkey in inputkeys.Keys)
            {

                ///当前键位的配置
                ConcurrentDictionary<String, Object> inputkeyMap = inputkeys[inputkey];
                ///组件类型和坐标顺序表
                SortedList<string, ConcurrentBag<XYPoint>> sortedListOrientationMap = new SortedList<string, ConcurrentBag<XYPoint>>();
                // Only entries holding a DIRECTION component take part. Other keys are skipped and
                // get no entry in the result. The upper-cased enum name must match the stored
                // component key exactly.
                if (inputkeyMap.ContainsKey(GameHotkeyConstant.ToolboxType.DIRECTION.ToString().ToUpper()))
                {
                    //Key直接放入Set保存使用,方向键
                    getDirectionSet().Add(inputkey.Replace(GameHotkeyConstant.SEPARATOR.ToString(), " "));
                    ///当前键位配置的方向数据
                    Object orientationObj = inputkeyMap[GameHotkeyConstant.ORIENTATION_FIELD];
                    // The check above proves the component entry exists. The orientation read just
                    // before uses the indexer without a check and throws KeyNotFoundException if
                    // that field is absent.
                    Object panelattributevalue = inputkeyMap[GameHotkeyConstant.ToolboxType.DIRECTION.ToString().ToUpper()];

                    // A null or empty orientation drops the key entirely. A position that is not a
                    // Point still adds the key to the result, but with an empty step list.
                    if (panelattributevalue != null && orientationObj != null && !"".Equals(orientationObj.ToString()))
                    {
                        if (panelattributevalue != null && (panelattributevalue is Point))
                        {

                            // The position is used twice: it is filed under its orientation name
                            // in temp_directionApplyMap, so the later diagonal and offset passes
                            // can find each direction's key, and it becomes the centre that move
                            // offsets from.
                            Point position = (Point)panelattributevalue;
                            lock (sortedListOrientationMap)
                            {
                                ///实际滑屏位置映射Map
                                ConcurrentDictionary<string, Point> perspectiveMap = new ConcurrentDictionary<string, Point>();
                                //移动后===找到上下左右四个菜单的点位
                                Constants.addDataToTable(perspectiveMap, inputkey, position);
                                //兼容当前键位存在多种方向
                                Constants.addDataToTable(temp_directionApplyMap, orientationObj.ToString(), perspectiveMap);

                                //==>前面找到了方向键的上下左右四个键的点位,这里现在以这个点位为起始移动然后开始求取另一组
                                move(sortedListOrientationMap, position, orientationObj.ToString());
                            }
                        }
                        ///加入键位组合
                        Constants.addDataToTable(result, inputkey.ToString(), sortedListOrientationMap);
                    }
                }
            }
            // When no key had a usable position, both passes are skipped and
            // directionPerspectiveMap keeps its earlier value.
            if (temp_directionApplyMap != null && temp_directionApplyMap.Count > 0)
            {
                //方向键的两个功能XXXB+YYYB 和XXXB YYYB
                result = handlerSpecialForDirection(result, temp_directionApplyMap);//对QWED 和QS问题进行特殊化处理
                // This replaces the stored offset map rather than merging into it, so afterwards
                // only keys from this call have offsets.
                directionPerspectiveMap = handlerDirectionIncrement(temp_directionApplyMap);
            }
            return result;
        }

        //对QWED 和QS进行特殊化处理
        public ConcurrentDictionary<String, SortedList<string, ConcurrentBag<XYPoint>>> handlerSpecialForDirection(ConcurrentDictionary<string, SortedList<string, ConcurrentBag<XYPoint>>> result, ConcurrentDictionary<String, ConcurrentDictionary<String, Point>> map)
        {
            // A direction without a key (the editor saves only the filled boxes) reads as null.
            map.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out ConcurrentDictionary<String, Point> posLeftMap);
            // The four groups are looked up by the names of the cardinal directions, so only keys
            // whose orientation is exactly UP, DOWN, LEFT or RIGHT feed the diagonals.
            map.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out ConcurrentDictionary<String, Point> posUpMap);
            map.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out ConcurrentDictionary<String, Point> posDownMap);
            map.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out ConcurrentDictionary<String, Point> posRightMap);

            // move clears the list it is handed. Each call below therefore gets a new list instead
            // of the one just passed to addDataToTable.
            var tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();

            // The left-side diagonals are guarded on the left, up and down groups. The body also
            // reads posRightMap, whose position centres one of the return arcs.
            if (posLeftMap != null && posUpMap != null && posDownMap != null)
            {

                // When a group holds several keys, only the first one its enumeration yields is
                // used, and ConcurrentDictionary gives no ordering guarantee.
                String leftKey = "";
                String rightKey = "";
                String upKey = "";
                String downKey = "";
                foreach (string key in posLeftMap.Keys)
                {
                    leftKey = key.ToString();
                    break;
                }
                foreach (string key in posRightMap.Keys)
                {
                    rightKey = key.ToString();
                    break;
                }
                foreach (string key in posUpMap.Keys)
                {
                    upKey = key.ToString();
                    break;
                }
                foreach (string key in posDownMap.Keys)
                {
                    downKey = key.ToString();
                    break;
                }
                // Each arc below is centred on one of these four positions. In the left-up group,
                // the left-then-up arc is centred on the up position and its return arc on the
                // down position; the up-then-left arc is centred on the left position and its
                // return arc on the right position.
                Point posLD = posLeftMap[leftKey];
                Point posUD = posUpMap[upKey];
                Point posDD = posDownMap[downKey];
                Point posRD = posRightMap[rightKey];

                // Each diagonal is stored under the two key names joined in press order, so
                // pressing left then up and pressing up then left each find their own arc. The
                // return arcs are stored under the key still held, the released key and TEMPKEY.
                move(tempSortedList, posUD, GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP.ToString());
                // The key names are joined with no separator, so a combined key depends on the
                // exact names stored in the configuration.
                Constants.addDataToTable(result, (leftKey + upKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posDD, GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, (upKey + leftKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posLD, GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, (upKey + leftKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posRD, GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, (leftKey + upKey + GameHotkeyConstant.TEMPKEY), tempSortedList);


                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                // In the left-down group, the down-then-left arc is centred on the left position
                // and left-then-down on the down position; their return arcs use the right and up
                // positions.
                move(tempSortedList, posLD, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP.ToString());
                Constants.addDataToTable(result, (downKey + leftKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posRD, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, (leftKey + downKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posDD, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, (leftKey + downKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posUD, GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, (downKey + leftKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
            }
            // The right-side diagonals repeat the pattern with the RIGHT_* arc kinds. This block
            // runs independently of the left block, so when all four groups exist, both sets are
            // added.
            if (posRightMap != null && posUpMap != null && posDownMap != null)
            {
                String leftKey = "";
                String rightKey = "";
                String upKey = "";
                String downKey = "";
                foreach (string key in posLeftMap.Keys)
                {
                    leftKey = key.ToString();
                    break;
                }
                foreach (string key in posRightMap.Keys)
                {
                    rightKey = key.ToString();
                    break;
                }
                foreach (string key in posUpMap.Keys)
                {
                    upKey = key.ToString();
                    break;
                }
                foreach (string key in posDownMap.Keys)
                {
                    downKey = key.ToString();
                    break;
                }
                Point posRD = posRightMap[rightKey];
                Point posUD = posUpMap[upKey];
                Point posDD = posDownMap[downKey];
                Point posLD = posLeftMap[leftKey];

                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                // In the right-up group, right-then-up is centred on the up position and
                // up-then-right on the right position; their return arcs use the down and left
                // positions.
                move(tempSortedList, posUD, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP.ToString());
                Constants.addDataToTable(result, (rightKey + upKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posDD, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, (upKey + rightKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posRD, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, (upKey + rightKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posLD, GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, (rightKey + upKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                // In the right-down group, down-then-right is centred on the right position and
                // right-then-down on the down position; their return arcs use the left and up
                // positions.
                move(tempSortedList, posRD, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP.ToString());
                Constants.addDataToTable(result, (downKey + rightKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posLD, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP_BACK.ToString());
                Constants.addDataToTable(result, (rightKey + downKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posDD, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN.ToString());
                Constants.addDataToTable(result, (rightKey + downKey), tempSortedList);
                tempSortedList = new SortedList<string, ConcurrentBag<XYPoint>>();
                move(tempSortedList, posUD, GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN_BACK.ToString());
                Constants.addDataToTable(result, (downKey + rightKey + GameHotkeyConstant.TEMPKEY), tempSortedList);
            }
            // The incoming dictionary is returned, and the caller assigns it back to its own
            // result.
            return result;
        }

        /// <summary>
        /// Each component of an offset is plus or minus directionPerspective, and negative y means
        /// up, the same sign convention move uses for UP. Example with directionPerspective 15 and
        /// keys W, S, A, D for up, down, left and right: W maps to (0,-15), D to (15,0), and both
        /// AW and WA to (-15,-15).
        /// </summary>
        public ConcurrentDictionary<String, Point> handlerDirectionIncrement(ConcurrentDictionary<String, ConcurrentDictionary<String, Point>> map)
        {
            map.TryGetValue(GameHotkeyConstant.KEY.LEFT.ToString(), out ConcurrentDictionary<String, Point> posLeftMap);
            map.TryGetValue(GameHotkeyConstant.KEY.UP.ToString(), out ConcurrentDictionary<String, Point> posUpMap);
            map.TryGetValue(GameHotkeyConstant.KEY.DOWN.ToString(), out ConcurrentDictionary<String, Point> posDownMap);
            map.TryGetValue(GameHotkeyConstant.KEY.RIGHT.ToString(), out ConcurrentDictionary<String, Point> posRightMap);
            // This local shadows the field; hotkeysInitPoint stores the returned map into the
            // field.
            ConcurrentDictionary<String, Point> directionPerspectiveMap = new ConcurrentDictionary<String, Point>();

            // An absent direction leaves its name as the text "null", which then appears inside
            // any combined key built from it.
            String upKey = "null";
            String downKey = "null";
            String leftKey = "null";
            String rightKey = "null";
            if (posUpMap != null)
            {
                foreach (string key in posUpMap.Keys)
                {
                    upKey = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, upKey, new Point(0, -directionPerspective));
            }

            if (posDownMap != null)
            {
                foreach (string key in posDownMap.Keys)
                {
                    downKey = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, downKey, new Point(0, directionPerspective));
            }
            if (posLeftMap != null)
            {
                foreach (string key in posLeftMap.Keys)
                {
                    leftKey = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, leftKey, new Point(-directionPerspective, 0));
            }

            if (posRightMap != null)
            {
                foreach (string key in posRightMap.Keys)
                {
                    rightKey = key.ToString();
                    break;
                }
                Constants.addDataToTable(directionPerspectiveMap, rightKey, new Point(directionPerspective, 0));
            }

            // Both press orders of a pair get the same diagonal offset, so a lookup succeeds
            // whichever key went down first.
            if (posUpMap != null && posDownMap != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, (leftKey + upKey), new Point(-directionPerspective, -directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, (upKey + leftKey), new Point(-directionPerspective, -directionPerspective));
            }
            if (posLeftMap != null && posDownMap != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, (leftKey + downKey), new Point(-directionPerspective, directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, (downKey + leftKey), new Point(-directionPerspective, directionPerspective));
            }
            if (posRightMap != null && posUpMap != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, (rightKey + upKey), new Point(directionPerspective, -directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, (upKey + rightKey), new Point(directionPerspective, -directionPerspective));
            }
            if (posRightMap != null && posDownMap != null)
            {
                Constants.addDataToTable(directionPerspectiveMap, (rightKey + downKey), new Point(directionPerspective, directionPerspective));
                Constants.addDataToTable(directionPerspectiveMap, (downKey + rightKey), new Point(directionPerspective, directionPerspective));
            }
            return directionPerspectiveMap;
        }

        /// <summary>
        /// Returns the live field, so callers see the map from the latest hotkeysInitPoint call
        /// that found direction keys, or an empty map before any such call.
        /// </summary>
        public ConcurrentDictionary<string, Point> getdirectionPerspectiveMap()
        {
            return directionPerspectiveMap;
        }


        /**
         @param orientation =
                    UP
                    DOWN
                    LEFT
                    RIGHT
         */
        public void move(SortedList<string, ConcurrentBag<XYPoint>> posSortedList, Point point, String orientation)
        {
            // Clearing first is needed because SortedList.Add throws ArgumentException on a
            // duplicate key. An orientation that matches none of the branches below leaves the
            // list empty.
            posSortedList.Clear();
            int dx = 0;
            int dy = 0;

            Boolean isDefault = false;
            ///上下左右
            if (GameHotkeyConstant.KEY.UP.ToString().Equals(orientation))
            {
                ///上
                isDefault = true;
                // Negative y is up here. For example, point (400, 600) with directionCircle 150
                // gives (400, 450).
                dy = -directionCircle;
            }
            else if (GameHotkeyConstant.KEY.LEFT.ToString().Equals(orientation))
            {
                ///左
                isDefault = true;
                dx = -directionCircle;
            }
            else if (GameHotkeyConstant.KEY.RIGHT.ToString().Equals(orientation))
            {
                ///右
                isDefault = true;
                dx = directionCircle;
            }
            else if (GameHotkeyConstant.KEY.DOWN.ToString().Equals(orientation))
            {
                ///下
                isDefault = true;
                dy = directionCircle;
            }
            if (isDefault)
            {

                // The single target point is stored under the orientation name itself, unlike the
                // arcs, which use step numbers as keys.
                int newX = point.X + dx;
                int newY = point.Y + dy;
                ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                tempPointList.Add(new XYPoint((int)EventType.MOVE, newX, newY, DIRECTION_DELAY_TIME));
                posSortedList.Add(orientation, tempPointList);
            }

            ///右上
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP.ToString().Equals(orientation))
            {

                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Sin(ANGLE * i / 180));
                    // Each arc point lies directionCircle away from point, before truncation,
                    // because the sine and cosine pair keeps the distance fixed. For this right-up
                    // kind, angle zero would point straight up, and a growing i turns the offset
                    // clockwise on screen toward the right.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    // The (int) casts truncate toward zero, so fractional positions are cut rather
                    // than rounded.
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // With keys "1" to "5", reading the SortedList in key order gives the points
                    // in the order they were computed.
                    posSortedList.Add(i.ToString(), tempPointList);
                }

            }
            ///右上
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Sin(ANGLE * i / 180));
                    // The points match the forward arc around the same centre. Read in key order,
                    // they start at the last computed point and retrace the arc counterclockwise.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///右上
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN.ToString().Equals(orientation))
            {

                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Sin(ANGLE * i / 180));
                    // CENTER_DOWN uses exactly the formulas of CENTER_UP; the two differ only in
                    // the centre point the caller passes.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///右上
            else if (GameHotkeyConstant.KEY.RIGHT_UP_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Sin(ANGLE * i / 180));
                    int dy_temp = (int)(point.Y - directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///右下
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Cos(ANGLE * i / 180));
                    // Right-down offsets would point straight right at angle zero and turn
                    // clockwise toward down as i grows.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///右下
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Cos(ANGLE * i / 180));
                    // Same points as RIGHT_DOWN_CENTER_UP around the given centre; only the key
                    // order is reversed.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///右下
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Cos(ANGLE * i / 180));
                    // Same formulas as the right-down forward arc; handlerSpecialForDirection
                    // centres this one on the down position.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///右下
            else if (GameHotkeyConstant.KEY.RIGHT_DOWN_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X + directionCircle * Math.Cos(ANGLE * i / 180));
                    int dy_temp = (int)(point.Y + directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///左上
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Cos(ANGLE * i / 180));
                    // Left-up offsets would point straight left at angle zero and turn clockwise
                    // toward up as i grows.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }

            }
            ///左上
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Cos(ANGLE * i / 180));
                    // Same points as LEFT_UP_CENTER_UP around the given centre, walked backwards
                    // through the reversed keys.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///左上
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Cos(ANGLE * i / 180));
                    // Same formulas as LEFT_UP_CENTER_UP; handlerSpecialForDirection centres this
                    // one on the left position.
                    int dy_temp = (int)(point.Y - directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///左上
            else if (GameHotkeyConstant.KEY.LEFT_UP_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Cos(ANGLE * i / 180));
                    int dy_temp = (int)(point.Y - directionCircle * Math.Sin(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///左下
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Sin(ANGLE * i / 180));
                    // Left-down offsets would point straight down at angle zero and turn clockwise
                    // toward left as i grows.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///左下
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_UP_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Sin(ANGLE * i / 180));
                    // Same points as LEFT_DOWN_CENTER_UP around the given centre; only the key
                    // order is reversed.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }
            ///左下
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Sin(ANGLE * i / 180));
                    // Same formulas as LEFT_DOWN_CENTER_UP; handlerSpecialForDirection centres
                    // this one on the down position.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    posSortedList.Add(i.ToString(), tempPointList);
                }
            }
            ///左下
            else if (GameHotkeyConstant.KEY.LEFT_DOWN_CENTER_DOWN_BACK.ToString().Equals(orientation))
            {
                ///访角度计算
                for (int i = 1; i <= RANGE_ANGLE; i++)
                {
                    ///计算增量
                    int dx_temp = (int)(point.X - directionCircle * Math.Sin(ANGLE * i / 180));
                    // With the reversed keys, this return path ends at the point computed for i =
                    // 1.
                    int dy_temp = (int)(point.Y + directionCircle * Math.Cos(ANGLE * i / 180));
                    ///目标位置=原有坐标+增量
                    ConcurrentBag<XYPoint> tempPointList = new ConcurrentBag<XYPoint>();
                    tempPointList.Add(new XYPoint((int)EventType.MOVE, dx_temp, dy_temp, DIRECTION_DELAY_TIME));
                    // The return arc runs the other way: its keys count down from "5" to "1".
                    posSortedList.Add((RANGE_ANGLE + 1 - i).ToString(), tempPointList);
                }
            }

        }



        /// <summary>
        /// Appends to pointList without clearing it: DIRECTION_SWIPE_CIRCLE + 1 points, ten with
        /// the defaults, because the loop runs from 0 through DIRECTION_SWIPE_CIRCLE inclusive. The
        /// angle runs from 0 to Math.PI / 4, so the points sweep from straight below point toward
        /// the lower-left diagonal.
        /// </summary>
        public void moveCircleLeftDown(List<XYPoint> pointList, Point point)
        {
            int hv_delayTime = DIRECTION_DELAY_TIME + DIRECTION_HV_DELAY_TIME;
            // This is integer division: with the defaults, (5 + 30) / 9 = 3, so each step carries
            // 3 and the ten steps sum to 30, not 35.
            int ringDelayTime = hv_delayTime / DIRECTION_SWIPE_CIRCLE;
            for (int i = 0; i <= DIRECTION_SWIPE_CIRCLE; i++)
            {
                int dx_temp = (int)(point.X - directionCircle * Math.Sin(Math.PI / 4 * i / DIRECTION_SWIPE_CIRCLE));
                int dy_temp = (int)(point.Y + directionCircle * Math.Cos(Math.PI / 4 * i / DIRECTION_SWIPE_CIRCLE));
                // Example with directionCircle 200 and point (500, 500): i = 0 gives (500, 700),
                // and i = 9 uses sine and cosine of 45 degrees, about 141.42, giving (358, 641).
                // The added 1 then makes them (501, 701) and (359, 642).
                pointList.Add(new XYPoint((int)EventType.MOVE, dx_temp + 1, dy_temp + 1, ringDelayTime));

            }
        }


        /// <summary>
        /// The constructor applies this only when a control mode is given and the value is
        /// positive.
        /// </summary>
        public int calculatedirectionPerspective(int val)
        {
            return val * directionMultiplier;
        }
        /// <summary>
        /// Returns the converted radius, not the configured one.
        /// </summary>
        public int getDirectionMobileCircle()
        {
            return directionCircle;
        }
        /// <summary>
        /// Returns the value used for the offsets, scaled by directionMultiplier when the
        /// constructor had a control mode and a positive value.
        /// </summary>
        public int getdirectionPerspective()
        {
            return directionPerspective;
        }
        /// <summary>
        /// Returns the live set, so changes made by a caller are seen by this instance;
        /// hotkeysInitPoint adds to it through this getter.
        /// </summary>
        public HashSet<String> getDirectionSet()
        {
            if (directionSet == null)
            {
                directionSet = new HashSet<String>();
            }
            return directionSet;
        }

        /// <summary>
        /// Stores the value as given, without the directionMultiplier scaling the constructor
        /// applies, and does not rebuild directionPerspectiveMap. The new size reaches the offsets
        /// only on the next hotkeysInitPoint call that finds direction keys.
        /// </summary>
        public void setdirectionPerspective(int directionPerspective)
        {
            this.directionPerspective = directionPerspective;
        }




    }
}
