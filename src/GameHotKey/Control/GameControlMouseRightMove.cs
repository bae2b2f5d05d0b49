/*
 * Turns a held mouse right button into a touch drag on a phone: the mouse position around a screen
 * centre is clamped to a circle, scaled, bent onto an oval around a bound key point, and sent as
 * BEGIN, MOVE and END touch events. parseMouseClickMoveObj calls resetStatus to set the screen
 * centre and radius, and refills the point table that pressMouseClickMove reads. A press sends
 * BEGIN and first moves, and dragMouseMove streams moves. A release sends END after a one-shot
 * timer, or at once for the bound stop keys. isRelease and the latest point are shared by all
 * paths, including the timer thread.
 */
using System;
using System.Collections.Concurrent;
using System.Drawing;
using System.Timers;
using EvlaZo.Common;
using EvlaZo.GameHotKey.Model;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    ///  处理自定义右键长按相关
    /// </summary>
    public class GameControlMouseRightMove
    {
        //执行王者荣耀或峡谷英雄相应方法
        private static string MOBA_NETEASE_PAJ = "com.netease.moba";
        private static string MOBA_NETEASE_FRXY = "com.netease.frxy";
        private static string MOBA_TENCENT_WZRY = "com.tencent.tmgp.sgame";
        private static string MOBA_TENCENT_XR = "com.superevilmegacorp.game";

        /// <summary>
        /// Supplies screen size, package name, key state, operInput, the send-point table and the
        /// sender; every event in this class goes out through it.
        /// </summary>
        private GameControlMode controlMode;
        //鼠标自定义右键绑定的按键集合
        private ConcurrentDictionary<string, string> keyCodeAndPointList;
        /// <summary>
        /// Key codes from parsed entries; only the stop-walk methods check this bag, while the
        /// point table is keyed by a separate fixed name.
        /// </summary>
        private ConcurrentBag<string> bindKeyCodeList;
        /// <summary>
        /// Last point sent; both END paths send at this point, so the touch ends where the last
        /// MOVE left it.
        /// </summary>
        private int latestX;
        private int latestY;
        /// <summary>
        /// Copy of MouseMovePoint taken on a press; the timer handler resets it to Empty.
        /// </summary>
        private Point mouseMovePoint;
        /// <summary>
        /// Bound key position in phone pixels, set on the first press of a drag; the key circle and
        /// the oval are centred here.
        /// </summary>
        private Point keyCodeCenterPoint;
        //手机屏幕分辨率圆心
        private Point mobileResolutionCenterPoint;
        /// <summary>
        /// Scale from screen-circle distance to key-circle distance, moveRadius /
        /// mobileResolutionRadius; e.g. 150 / 540 ≈ 0.278, so 270 px off centre becomes about 75.
        /// It stays zero until the first press.
        /// </summary>
        private float radiusPix;
        /// <summary>
        /// Set to H/W by resetStatus, but inOvalRad overwrites it on every call before using it.
        /// </summary>
        private float lengthRatio;
        /// <summary>
        /// One-shot timer for the delayed END; replaced on each release, closed by a new press or
        /// by releasePoint.
        /// </summary>
        private Timer moveReleaseTimer;
        //位移按键是否处于释放状态 true是释放状态且release点位未发送过
        private bool isRelease = true;
        /// <summary>
        /// Set by resetStatus and read by inOvalRad; zero until resetStatus runs.
        /// </summary>
        private int ResolutionW = 0;
        private int ResolutionH = 0;
        //手机按键CENTER_X的手机分辨率占比
        private int moveRadius = 150;
        //手机分辨率布局的半径（取1080*2122分辨率的一半）
        private int mobileResolutionRadius = GameHotkeyConstant.SMART_CASTING_RANGE_VAL_MAX;
        private bool isLongPress = false;
        /// <summary>
        /// Milliseconds before the delayed END; every calTwoPointsRad call overwrites it.
        /// </summary>
        private long releaseTime = 0;
        //参数为自定义右键位置轨迹事件执行距离 2ms一次
        private float speedMove = 4.2f;
        /// <summary>
        /// Mouse position supplied by the caller; while it is Empty, pressMouseClickMove refuses to
        /// start.
        /// </summary>
        private Point m_movePoint = Point.Empty;

        public GameControlMouseRightMove(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }

        /// <summary>
        /// Rebuilds the screen-side circle from the current screen size: centre at the screen
        /// middle shifted by package, radius half the shorter side. For 1080×2122 the radius is 540
        /// and the centre X is 540.
        /// </summary>
        public void resetStatus()
        {
            ResolutionW = this.getControlMode().getScreenResolutionW();
            ResolutionH = this.getControlMode().getScreenResolutionH();
            //安卓分辨率12寸1080*2122，手机上最大的右键轨迹为150，为方便换算统一当宽度为1080时半径为150
            int keyCodeCenterX = ResolutionW / 2;
            //手机分辨率Y轴往下偏移， 12寸手机都往下60，王者只有本身是左右等距	
            int keyCodeCenterY = ResolutionH / 2;
            // With H 2122 the centre Y starts at 1061: the first package adds 100, the next two
            // add 60, the last subtracts 60, any other name adds nothing, and a missing or empty
            // name adds 60.
            if (this.getControlMode().getPackName() != null && this.getControlMode().getPackName() != string.Empty)
            {
                if (this.getControlMode().getPackName().Equals(MOBA_NETEASE_PAJ))
                {
                    //手机分辨率Y轴往下偏移，屏幕实际物理分辨率距离的偏移量
                    keyCodeCenterY = keyCodeCenterY + 100;
                }
                else if (this.getControlMode().getPackName().Equals(MOBA_NETEASE_FRXY))
                {
                    keyCodeCenterY = keyCodeCenterY + 60;
                }
                else if (this.getControlMode().getPackName().Equals(MOBA_TENCENT_WZRY))
                {
                    keyCodeCenterY = keyCodeCenterY + 60;
                }
                else if (this.getControlMode().getPackName().Equals(MOBA_TENCENT_XR))
                {
                    keyCodeCenterY = keyCodeCenterY - 60;
                }
            }
            else
            {
                keyCodeCenterY = keyCodeCenterY + 60;
            }

            mobileResolutionCenterPoint = new Point(keyCodeCenterX, keyCodeCenterY);

            lengthRatio = Convert.ToSingle((ResolutionH / 2.0) / (ResolutionW / 2.0));
            if (ResolutionW > ResolutionH)
            {
                // 横竖屏切换
                mobileResolutionRadius = ResolutionH / 2;
            }
            else
            {
                mobileResolutionRadius = ResolutionW / 2;
            }
            // Ends a drag still active, so it does not continue under the new centre; does nothing
            // between drags.
            this.releasePoint();
        }

        public Point MouseMovePoint
        {
            get
            {
                return this.m_movePoint;
            }
            set
            {
                this.m_movePoint = value;
            }
        }

        /// <summary>
        ///  处理自定义右键长按
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool pressMouseClickMove(string keyCode)
        {
            // Works only when LongPress is set, the user is VIP, a mouse point is known, keys are
            // enabled, the key has a stored point, and operInput does not yet hold the key.
            // Appending the code to operInput makes a repeat press fail until release removes it.
            if (!LongPress)
            {
                return false;
            }
            if (!this.getControlMode().getMainFrame().getWebUserHandler().isVip())
            {
                return false;
            }
            if (Point.Empty.Equals(this.MouseMovePoint) || !this.getControlMode().getKeyEnabled())
            {
                return false;
            }
            if (!this.getKeyCodeAndPointList().ContainsKey(keyCode))
            {
                return false;
            }
            if (this.getControlMode().getOperInput().Contains(keyCode))
            {
                return false;
            }
            this.getControlMode().setOperInput(this.getControlMode().getOperInput() + keyCode);
            // 自定义右键绑定多个按键，只发送首个起始坐标点
            this.stopMouseMoveReleaseTimer();
            // Only the first press of a drag sends BEGIN; while a drag is active, another bound
            // press only moves.
            if (isRelease)
            {
                isRelease = false;
                //按下时初始化中间摇杆

                // 获取绑定速度
                string[] pp = this.getKeyCodeAndPointList()[keyCode].ToString().Split(',');
                if (pp != null && !pp.ToString().Equals(string.Empty))
                {
                    // 按下按键才设置
                    // The key map's point, in phone pixels as the taps are.
                    int centerX = this.getControlMode().switchMobilePointX(Int32.Parse(pp[0]));
                    int centerY = this.getControlMode().switchMobilePointY(Int32.Parse(pp[1]));
                    int speed = Int32.Parse(pp[2]);
                    this.keyCodeCenterPoint = new Point(centerX, centerY);
                    // The third stored number becomes the key circle's radius in phone pixels.
                    this.setMoveRadius(speed);

                    radiusPix = Convert.ToSingle((this.getMoveRadius() * 1.0) / (mobileResolutionRadius * 1.0));

                    //按下按键时首先初始化发送的起始点坐标,发第一个坐标点为绑定的起始点与后续向量轨迹点之间插入点，画圆及标点向量
                    this.latestX = this.keyCodeCenterPoint.X;
                    this.latestY = this.keyCodeCenterPoint.Y;
                    // BEGIN goes down at the key centre, before any move toward the mouse
                    // direction.
                    this.sendMouseEventToMobile(new XYPoint((int)EventType.BEGIN, this.latestX, this.latestY, 0));

                    //后续跟着轨迹设置光标位置，以老版api手动测试下面拖动为17ms一次
                    this.mouseMovePoint = this.MouseMovePoint;
                    Point p = this.calCircleConversion(this.mouseMovePoint);
                    //添加到始点的坐标和鼠标点的坐标之间插入点，不需要插入多个点，插入两个点差不多就行
                    int xPoint = (p.X - this.keyCodeCenterPoint.X) / 3;
                    int yPoint = (p.Y - this.keyCodeCenterPoint.Y) / 3;
                    for (int i = 1; i < 3; i++)
                    {
                        int insertX = xPoint * i + this.keyCodeCenterPoint.X;
                        int insertY = yPoint * i + this.keyCodeCenterPoint.Y;
                        if (i % 2 == 0 && i != 0)
                        {
                            insertX += 2;
                            insertY += 2;
                        }
                        else
                        {
                            insertX = insertX - 2;
                            insertY = insertY - 2;
                        }
                        this.sendMouseEventToMobile(new XYPoint((int)EventType.MOVE, insertX, insertY, 0));
                    }
                    // Final MOVE to the mapped point, which is also where a later END is sent.
                    this.latestX = p.X;
                    this.latestY = p.Y;
                    this.sendMouseEventToMobile(new XYPoint((int)EventType.MOVE, this.latestX, latestY, 0));
                    return true;
                }
            }
            else
            {
                // Drag already active: the new mouse point is mapped and sent as one MOVE.
                this.mouseMovePoint = this.MouseMovePoint;
                Point p = this.calCircleConversion(this.mouseMovePoint);
                this.latestX = p.X;
                this.latestY = p.Y;
                this.sendMouseEventToMobile(new XYPoint((int)EventType.MOVE, this.latestX, latestY, 0));
                return true;
            }
            return false;
        }

        /// <summary>
        ///  自定义右键拖动或按住位置变化时调用此方法
        /// </summary>
        /// <param name="point"></param>
        public void dragMouseMove(Point point)
        {
            // Ignored between drags. Each call also resets releaseTime through calTwoPointsRad, so
            // the delayed END waits according to the last point.
            if (!this.isRelease)
            {
                Point p = this.calCircleConversion(point);
                this.latestX = p.X;
                this.latestY = p.Y;
                sendMouseEventToMobile(new XYPoint((int)EventType.MOVE, this.latestX, this.latestY, 0));
            }
        }

        /// <summary>
        /// The END event is sent after releaseTime ms. calTwoPointsRad sets releaseTime as
        /// speedMove times the last distance, so a longer drag waits longer before it is released;
        /// a zero distance waits 1 ms, as a timer takes no zero interval.
        /// </summary>
        private void sendMouseMoveReleaseTimer()
        {
            // Schedules nothing when no drag is active; any earlier timer is closed and replaced.
            if (!isRelease)
            {
                stopMouseMoveReleaseTimer();
                moveReleaseTimer = new Timer();
                moveReleaseTimer.Enabled = true;
                // One release per drag.
                moveReleaseTimer.AutoReset = false;
                moveReleaseTimer.Interval = Math.Max(1, releaseTime);
                moveReleaseTimer.Elapsed += doSendMouseMoveRelease;
                moveReleaseTimer.Start();
            }
        }

        /// <summary>
        /// Raised by System.Timers.Timer on a thread-pool thread. It sends END at the last point,
        /// drops this control's entry from the send table and its key-number mapping, and marks the
        /// drag released, so the next press sends BEGIN again.
        /// </summary>
        private void doSendMouseMoveRelease(object source, ElapsedEventArgs e)
        {
            this.sendMouseEventToMobile(new XYPoint((int)EventType.END, this.latestX, this.latestY, 0));
            Constants.RemoveKeyFromConcurrentDictionary(this.getControlMode().getSendPoints(), this.getControlMode().getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE));
            this.getControlMode().removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE);
            this.mouseMovePoint = Point.Empty;
            isRelease = true;
        }

        /// <summary>
        /// Close disposes the timer; clearing the field lets the next schedule build a fresh one.
        /// </summary>
        private void stopMouseMoveReleaseTimer()
        {
            if (moveReleaseTimer != null)
            {
                moveReleaseTimer.Close();
                moveReleaseTimer = null;
            }
        }

        /// <summary>
        ///  获取释放的速度，松开鼠标则轨迹等于0速度最快
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool releaseMouseClickMove(string keyCode)
        {
            // Runs only after LongPress has been cleared. The key must have a stored point and be
            // held in operInput.
            if (LongPress)
            {
                return false;
            }
            if (!this.getControlMode().getMainFrame().getWebUserHandler().isVip())
            {
                return false;
            }
            if (!this.getKeyCodeAndPointList().ContainsKey(keyCode))
            {
                return false;
            }
            //取环形范围区域按键编码是否在keyinput里
            if (!this.getControlMode().getOperInput().Contains(keyCode))
            {
                return false;
            }
            //判断当前按键是否绑定了虚拟按键x,轨迹点全部发送优先级高于释放点
            this.getControlMode().setOperInput(this.getControlMode().getOperInput().Replace(keyCode, ""));
            this.sendMouseMoveReleaseTimer();
            return true;
        }

        /// <summary>
        /// 处理自定义右键长按(站立走位)
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool pressMouseClickMoveStopWalk(string keyCode)
        {
            // A code from bindKeyCodeList, pressed while LongPress is set, ends the current drag
            // at once. The code enters operInput, so a repeat press fails until its release.
            if (!LongPress)
            {
                return false;
            }
            if (this.getControlMode().getOperInput().Contains(keyCode))
            {
                return false;
            }
            if (!this.getControlMode().getMainFrame().getWebUserHandler().isVip())
            {
                return false;
            }
            if (!Constants.ContainKeyInTag(this.getBindKeyCodeList(), keyCode))
            {
                return false;
            }
            this.getControlMode().setOperInput(this.getControlMode().getOperInput() + keyCode);
            this.releasePoint();
            return true;
        }

        /// <summary>
        ///  获取释放的速度，松开鼠标则轨迹等于0速度最快(站立走位)
        /// </summary>
        /// <param name="keyCode"></param>
        /// <returns></returns>
        public bool releaseMouseClickMoveStopWalk(string keyCode)
        {
            // Removes the stop key from operInput and calls releasePoint again, which does nothing
            // if the press already ended the drag.
            if (LongPress)
            {
                return false;
            }
            if (!this.getControlMode().getOperInput().Contains(keyCode))
            {
                return false;
            }
            if (!this.getControlMode().getMainFrame().getWebUserHandler().isVip())
            {
                return false;
            }
            if (!Constants.ContainKeyInTag(this.getBindKeyCodeList(), keyCode))
            {
                return false;
            }
            this.getControlMode().setOperInput(this.getControlMode().getOperInput().Replace(keyCode, ""));
            this.releasePoint();

            return true;
        }

        /// <summary>
        ///  自定义右键释放位置点发送
        /// </summary>
        public void releasePoint()
        {
            // Immediate END path, used here by resetStatus and the stop-key methods. Unlike the
            // timer handler, it leaves mouseMovePoint unchanged.
            if (isRelease)
            {
                return;
            }
            // A release still pending from the timer is not sent a second time.
            this.stopMouseMoveReleaseTimer();
            this.sendMouseEventToMobile(new XYPoint((int)EventType.END, this.latestX, this.latestY, 0));
            Constants.RemoveKeyFromConcurrentDictionary(this.getControlMode().getSendPoints(), this.getControlMode().getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE));
            this.getControlMode().removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE);
            isRelease = true;
        }

        //根据电脑长宽计算手机屏幕左边和右键的位置，将圆的直径转换为手机屏幕的最大边
        public Point calCircleConversion(Point mouseMovePoint)
        {
            // Clamps the point to the screen circle, takes its distance and angle from the screen
            // centre, and scales the distance by radiusPix. It places the result at that angle
            // around keyCodeCenterPoint and bends it with inOvalRad. E.g. centre (540,1121), mouse
            // (540,1391): distance 270, angle π/2, scaled about 75, so the result is about 75 px
            // below the key centre.
            Point outPoint = Point.Empty;
            Point outOfCirclePoint = calMouseMoveIsOutOfCircle(mouseMovePoint);
            if (Point.Empty != outOfCirclePoint)
            {
                // 按钮超出圆形边界点
                outPoint = outOfCirclePoint;
            }
            else
            {
                // 按钮在圆形边界内点
                outPoint = mouseMovePoint;
            }
            // Point is a struct, so these two comparisons are always true. Only a zero radiusPix,
            // as before the first press, leads to the log branch.
            var hasMobileResolutionCenterPoint = null != this.mobileResolutionCenterPoint;
            var hasKeyCodeCenterPoint = null != this.keyCodeCenterPoint;
            var hasRadiusPix = radiusPix != 0.0F;
            if (hasMobileResolutionCenterPoint && hasRadiusPix && hasKeyCodeCenterPoint)
            {
                float dis = this.calTwoPointsDistance(this.mobileResolutionCenterPoint.X, this.mobileResolutionCenterPoint.Y, outPoint.X, outPoint.Y);
                //两点直线连线相对圆心的角度
                double rad = this.calTwoPointsRad(this.mobileResolutionCenterPoint.X, this.mobileResolutionCenterPoint.Y, outPoint.X, outPoint.Y);
                //等比放大换算手机分辨率与电脑分辨率的长度耗时执行操作事件
                float dis2 = (float)(dis * radiusPix);
                //根据半径及弧度和长宽等比计算出椭圆上点
                outPoint = calPointOnCircle(this.keyCodeCenterPoint.X, this.keyCodeCenterPoint.Y, dis2, rad);
                outPoint = inOvalRad(outPoint, this.keyCodeCenterPoint, rad);
            }
            else
            {
                Log.SystemErr("calCircleConversion err." + "{mobileResolutionCenterPoint = " + this.mobileResolutionCenterPoint + "}." + "{radiusPix = " + radiusPix + "}." + "{keyCodeCenterPoint = " + this.keyCodeCenterPoint + "}.");
            }
            return outPoint;
        }

        /// <summary>
        /// 判断鼠标移动点是否距离中心点超出设定范围,假如超出设定范围，将超出的X，Y点进行参数范围内的调整
        /// </summary>
        /// <param name="mouseMovePoint"></param>
        public Point calMouseMoveIsOutOfCircle(Point mouseMovePoint)
        {
            // Returns Point.Empty inside mobileResolutionRadius of the screen centre, otherwise
            // the circle point in the same direction. E.g. centre (540,1121), radius 540, mouse
            // (1140,1121): 600 > 540 at angle 0 gives (1080,1121). Its calTwoPointsRad call also
            // sets releaseTime, which calCircleConversion overwrites.
            Point outPoint = Point.Empty;
            if (!(null == this.mobileResolutionCenterPoint))
            {
                if (Math.Sqrt(Math.Pow((this.mobileResolutionCenterPoint.X - mouseMovePoint.X), 2) + Math.Pow((this.mobileResolutionCenterPoint.Y - mouseMovePoint.Y), 2)) > this.mobileResolutionRadius)
                {
                    double rad = this.calTwoPointsRad(this.mobileResolutionCenterPoint.X, this.mobileResolutionCenterPoint.Y, mouseMovePoint.X, mouseMovePoint.Y);
                    outPoint = calPointOnCircle(this.mobileResolutionCenterPoint.X, this.mobileResolutionCenterPoint.Y, mobileResolutionRadius, rad);
                }
            }
            return outPoint;
        }

        /// <summary>
        ///  计算2个点直线距离
        /// </summary>
        /// <param name="px1"></param>
        /// <param name="py1"></param>
        /// <param name="px2"></param>
        /// <param name="py2"></param>
        /// <returns></returns>
        public float calTwoPointsDistance(float px1, float py1, float px2, float py2)
        {
            // Plain Euclidean distance; the flipped Y sign has no effect once squared, so (0,0) to
            // (3,4) gives 5.
            float x = px2 - px1;
            // 屏幕左上角的纵坐标是0，而数学上的公式是以左下角的纵坐标为0，于是做以下处理
            float y = py1 - py2;
            float z = (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
            return z;
        }

        /// <summary>
        ///  计算2个点之间直线与原点的角度，可用此角度操作在原来圆上的操作
        /// </summary>
        /// <param name="px1"></param>
        /// <param name="py1"></param>
        /// <param name="px2"></param>
        /// <param name="py2"></param>
        /// <returns></returns>
        public double calTwoPointsRad(float px1, float py1, float px2, float py2)
        {
            // Gives the angle in screen coordinates with Y down, from −π to π. acos of the X share
            // gives 0 to π, negated when the second point is higher, so calPointOnCircle lands in
            // the same direction. E.g. (540,1121) to (540,1021): x 0, z 100, acos 0 = π/2, higher
            // so −π/2. releaseTime becomes 4.2 × 100 = 420 ms. A zero distance gives angle 0 and
            // releaseTime 0.
            float x = px2 - px1;//三角形底边的底
            // 屏幕左上角的纵坐标是0，而数学上的公式是以左下角的纵坐标为0			
            float y = py1 - py2;
            float z = (float)Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));
            //移动的时间范围,手机壳的半径
            this.releaseTime = (long)(speedMove * z);
            if (z == 0)
            {
                return 0;
            }
            float cosAngle = x / z;
            //弧度
            float rad = (float)Math.Acos(cosAngle);
            //当后者的点比参考点低时，根据左方公式，需再将弧度转换为对应的负数
            if (py2 < py1)
            {
                rad = -rad;
            }
            return rad;
        }

        /// <summary>
        /// Keeps the distance from the key centre but turns the direction toward horizontal. X is
        /// where the ray at rad meets an ellipse with horizontal half-axis dist and vertical
        /// half-axis dist × lengthRatio; Y is what keeps the length at dist. Straight sideways and
        /// straight vertical points are unchanged.
        /// </summary>
        private Point inOvalRad(Point point, Point keyPressPoint, double rad)
        {
            // 按钮到移动圆圆心的距离水平部分和竖直部分
            float oppositeX = point.X - keyPressPoint.X;
            float oppositeY = point.Y - keyPressPoint.Y;

            // 按钮到移动圆圆心的距离
            float dist = (float)Math.Sqrt(Math.Pow(oppositeX, 2) + Math.Pow(oppositeY, 2));
            if (dist == 0)
            {
                return point;
            }
            float distY = dist;
            float distX = dist / 2;
            // Points above the key use (H+400)/W, others (H−20)/W; for 1080×2122 that is about
            // 2.335 and 1.946.
            if (point.Y < keyPressPoint.Y)
            {
                //新定位替换
                this.lengthRatio = Convert.ToSingle(((ResolutionH + 400) / 2.0) / (ResolutionW / 2.0));
            }
            else
            {
                // 公式定义细调点X，Y
                this.lengthRatio = Convert.ToSingle(((ResolutionH - 20) / 2.0) / (ResolutionW / 2.0));
            }

            if (!(0 == this.lengthRatio))
            {
                distX = dist * lengthRatio;
            }

            // 获取水平轴偏移量
            float inOvalX = (float)(distX * distY / Math.Sqrt(Math.Pow(distX, 2) + Math.Pow(distY, 2) * Math.Pow(Math.Tan(rad), 2)));
            // 按钮到移动圆圆心的距离水平部分和竖直部分
            float inOvalY = (float)Math.Sqrt(Math.Pow(distY, 2) - Math.Pow(inOvalX, 2));

            // The magnitudes carry no sign; it comes back from which side of the key centre the
            // point lies.
            if (point.Y < keyPressPoint.Y)
            {
                inOvalY = -inOvalY;
            }
            if (point.X < keyPressPoint.X)
            {
                inOvalX = -inOvalX;
            }

            // The int casts truncate toward zero, so an X offset of 88.9 adds 88.
            float outx = keyPressPoint.X + inOvalX;
            float outy = keyPressPoint.Y + inOvalY;
            return new Point((int)outx, (int)outy);
        }

        /// <summary>
        /// 根据圆心点和圆的半径与角度计算出圆上的点
        /// </summary>
        /// <param name="centerX"></param>
        /// <param name="centerY"></param>
        /// <param name="R"></param>
        /// <param name="rad"></param>
        /// <returns></returns>
        public Point calPointOnCircle(float centerX, float centerY, float R, double rad)
        {
            //圆心x坐标加半径乘以角度的余弦值得到左边点x坐标
            float x = (float)(R * Math.Cos(rad)) + centerX;
            //由于移动端的能触摸的物理分辨率与桌面分辨率不符合，采用屏幕较长的一边，只判断X，y点光标是否溢出，自行按业务逻辑进行限制
            float y = (float)(R * Math.Sin(rad)) + centerY;
            return new Point((int)x, (int)y);
        }

        private void sendMouseEventToMobile(XYPoint point)
        {
            // Each event replaces this control's single-point entry in the shared send table
            // instead of queueing, so every point goes out by its own doSendCoordinates call. The
            // thread then sleeps for the point's Delay, which blocks the caller, including the
            // timer thread.
            ConcurrentBag<XYPoint> pointList = new ConcurrentBag<XYPoint>();
            pointList.Add(point);
            if (getControlMode().getSendPoints().ContainsKey(getControlMode().getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE)))
            {
                getControlMode().getSendPoints()[getControlMode().getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE)] = pointList;
            }
            else
            {
                Constants.addDataToTable(getControlMode().getSendPoints(), getControlMode().getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_MOUSE_CLICK_MOVE), pointList);
            }
            //客户端发送坐标到手机端
            getControlMode().doSendCoordinates();
            //线程睡眠毫秒数，不延迟光标移动速度太快
            System.Threading.Thread.Sleep(point.Delay);
        }

        // =================================右键长按移动start==================================
        /// <summary>
        ///  键位字符中包含的right
        /// </summary>
        public void parseMouseClickMoveObj(object obj)
        {
            // 清空初始化全局对象
            resetStatus();
            // Both collections are emptied, so only entries from this call remain.
            this.getKeyCodeAndPointList().Clear();
            Constants.ClearBag(this.getBindKeyCodeList());

            //手机自定义鼠标右键移动调节增加调节MoveRadius字段
            if (obj != null && !obj.ToString().Trim().Equals(string.Empty))
            {
                //自定义右键按键编码
                string[] paramList = obj.ToString().Split(';');
                // Entries are split by ';' and fields by ','. Only entries with at least eight
                // fields are used: field 0 as an integer key code, fields 2 and 3 as the key
                // point, field 7 converted as the key circle radius. A bad entry is logged and
                // skipped; the rest go on.
                foreach (string param in paramList)
                {
                    string[] p1 = param.Split(',');//C,true,0.3,0.3
                    if (p1.Length > 7)
                    {
                        try
                        {
                            //keyObjParam:3||TypeRight||C,true,0.3,0.3,1077,1919,150,100;W,true,0.3,0.3,1077,1763,150,100;S,true,0.3,0.3,1077,2075,150,100;A,true,0.3,0.3,927,1919,150,100;D,true,0.3,0.3,1227,1919,150,100					

                            //绑定按键
                            string keyCode = int.Parse(p1[0]) + GameHotkeyConstant.SEPARATOR;
                            //按键中心X轴
                            string keyX = p1[2];
                            //按键中心Y轴
                            string keyY = p1[3];
                            //SpeedMove手机分辨率下最大半径对于手机壳的大小（ 1980 / 150 = 12.25,新的手机壳30 / 1020 = 7.55，遥控手柄（4615 / 8 =576.31）比较合适）
                            //移动的长度SpeedMove手机分辨率下最大半径对于手机壳的大小
                            int speedMove = this.getControlMode().switchCircleToMobileCircle(int.Parse(p1[7]));
                            // Every entry is stored under this same name, so the table holds one
                            // point. Which entry stays depends on how addDataToTable treats a
                            // repeated key.
                            string keyName = GameHotkeyConstant.CUSTOM_MOUSE_CODE_RIGHT + GameHotkeyConstant.SEPARATOR;

                            this.getBindKeyCodeList().Add(keyCode);
                            Constants.addDataToTable(this.getKeyCodeAndPointList(), keyName, keyX + "," + keyY + "," + speedMove);
                        }
                        catch (Exception e)
                        {
                            Log.SystemErr("parseMouseClickMoveObj - parse occur exception.  " + e.Message);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Created on first use, so callers get a non-null table even before any parse.
        /// </summary>
        public ConcurrentDictionary<string, string> getKeyCodeAndPointList()
        {
            if (keyCodeAndPointList == null)
            {
                keyCodeAndPointList = new ConcurrentDictionary<string, string>();
            }
            return keyCodeAndPointList;
        }

        public ConcurrentBag<string> getBindKeyCodeList()
        {
            if (bindKeyCodeList == null)
            {
                bindKeyCodeList = new ConcurrentBag<string>();
            }
            return bindKeyCodeList;
        }

        public GameControlMode getControlMode()
        {
            return controlMode;
        }

        public Point getKeyCodeCenterPoint()
        {
            return keyCodeCenterPoint;
        }

        public void setKeyCodeCenterPoint(Point keyCodeCenterPoint)
        {
            this.keyCodeCenterPoint = keyCodeCenterPoint;
        }

        public int getMoveRadius()
        {
            return moveRadius;
        }

        public void setMoveRadius(int moveRadius)
        {
            this.moveRadius = moveRadius;
        }

        /// <summary>
        /// Press methods act only while this is true and release methods only while it is false, so
        /// it must be set before a press call and cleared before a release call.
        /// </summary>
        public bool LongPress
        {
            get
            {
                return this.isLongPress;
            }
            set
            {
                this.isLongPress = value;
            }
        }
        // =================================右键长按移动end====================================
    }
}
