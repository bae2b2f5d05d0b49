/*
 * Turns a skill key plus the mouse position into a touch drag on the phone. The drag starts with a
 * press at the key's configured point and then follows the mouse inside a circle around that
 * point. parseSmartCasting fills the key table from a config string. pressSmartCasting sends a
 * down event and a smoothed first move. moveSmartCasting tracks the mouse while isPress is set.
 * releaseSmartCasting, the fast flag or resetStatus lifts the touch and clears the smart-casting
 * slot. Mouse points are measured against a circle centred on the screen, scaled by the key's
 * radius ratio, then bent onto an ellipse around the key point. Every event passes through the
 * shared send-points table under one smart-casting key number.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Hotkey;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Control
{
    public class GameControlSmartCasting
    {
        public GameControlMode ControlMode
        {
            get
            {
                return controlMode;
            }
        }

        // 游戏控制模式
        private GameControlMode controlMode;

        /// <summary>
        /// Key is config field 0 plus GameHotkeyConstant.SEPARATOR; value is the comma string built
        /// in parseSmartCasting. Lookups in pressSmartCasting and releaseSmartCasting use the raw
        /// keyCode, so callers must pass it in that same form.
        /// </summary>
        private ConcurrentDictionary<String, String> keyCodeAndPointList;  // 指定按键坐标集
        private static String MOBA_NETEASE_PAJ = "com.netease.moba";      // 网易全民超神
        private static String MOBA_NETEASE_FRXY = "com.netease.frxy";     // 网易逆战
        private static String MOBA_TENCENT_WZRY = "com.tencent.tmgp.sgame"; // 腾讯王者荣耀
        private static String MOBA_TENCENT_XR = "com.superevilmegacorp.game"; //腾讯魂之挽歌
        /// <summary>
        /// Despite the comments, these hold the last coordinate sent to the phone. Every up event
        /// (release, fast cast, resetStatus) lifts at this point, so it must be updated before each
        /// move is sent.
        /// </summary>
        private int latestX;                  //圆形施法范围图左上角开始坐标X
        private int latestY;                  //圆形施法范围图左上角开始坐标Y  
        /// <summary>
        /// Ratio of the key's casting radius to mobileResolutionRadius; for example 100 / 360 ≈
        /// 0.278. While it is 0 (before any press), calCircleConversion skips the mapping and logs
        /// an error.
        /// </summary>
        private float radiusPix;
        /// <summary>
        /// Set from the screen ratio in resetStatus, but inOvalRad overwrites it on every call with
        /// a value depending on whether the point is above or below the key.
        /// </summary>
        private float lengthRatio;//椭圆横纵比

        private bool isPress = false; // 施法初始点击按下是否完成
        private bool isFastCasting = false; // 是否快速施法，快速施法的情况下，不需要额外触发一次鼠标按下、松开操作
        private int ResolutionW = 0;  // 实际屏幕分辨率宽度
        private int ResolutionH = 0;  // 实际屏幕分辨率高度

        private Point mouseFirstMovePoint = Point.Empty; // 施法时第一次鼠标在手机端移动路径的坐标
        private Point keyCodeCenterPoint = Point.Empty; // 施法范围圆心坐标（一定是直接或者间接ESC的坐标）
        private int castingRadius = GameHotkeyConstant.SMART_CASTING_RANGE_VAL_DEFAULT; // 施法操作范围半径（相对于手机端）
        // C#分辨率480P为基础640 *480，这样施法范围可以固定下来
        // mobileResolutionRadius这个半径是基于储存在云端的施法范围值转化出来的，当所有玩家施法范围固定时，可以认为mobileResolutionRadius是定值。
        // 如果该数值设计允许变动，当完美还原后与需求对比，会发现施法范围会有所差异。所以决定维持定值，除非云端施法范围值允许修改。
        private int mobileResolutionRadius = GameHotkeyConstant.SMART_CASTING_RANGE_VAL_MAX;
        // 施法时第一次鼠标在手机端移动路径的圆心坐标
        private Point mobileResolutionCenterPoint = Point.Empty;
        /// <summary>
        /// Marker appended to the control mode's operInput string while a cast is active.
        /// pressSmartCasting requires it absent and releaseSmartCasting requires it present, so one
        /// cast cannot start on top of another.
        /// </summary>
        private String smartCastKey = "smartCastKey";
        //"长按"或者"短按"施法
        private bool isLongPress = false;
        /// <summary>
        /// Point.Empty means no mouse position is known yet; pressSmartCasting refuses to start a
        /// cast in that case.
        /// </summary>
        private Point m_movePoint = System.Drawing.Point.Empty;
        /// <summary>
        /// 构造函数
        /// </summary>
        public GameControlSmartCasting(GameControlMode controlMode)
        {
            this.controlMode = controlMode;

        }

        /// <summary>
        /// Recomputes screen-derived geometry and lifts any touch still down. For example, at
        /// 1280x720 with no package name, the centre becomes (640, 420), the radius 360 and
        /// lengthRatio 0.5625.
        /// </summary>
        public void resetStatus()
        {
            ResolutionW = ControlMode.getScreenResolutionW();
            ResolutionH = ControlMode.getScreenResolutionH();

            //横竖屏模式下的中心坐标点需要提前设定好,但竖屏可以不设定，因为竖屏的中点为当前鼠标坐标
            int x = ResolutionW / 2;
            int y = ResolutionH / 2;
            // The vertical shift of the centre depends on the package name. An unrecognised name
            // gets no shift; an empty or null name gets +60.
            if (ControlMode.getPackName() != null && ControlMode.getPackName() != String.Empty)
            {//需要知道包名，因为方向键可调整

                if (ControlMode.getPackName().Equals(MOBA_NETEASE_PAJ))
                {  //网易全名超神    
                    y += 100;
                }
                else if (ControlMode.getPackName().Equals(MOBA_NETEASE_FRXY))
                {   //网易逆战
                    y += 120;
                }
                else if (ControlMode.getPackName().Equals(MOBA_TENCENT_WZRY))
                {   //腾讯王者荣耀
                    y += 50;
                }
                else if (ControlMode.getPackName().Equals(MOBA_TENCENT_XR))
                {   //腾讯魂之挽歌
                    y -= 60;
                }
            }
            else
            {//360互动引擎没有包名，就直接往下加60像素了
                y += 60;
            }
            mobileResolutionCenterPoint = new Point(x, y);

            lengthRatio = (float)((ResolutionH / 2d) / (ResolutionW / 2d));

            // The limit circle uses half the shorter side, so it always fits the screen.
            if (ResolutionW > ResolutionH)
            {
                mobileResolutionRadius = ResolutionH / 2;
            }
            else
            {
                mobileResolutionRadius = ResolutionW / 2;
            }

            // The up event is sent before the smart-casting entries are removed; clearing first
            // would drop the lift and leave the touch stuck down on the phone.
            if (isPress)
            {
                sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseUpNotMove, latestX, latestY, 0));
                Constants.RemoveKeyFromConcurrentDictionary(ControlMode.getSendPoints(), ControlMode.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING));
                ControlMode.removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING);
                isPress = false;
            }
        }
        /// <summary>
        /// 鼠标移动的坐标，记录鼠标移动位置坐标，跟施法点击对应，也可以临时记录最近的一次鼠标移动坐标点
        /// </summary>
        public Point MouseMovePoint
        {
            set { m_movePoint = value; }
            get { return m_movePoint; }
        }
        /// <summary>
        /// 施法触发
        /// 对于长按施法的情况下在按下施法键且存在鼠标移动坐标状态下触发，如果是短按施法，则按下施法键即触发施法动作。
        /// </summary>
        /// <param name="keyCode"></param>
        public bool pressSmartCasting(String keyCode)
        {
            // Only acts when IsLongPress is true, no cast is already active and the user handler
            // reports VIP; otherwise it returns false without sending anything.
            if (IsLongPress && !ControlMode.getOperInput().Contains(smartCastKey)
                 && ControlMode.getMainFrame().getWebUserHandler().isVip())
            {
                if (Point.Empty == MouseMovePoint || !ControlMode.getKeyEnabled())
                {
                    return false;
                }
                // operInput is a plain string checked with Contains, so a key already recorded in
                // it (for example, a key-repeat press) does not restart the cast.
                if (getKeyCodeAndPointList().ContainsKey(keyCode) && !ControlMode.getOperInput().Contains(keyCode))
                {

                    // The keyCode is appended to operInput before the value is parsed, so it stays
                    // recorded even if the value string has too few fields.
                    ControlMode.setOperInput(ControlMode.getOperInput() + keyCode);
                    String[] arrs = getKeyCodeAndPointList()[keyCode].ToString().Split(new char[] { ',' });
                    if (arrs != null && arrs.ToString() != String.Empty && arrs.Length > 3)
                    {
                        // 当执行瞄准准星指令的时候，mobileResolutionRadius如果触发的施法范围在没有弹起释放施法时无法触发瞄准操作，所以针对快速施法和瞄准功能要判断关系。
                        if (ControlMode.IsOpenAim() && ControlMode.IsOperAim())
                        {
                            ControlMode.mouseEventForAim();
                        }

                        // isPress is set before any event is sent, so resetStatus can lift the
                        // touch if it is called during the sequence.
                        isPress = true;
                        ControlMode.setOperInput(ControlMode.getOperInput() + smartCastKey);

                        // Field order follows the value string built in parseSmartCasting: x, y,
                        // radius, fast flag, release-move-key flag.
                        // The key map's point, in phone pixels as the taps are.
                        int x = ControlMode.switchMobilePointX(int.Parse(arrs[0]));
                        int y = ControlMode.switchMobilePointY(int.Parse(arrs[1]));
                        int r = int.Parse(arrs[2]);
                        bool fast = bool.Parse(arrs[3]);
                        bool releaseMoveKey = bool.Parse(arrs[4]);
                        if (releaseMoveKey)
                        {
                            ControlMode.getRightMouseWalk().releasePoint();
                        }
                        keyCodeCenterPoint = new Point(x, y);

                        // The stored radius is halved; a stored 200 gives castingRadius 100.
                        // checkMaxOrMinRadius then raises it to the minimum if needed.
                        castingRadius = r / 2;
                        isFastCasting = fast;
                        radiusPix = (float)(checkMaxOrMinRadius(CastingRadius) * 1d / (mobileResolutionRadius * 1d));

                        latestX = keyCodeCenterPoint.X;
                        latestY = keyCodeCenterPoint.Y;

                        // 发送第一次移动，按下施法圆心位置            
                        sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseDownNotMove, latestX, latestY, 0));

                        // 开始第一次移动，需要将手机的移动路径平滑一下
                        mouseFirstMovePoint = MouseMovePoint;
                        // The current mouse point is mapped through the same circle and ellipse as
                        // later moves, so the first move and the moves that follow agree.
                        Point firstMoveOnCircle = calCircleConversion(mouseFirstMovePoint);
                        // 将第一次移动分解到三下操作中去
                        int xOffset = (firstMoveOnCircle.X - keyCodeCenterPoint.X) / 3;
                        int yOffset = (firstMoveOnCircle.Y - keyCodeCenterPoint.Y) / 3;
                        for (int j = 1; j < 4; j++)
                        {
                            // 发送第一次移动三下操作
                            int x2 = xOffset * j + keyCodeCenterPoint.X;
                            int y2 = yOffset * j + keyCodeCenterPoint.Y;
                            // Odd steps are nudged by -2 and even steps by +2, so consecutive
                            // moves never sit exactly on the straight line. j is never 0 here.
                            if (j % 2 == 0 && j != 0)
                            {
                                x2 += 2;
                                y2 += 2;
                            }
                            else
                            {
                                x2 -= 2;
                                y2 -= 2;
                            }
                            // 发送移动平滑操作
                            sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseMove, x2, y2, 20));
                        }

                        latestX = firstMoveOnCircle.X;
                        latestY = firstMoveOnCircle.Y;
                        // 发送第一次移动正式操作                 
                        sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseMove, latestX, latestY, 0));

                        // A fast cast lifts at once. Clearing isPress stops moveSmartCasting from
                        // sending further moves, but operInput keeps smartCastKey until
                        // releaseSmartCasting removes it.
                        if (IsFastCasting)
                        {
                            isPress = false;
                            sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseUpNotMove, latestX, latestY, 0));
                            Constants.RemoveKeyFromConcurrentDictionary(ControlMode.getSendPoints(), ControlMode.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING));
                            ControlMode.removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING);
                        }
                        return true;
                    }
                }

            }
            return false;
        }
        /// <summary>
        /// 移动时触发
        /// </summary>
        /// <param name="point"></param>
        public void moveSmartCasting(Point point)
        {
            // Moves are ignored unless a press is in progress; each accepted move updates
            // latestX/latestY so the eventual up lands at the last position.
            if (isPress)
            {
                Point pointTmp = calCircleConversion(point);

                latestX = pointTmp.X;
                latestY = pointTmp.Y;

                sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseMove, latestX, latestY, 0));
            }
        }
        /// <summary>
        /// 按键弹起施法结束
        /// 对于短按施法的情况下在按下施法键且存在鼠标移动坐标状态下触发，如果是长按施法，则另外判定。
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool releaseSmartCasting(String keyCode)
        {
            // Only acts when IsLongPress is false and a cast is marked active, the mirror of the
            // gate in pressSmartCasting.
            if (!IsLongPress && ControlMode.getOperInput().Contains(smartCastKey)
                && ControlMode.getMainFrame().getWebUserHandler().isVip())
            {
                if (getKeyCodeAndPointList().ContainsKey(keyCode) && ControlMode.getOperInput().Contains(keyCode))
                {
                    isPress = false;
                    // Replace removes every occurrence of the marker and the key from operInput,
                    // which re-enables pressSmartCasting for that key.
                    ControlMode.setOperInput(ControlMode.getOperInput().Replace(smartCastKey, ""));
                    ControlMode.setOperInput(ControlMode.getOperInput().Replace(keyCode, ""));

                    sendMouseEventToMobile(new XYPoint((int)MouseMovementConstant.ButtonMask.MouseUpNotMove, latestX, latestY, 0));

                    Constants.RemoveKeyFromConcurrentDictionary(ControlMode.getSendPoints(), ControlMode.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING));
                    ControlMode.removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING);

                    mouseFirstMovePoint = Point.Empty;

                    // When aim is open but not in use, aim is re-entered after a 200 ms pause. The
                    // pause blocks the calling thread.
                    if (ControlMode.IsOpenAim() && !ControlMode.IsOperAim())
                    {
                        try
                        {
                            System.Threading.Thread.Sleep(200);
                        }
                        catch (Exception)
                        {
                        }
                        ControlMode.mouseEventForAim();
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Clamps the mouse to the screen circle, keeps its angle from the screen centre, scales
        /// its distance by radiusPix around the key point, then bends it onto the ellipse. Example:
        /// centre (640,420), radius 360, radiusPix 0.278, mouse (1040,420) is clamped to
        /// (1000,420), giving distance 360 → 100 at angle 0 → key point + (100,0).
        /// </summary>
        public Point calCircleConversion(Point mouseMovePoint)
        {
            Point resultPoint = Point.Empty;
            Point pointTmp = calMouseMoveIsOutOfCircle(mouseMovePoint);
            // Point.Empty is the "inside the circle" signal from calMouseMoveIsOutOfCircle, so the
            // raw mouse point is used unchanged in that case.
            if (Point.Empty != pointTmp)
            {
                resultPoint = pointTmp;
            }
            else
            {
                resultPoint = mouseMovePoint;
            }
            // Point is a struct, so only the radiusPix check can fail here; that happens before
            // the first press sets it.
            if (mobileResolutionCenterPoint != null && radiusPix != 0F && keyCodeCenterPoint != null)
            {

                //鼠标原来的坐标到中心点的距离
                float distTo0 = calTwoPointsDistance(mobileResolutionCenterPoint.X, mobileResolutionCenterPoint.Y, resultPoint.X, resultPoint.Y);
                //获取鼠标原来的坐标到中心点的射线弧度
                double radTo0 = calTwoPointsRad(mobileResolutionCenterPoint.X, mobileResolutionCenterPoint.Y, resultPoint.X, resultPoint.Y);

                //按照比例获取最终动画要显示到point上的圆形显示区域上的距离(distTarget)
                float distTarget = distTo0 * radiusPix;

                //以det_x,det_y为原点，求出鼠标原来的坐标对应到圆形显示区域表盘上的坐标
                resultPoint = calPointOnCircle(keyCodeCenterPoint.X, keyCodeCenterPoint.Y, distTarget, radTo0);

                //对椭圆区域内的点通过椭圆函数计算其坐标
                resultPoint = inOvalRad(resultPoint, keyCodeCenterPoint, radTo0);
            }
            else
            {
                Log.SystemErr("calCircleConversion err." + "{" + "mobileResolutionCenterPoint = " + mobileResolutionCenterPoint
                    + "radiusPix = " + radiusPix + " keyCodeCenterPoint = " + keyCodeCenterPoint);
            }
            return resultPoint;
        }
        /// <summary>
        /// 计算鼠标移动坐标是否超出转盘半径
        /// </summary>
        /// <param name="mouseMovePoint"></param>
        /// <returns></returns>
        public Point calMouseMoveIsOutOfCircle(Point mouseMovePoint)
        {
            Point resultPoint = Point.Empty;
            if (mobileResolutionCenterPoint != null)
            {
                double dist = Math.Sqrt(Math.Pow(mobileResolutionCenterPoint.X - mouseMovePoint.X, 2) + Math.Pow(mobileResolutionCenterPoint.Y - mouseMovePoint.Y, 2));
                if (dist > mobileResolutionRadius)
                {
                    double radTo0 = calTwoPointsRad(mobileResolutionCenterPoint.X, mobileResolutionCenterPoint.Y, mouseMovePoint.X, mouseMovePoint.Y);
                    resultPoint = calPointOnCircle(mobileResolutionCenterPoint.X, mobileResolutionCenterPoint.Y, mobileResolutionRadius, radTo0);
                }
            }
            return resultPoint;
        }
        /// <summary>
        /// 计算目标点到圆心点之间的距离
        /// </summary>
        /// <param name="px1"></param>
        /// <param name="py1"></param>
        /// <param name="px2"></param>
        /// <param name="py2"></param>
        /// <returns></returns>
        public float calTwoPointsDistance(float px1, float py1, float px2, float py2)
        {
            float lenA = px2 - px1;
            float lenB = py1 - py2;
            float lenC = (float)Math.Sqrt(Math.Pow(lenA, 2) + Math.Pow(lenB, 2));
            return lenC;
        }
        /// <summary>
        /// 计算目标点到圆心点之间的夹角
        /// </summary>
        /// <param name="px1"></param>
        /// <param name="py1"></param>
        /// <param name="px2"></param>
        /// <param name="py2"></param>
        /// <returns></returns>
        public double calTwoPointsRad(float px1, float py1, float px2, float py2)
        {
            //得到两点X的距离
            float lenA = px2 - px1;
            //得到两点Y的距离
            float lenB = py1 - py2;
            //求出斜边长度
            float lenC = (float)Math.Sqrt(Math.Pow(lenA, 2) + Math.Pow(lenB, 2));
            if (lenC == 0)
            {
                return 0;
            }
            //求出cos值
            float tempLenX = lenA / lenC;
            //弧度制2π 360度,1度= PI/180
            float rad = (float)Math.Acos(tempLenX);
            //额外处理大于y轴右侧的弧
            if (py2 < py1)
            {
                rad = -rad;
            }
            return rad;
        }
        /// <summary>
        /// 计算椭圆上的坐标
        /// </summary>
        /// <param name="point"></param>
        /// <param name="keyPressPoint"></param>
        /// <param name="rad"></param>
        /// <returns></returns>
        private System.Drawing.Point inOvalRad(System.Drawing.Point point, Point keyPressPoint, double rad)
        {

            float lenA = point.X - keyPressPoint.X;
            float lenB = point.Y - keyPressPoint.Y;
            //求出斜边长度
            float lenC = (float)Math.Sqrt(Math.Pow(lenA, 2) + Math.Pow(lenB, 2));
            // A point on the key centre is returned as-is, avoiding a zero-length ellipse.
            if (lenC == 0)
            {
                return point;
            }
            float Y = lenC;
            float X = lenC / 2;
            if (point.Y < keyPressPoint.Y)
            {
                lengthRatio = (float)((ResolutionH + 400) / 2d / (ResolutionW / 2d));
            }
            else
            {
                lengthRatio = (float)((ResolutionH - 20) / 2d / (ResolutionW / 2d));
            }

            if (0 != lengthRatio)
            {
                X = lenC * lengthRatio;
            }

            //求椭圆上点的位置
            float deltaX_ = (float)((Y * X) / Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2) * Math.Pow(Math.Tan(rad), 2)));
            float deltaY_ = (float)Math.Sqrt(Math.Pow(Y, 2) - Math.Pow(deltaX_, 2));

            // Math.Sqrt only yields magnitudes, so signs are restored from the point's side of the
            // key.
            if (point.Y < keyPressPoint.Y)
            {
                deltaY_ = -deltaY_;
            }
            if (point.X < keyPressPoint.X)
            {
                deltaX_ = -deltaX_;
            }

            float finalX = keyPressPoint.X + deltaX_;
            float finalY = keyPressPoint.Y + deltaY_;

            return new Point((int)finalX, (int)finalY);
        }
        /// <summary>
        /// 操作还原
        /// </summary>
        /// <param name="point"></param>
        /// <param name="keyPressPoint"></param>
        /// <param name="rad"></param>
        /// <returns></returns>
        private Point specOnOvalRad(Point point, Point keyPressPoint, double rad)
        {

            float lenA = point.X - keyPressPoint.X;
            float lenB = point.Y - keyPressPoint.Y;
            //求出斜边长度
            float lenC = (float)Math.Sqrt(Math.Pow(lenA, 2) + Math.Pow(lenB, 2));
            float Y = lenC;
            float X = (float)(lenC / 2d);
            if (0 != lengthRatio)
            {
                X = lenC * lengthRatio;
            }

            //求椭圆上点的位置
            float deltaX_ = (float)((Y * X) / Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2) * Math.Pow(Math.Tan(rad), 2)));
            float deltaY_ = (float)Math.Sqrt(Math.Pow(Y, 2) - Math.Pow(deltaX_, 2));

            float finalX = lenA;
            float finalY = point.X;
            float finalZ = point.Y;
            if (finalX != 0)
            {
                float newXYRatio = (float)((X * Math.Sqrt(Math.Pow(Y, 2) / Math.Pow(finalX, 2) - 1)) / Y);

                float deltaX__ = (float)((Y * X * newXYRatio) / Math.Sqrt(Math.Pow(X, 2) + Math.Pow(Y, 2) * Math.Pow(newXYRatio, 2)));

                float chang1 = Math.Abs(deltaX__ - deltaY_);
                float tanRad = (float)Math.Abs(chang1 * Math.Atan(rad));
                float _DeltaX = Math.Abs(deltaX_ - tanRad);
                float __DeltaY = (float)Math.Sqrt(Math.Pow(Y, 2) - Math.Pow(_DeltaX, 2));
                if (point.X < keyPressPoint.X)
                {
                    _DeltaX = -_DeltaX;
                }
                if (point.Y < keyPressPoint.Y)
                {
                    __DeltaY = -__DeltaY;
                }
                finalY = keyPressPoint.X + _DeltaX;
                finalZ = keyPressPoint.Y + __DeltaY;
            }

            return new Point((int)finalY, (int)finalZ);
        }

        /// <summary>
        /// 输入圆心坐标 半径 和角度求圆上的坐标
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="R"></param>
        /// <param name="rad"></param>
        /// <returns></returns>
        public Point calPointOnCircle(float centerX, float centerY, float R, double rad)
        {
            float resultX = (float)(R * Math.Cos(rad)) + centerX;
            float resultY = (float)(R * Math.Sin(rad)) + centerY;
            return new Point((int)resultX, (int)resultY);
        }
        /// <summary>
        /// 触发鼠标移动和鼠标的按下与弹起
        /// </summary>
        /// <param name="point"></param>
        private void sendMouseEventToMobile(XYPoint point)
        {
            ConcurrentBag<XYPoint> tmp = new ConcurrentBag<XYPoint>();
            tmp.Add(point);
            if (ControlMode.getSendPoints().ContainsKey(ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING)))
            {
                ControlMode.getSendPoints()[ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING)] = tmp;
            }
            else
            {
                Constants.addDataToTable(ControlMode.getSendPoints(), ControlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_CASTING), tmp);
            }

            ControlMode.doSendCoordinates();

            System.Threading.Thread.Sleep(point.Delay);
        }
        /// <summary>
        /// 施法操作解析
        /// </summary>
        /// <param name="casting"></param>
        public void parseSmartCasting(object casting)
        {
            resetStatus();
            getKeyCodeAndPointList().Clear();
            if (casting != null && casting.ToString().Trim() != String.Empty)
            {
                //X,Y,R  
                String[] tmp = casting.ToString().Split(new char[] { ';' });
                foreach (String str in tmp)
                {
                    String[] tmp2 = str.Split(new char[] { ',' });
                    if (tmp2.Length >= 9)
                    {
                        try
                        {
                            String fastStatus = "false";
                            String key = tmp2[0] + GameHotkeyConstant.SEPARATOR;
                            if (tmp2[11] != null && tmp2[11] != String.Empty && tmp2[11] != "")
                            {
                                fastStatus = tmp2[11];
                            }
                            // Field 10 becomes the radius and field 9 the fast flag; field 11 is
                            // the release-move-key flag, defaulting to "false" when empty.
                            String value = tmp2[2] + "," + tmp2[3] + "," + tmp2[10] + "," + tmp2[9] + "," + fastStatus;
                            Constants.addDataToTable(getKeyCodeAndPointList(), key, value);
                        }
                        catch (Exception e)
                        {
                            Log.SystemErr("parseSmartCasting - parse occur exception.  " + e.Message);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 检测半径是否低于最小值
        /// </summary>
        /// <param name="radius"></param>
        /// <returns></returns>
        private int checkMaxOrMinRadius(int radius)
        {
            int radiusTmp = radius;
            if (radius < GameHotkeyConstant.SMART_CASTING_RANGE_VAL_MIN)
            {
                radiusTmp = GameHotkeyConstant.SMART_CASTING_RANGE_VAL_MIN;
            }
            return radiusTmp;
        }
        /// <summary>
        /// 返回当前指定按键坐标数组
        /// </summary>
        /// <returns></returns>
        public ConcurrentDictionary<String, String> getKeyCodeAndPointList()
        {
            if (keyCodeAndPointList == null)
            {
                // 默认初始值
                keyCodeAndPointList = new ConcurrentDictionary<String, String>();
            }
            return keyCodeAndPointList;
        }
        /// <summary>
        /// 返回当前按键状态，true表示按下，false表示弹起
        /// </summary>
        public bool IsPress
        {
            get { return isPress; }
            set { isPress = value; }
        }
        public bool IsFastCasting
        {
            get { return isFastCasting; }
            set { isFastCasting = value; }
        }
        public Point KeyCodeCenterPoint
        {
            get { return keyCodeCenterPoint; }
            set { keyCodeCenterPoint = value; }
        }
        public int CastingRadius
        {
            get { return castingRadius; }
            set { castingRadius = value; }
        }
        public bool IsLongPress
        {
            get { return isLongPress; }
            set { isLongPress = value; }
        }
    }
}
