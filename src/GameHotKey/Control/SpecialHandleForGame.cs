/*
 * Turns PC-side input into touch events for particular mobile games and sends all of them through
 * the GameControlMode passed to the constructor. Mouse-wheel notches become a vertical drag.
 * wheelDown and wheelUp share lastX and lastY: the first notch begins a touch, later notches
 * extend it, and a 300 ms timer lifts the touch once the notches stop. The observe-mode and
 * fire-mode methods move the aim touch between a configured point and initAimPoint, turning
 * mouse-point sending off while the aim touch is released and pressed again. Package-name
 * constants decide which games get observe mode and an extra delay before aiming, and several
 * paths block the caller with Thread.Sleep.
 */
using System.Collections.Concurrent;
using System;
using System.Threading;
using System.Drawing;
using EvlaZo.GameHotKey.Model;
using System.Timers;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Control
{
    /// <summary>
    /// Specialized processing game
    /// </summary>
    public class SpecialHandleForGame
    {

        /// <summary>
        /// Screen sizes, coordinate conversion, key handles and every send to the device come from
        /// this object; the class opens no connection of its own.
        /// </summary>
        private GameControlMode controlMode;

        /// <summary>
        /// The package names below are compared with getCurrentAppObject().getPackName() in
        /// resetAimToAltPoint and callOutInMouse, and each of those methods checks its own subset.
        /// </summary>
        public const string pubgm = "com.tencent.tmgp.pubgm";

        public const string callofduty = "com.activision.callofduty.shooter";

        public const string pubgmhd = "com.tencent.tmgp.pubgmhd";

        public const string pubgmhdInternet = "com.tencent.ig";

        public const string pubgmhdInternetce = "com.tencent.igce";

        public const string pubgmhdce = "com.tencent.tmgp.pubgmhdce";

        public const string pubgmhdkr = "com.pubg.krmobile";

        public const string corssFire = "com.tencent.tmgp.cf";

        public const string sofunny = "com.sofunny.Sausage";

        public const string CreatDes = "com.titan.cd.gb";

        public const string hopelessland = "com.herogame.gplay.hopelessland";

        public const string projectg = "com.tencent.tmgp.projectg";

        /// <summary>
        /// X of wheel
        /// </summary>
        private int lastX;

        /// <summary>
        /// Y of wheel
        /// </summary>
        private int lastY;

        /// <summary>
        /// Aim point that leaving observe mode or fire mode returns to; it starts at (0,0) until
        /// setInitAimPoint is called.
        /// </summary>
        private Point initAimPoint = new Point();
        /// <summary>
        /// true, is PUBGM observe model; or false
        /// </summary>
        private bool isOpenObserveModel = false;

        /// <summary>
        /// Lifts the wheel drag when no notch arrives within sendUpTime; it is replaced on every
        /// notch and closed when the drag passes the screen limit.
        /// </summary>
        private System.Timers.Timer sendUptimer;

        /// <summary>
        /// One-shot timer that resends a MOVE at the current drag position.
        /// </summary>
        private System.Timers.Timer sendFirstMove;

        /// <summary>
        /// Screen resolution X -2
        /// </summary>
        private int staticX = 1;

        /// <summary>
        /// Screen resolution Y -2
        /// </summary>
        private int staticY = 1;

        /// <summary>
        /// Mouse wheel coefficient
        /// </summary>
        private double wheelPix = SettingValue.getInstance().getMouseWheelPix();

        /// <summary>
        /// Press mouse wheel and release over time
        /// </summary>
        private int sendUpTime = 300;

        /// <summary>
        /// The distance between two mouse wheels
        /// </summary>
        private double moseSize = 0.1;

        /// <summary>
        /// Evaluates to the string "18&amp;". It is the key into getOperInput, getGlobalKeyPoints
        /// and releaseKeyCode, and the only keyCode that resetAimToAltPoint acts on.
        /// </summary>
        private static string GAME_ALT = 18 + "&";

        public SpecialHandleForGame(GameControlMode controlMode)
        {
            // The resolution is not read here, so staticX and staticY stay 1 until
            // getDeviceResolution runs.
            this.controlMode = controlMode;
        }

        /// <summary>
        /// get Device screen resolution
        /// </summary>
        public void getDeviceResolution()
        {
            // Two pixels in from the bottom-right corner, e.g. 1920x1080 gives (1918, 1078). The
            // value is read again on each call, so a changed resolution reaches the next
            // stuck-point press or release.
            staticX = controlMode.getScreenResolutionW() - 2;
            staticY = controlMode.getScreenResolutionH() - 2;
        }

        /// <summary>
        /// pressStaticPoint  stuck point
        /// </summary>
        public void pressStaticPoint()
        {
            // Sleeps 60 ms after the resolution is refreshed, blocking the calling thread before
            // the touch begins.
            getDeviceResolution();
            delayTime(60);
            // The key handle ties this touch to the stuck-point virtual code; releaseStaticPoint
            // asks for a handle with the same code to end it.
            int keyHand = controlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_STUCK_POINT);
            XYPoint mousePoint = new XYPoint((int)EventType.BEGIN, staticX, staticY, GameBoundConversion.DELAY_TIME);
            ConcurrentBag<XYPoint> list = new ConcurrentBag<XYPoint>();
            list.Add(mousePoint);
            // The point goes into the send-points table under the handle first, because
            // sendToMobile receives only the handle and the codes, not the point.
            Constants.addDataToTable(controlMode.getSendPoints(), keyHand, list);
            controlMode.sendToMobile(controlMode.getActionCodeForNoAction(), keyHand, GameHotkeyConstant.VIRTUAL_CODE_STUCK_POINT);
            // The event type of mousePoint changes to MOVE only after the send has been issued.
            mousePoint.EventType = (int)EventType.MOVE;
        }

        /// <summary>
        /// releaseStaticPoint
        /// </summary>
        public void releaseStaticPoint()
        {
            // Any exception while building or sending the END touch is logged and swallowed, so
            // the caller sees no error.
            try
            {
                getDeviceResolution();
                int keyHand = controlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_STUCK_POINT);
                // Same corner as pressStaticPoint but with END, recomputed from the current
                // resolution.
                XYPoint mousePoint = new XYPoint((int)EventType.END, staticX, staticY, GameBoundConversion.DELAY_TIME);
                ConcurrentBag<XYPoint> list = new ConcurrentBag<XYPoint>();
                list.Add(mousePoint);
                Constants.addDataToTable(controlMode.getSendPoints(), keyHand, list);
                controlMode.sendToMobile(controlMode.getActionCodeForNoAction(), keyHand, GameHotkeyConstant.VIRTUAL_CODE_STUCK_POINT);
            }
            catch (Exception e)
            {
                Log.UserErr("releaseStaticPoint exception. " + e.ToString());
            }
        }

        /// <summary>
        /// get last X,Y
        /// </summary>
        /// <param name="XYPoint"></param>
        public void getWheelXYPoint(string XYPoint)
        {
            // Expects "first,second". The first field goes to lastY and the second to lastX, so
            // "500,1250" gives lastY=500 and lastX=1250; a null argument leaves both unchanged.
            if (XYPoint != null)
            {
                String[] StartPoint = XYPoint.Split(',');
                if (StartPoint != null)
                {
                    // A string with no comma throws when the second field is read. By then lastY
                    // may already hold the new value, and the error is logged rather than thrown.
                    try
                    {
                        lastY = StringHelper.ParseInt(StartPoint[0].Trim(), 0);
                        lastX = StringHelper.ParseInt(StartPoint[1].Trim(), 0);
                    }
                    catch (Exception e)
                    {
                        Log.UserErr("getWheelXYPoint error.    " + e.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// The mouse wheel
        /// </summary>
        /// <param name="wheelDownXYPoint"></param>
        public void wheelDown(string wheelDownXYPoint)
        {
            // lastX == 0 means no wheel drag is active, so this branch begins a new touch.
            if (lastX == 0)
            {//first
                // With no start point configured, the start depends on screen width; any width not
                // listed falls back to (1700, 540).
                if (wheelDownXYPoint == null)
                {
                    if (controlMode.getScreenResolutionW() == 1920)
                    {
                        lastY = 500;
                        lastX = 1250;
                    }
                    else if (controlMode.getScreenResolutionW() == 1280)
                    {
                        lastY = 340;
                        lastX = 832;
                    }
                    else if ((controlMode.getScreenResolutionW() == 2160) || (controlMode.getScreenResolutionW() == 2220)
                            || (controlMode.getScreenResolutionW() == 2248) || (controlMode.getScreenResolutionW() == 2244)
                            || (controlMode.getScreenResolutionW() == 2240) || (controlMode.getScreenResolutionW() == 2280))
                    {
                        lastY = 500;
                        lastX = 1550;
                    }
                    else if (controlMode.getScreenResolutionW() == 2960)
                    {
                        lastY = 720;
                        lastX = 2180;
                    }
                    else
                    {
                        lastY = 540;
                        lastX = 1700;
                    }
                }
                else
                {
                    getWheelXYPoint(wheelDownXYPoint);
                }
                // Step per notch, e.g. wheelPix 0.5 gives 0.5*1080/6 = 90 pixels; it is recomputed
                // whenever a new drag starts.
                moseSize = this.wheelPix * 1080 / 6;
                // The touch begins here, then five 10-pixel MOVE steps push it down 50. At 1920
                // wide it goes from y 500 to 550, then lastY jumps by moseSize to 640 without a
                // MOVE being sent.
                controlMode.sendMouseEventToMobile((int)EventType.BEGIN, lastX, lastY, 0);//A2 DOWN
                for (int i = 0; i <= 4; i++)
                {
                    lastY += 10;
                    controlMode.sendMouseEventToMobile((int)EventType.MOVE, lastX, lastY, 0);//A0 MOVE
                }
                lastY += (int)moseSize;
            }
            else
            {
                // Later notches add moseSize first; on a 1080-high screen the drag ends once lastY
                // passes 980.
                lastY += (int)moseSize;
                if (lastY > (controlMode.getScreenResolutionH() - 100))
                {//move out of range
                    // END is sent at the limit line H-100, not at lastY. Clearing lastX makes the
                    // next notch start a new touch.
                    controlMode.sendMouseEventToMobile((int)EventType.END, lastX, controlMode.getScreenResolutionH() - 100, 0);//A0 UP

                    lastX = 0;
                    lastY = 0;
                    if (sendUptimer != null)
                    {
                        sendUptimer.Close();
                        sendUptimer = null;
                    }
                }
                else
                {
                    // Otherwise five more 10-pixel MOVEs follow, e.g. 640 + 90 = 730, then MOVEs
                    // up to 780.
                    if (lastX > 0)
                    {
                        for (int i = 0; i <= 4; i++)
                        {
                            lastY += 10;
                            controlMode.sendMouseEventToMobile((int)EventType.MOVE, lastX, lastY, 0);//wheelDown A0 MOVE
                        }
                    }
                }
            }

            // Every notch restarts the release timer, so the touch stays held while notches keep
            // arriving less than sendUpTime apart.
            resetUpTimer();
        }

        /// <summary>
        /// The mouse wheel
        /// </summary>
        /// <param name="wheelUpXYPoint"></param>
        public void wheelUp(string wheelUpXYPoint)
        {
            // Mirror of wheelDown: the default start points sit lower on screen, and the drag
            // moves upward by the same step sizes.
            if (lastX == 0)
            {//first
                if (wheelUpXYPoint == null)
                {
                    if (controlMode.getScreenResolutionW() == 1920)
                    {
                        lastY = 600;
                        lastX = 1250;
                    }
                    else if (controlMode.getScreenResolutionW() == 1280)
                    {
                        lastY = 450;
                        lastX = 832;
                    }
                    else if ((controlMode.getScreenResolutionW() == 2160) || (controlMode.getScreenResolutionW() == 2220)
                            || (controlMode.getScreenResolutionW() == 2248) || (controlMode.getScreenResolutionW() == 2244)
                            || (controlMode.getScreenResolutionW() == 2240) || (controlMode.getScreenResolutionW() == 2280))
                    {
                        lastY = 630;
                        lastX = 1500;
                    }
                    else if (controlMode.getScreenResolutionW() == 2960)
                    {
                        lastY = 830;
                        lastX = 2180;
                    }
                    else
                    {
                        lastY = 620;
                        lastX = 1700;
                    }
                }
                else
                {
                    getWheelXYPoint(wheelUpXYPoint);
                }
                // Same step formula as wheelDown, e.g. wheelPix 0.5 gives 90. At 1920 wide the
                // touch starts at y 600, five MOVEs bring it to 550, and lastY then drops to 460.
                moseSize = this.wheelPix * 1080 / 6;
                controlMode.sendMouseEventToMobile((int)EventType.BEGIN, lastX, lastY, 0);//A2 DOWN
                for (int i = 0; i <= 4; i++)
                {
                    lastY -= 10;
                    controlMode.sendMouseEventToMobile((int)EventType.MOVE, lastX, lastY, 0);//wheelUp A0  MOVE
                }
                lastY -= (int)moseSize;
            }
            else
            {
                lastY -= (int)moseSize;
                // The upper limit is a fixed 100 pixels and does not depend on the resolution; END
                // is sent at y 100 and the drag state is cleared.
                if (lastY < 100)
                {//move out of range
                    controlMode.sendMouseEventToMobile((int)EventType.END, lastX, 100, 0);//A0 UP

                    lastX = 0;
                    lastY = 0;
                    if (sendUptimer != null)
                    {
                        sendUptimer.Close();
                        sendUptimer = null;
                    }
                }
                else
                {
                    // Five 10-pixel MOVEs upward, e.g. 460 - 90 = 370, then MOVEs down to 320.
                    if (lastX > 0)
                    {
                        for (int i = 0; i <= 4; i++)
                        {
                            lastY -= 10;
                            controlMode.sendMouseEventToMobile((int)EventType.MOVE, lastX, lastY, 0);//wheelUp A0 MOVE
                        }
                    }
                }
            }

            resetUpTimer();
        }

        private void initSendFirstMoveTimer()
        {
            sendFirstMove = new System.Timers.Timer();
            sendFirstMove.Enabled = true;
            sendFirstMove.Interval = 0;
            sendFirstMove.Elapsed += doSendFirstMoveRun;
            sendFirstMove.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread. It sends a MOVE only while a drag is active, then closes
        /// the timer so it does not fire again.
        /// </summary>
        private void doSendFirstMoveRun(object source, ElapsedEventArgs e)
        {
            if (lastX > 0)
                controlMode.sendMouseEventToMobile((int)EventType.MOVE, lastX, lastY, 0);//A0 MOVE
            sendFirstMove.Close();
        }

        /// <summary>
        /// Closes and drops the first-move timer; does nothing when there is none.
        /// </summary>
        private void cancelSendFirstMoveTimer()
        {
            if (sendFirstMove != null)
            {
                sendFirstMove.Close();
                sendFirstMove = null;
            }
        }

        /// <summary>
        /// The old timer is closed before a new one is created, so only one release is pending; the
        /// interval is sendUpTime, 300 ms.
        /// </summary>
        private void resetUpTimer()
        {
            if (sendUptimer != null)
            {
                sendUptimer.Close();
                sendUptimer = null;
            }
            sendUptimer = new System.Timers.Timer();
            sendUptimer.Enabled = true;
            sendUptimer.Interval = sendUpTime;
            sendUptimer.Elapsed += doResetUpTimerRun;
            sendUptimer.Start();
        }

        /// <summary>
        /// Runs on a thread-pool thread once sendUpTime passes with no new notch. It lifts the
        /// touch at the last drag position, clears lastX so the next notch begins a new drag, and
        /// closes the timer so it fires once.
        /// </summary>
        private void doResetUpTimerRun(object source, ElapsedEventArgs e)
        {
            controlMode.sendMouseEventToMobile((int)EventType.END, lastX, lastY, 0);//A0 UP
            lastX = 0;
            lastY = 0;
            sendUptimer.Close();
        }

        /// <summary>
        /// Operation of special points can be sent directly to the mobile phone (This is temporarily)
        /// 
        /// 特殊点操作,直接发送到手机端(这个暂时先这样了)
        /// </summary>
        /// <param name="specialXYPoint"></param>
        public void doHandlerForSmartKey(String[] specialXYPoint)
        {
            // The outer try logs any failure, including a null array; a failure here also skips
            // the trailing delay and the aim-mode check.
            try
            {
                // Each entry is "x,y" or "x,y,delay" in PC coordinates; e.g. "300,400,50" taps the
                // converted point with delay 50. Null entries and entries with no comma are
                // skipped.
                foreach(String str in specialXYPoint){
                    if (str != null)
                    {
                        String[] pointSplit = str.Split(',');
                        if (pointSplit != null && pointSplit.Length>1)
                        {
                            int x = 0;
                            int y = 0;
                            int delay = GameBoundConversion.DELAY_TIME;
                            try
                            {
                                // Coordinates are converted to device space before use; an
                                // exception here skips only this entry.
                                x = controlMode.switchMobilePointX(StringHelper.ParseInt(pointSplit[0].Trim(), 0));
                                y = controlMode.switchMobilePointY(StringHelper.ParseInt(pointSplit[1].Trim(), 0));
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                            // When there is no third field, reading it throws and delay stays at
                            // DELAY_TIME.
                            try
                            {
                                delay = StringHelper.ParseInt(pointSplit[2].Trim(), 0);
                            }
                            catch (Exception)
                            {
                            }
                            //Press
                            int keyHand = controlMode.getNewKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_POINT);
                            // BEGIN and END are sent back to back under the same handle, with no
                            // wait between them on this side.
                            XYPoint point = new XYPoint((int)EventType.BEGIN, x, y, delay);
                            ConcurrentBag<XYPoint> list = new ConcurrentBag<XYPoint>();
                            list.Add(point);
                            Constants.addDataToTable(controlMode.getSendPoints(), keyHand, list);
                            controlMode.sendToMobile(controlMode.getActionCodeForNoAction(), keyHand, GameHotkeyConstant.VIRTUAL_CODE_SMART_POINT);
                            //release
                            XYPoint point2 = new XYPoint((int)EventType.END, x, y, delay);
                            ConcurrentBag<XYPoint> list2 = new ConcurrentBag<XYPoint>();
                            list2.Add(point2);

                            Constants.addDataToTable(controlMode.getSendPoints(), keyHand, list2);
                            controlMode.sendToMobile(controlMode.getActionCodeForNoAction(), keyHand, GameHotkeyConstant.VIRTUAL_CODE_SMART_POINT);

                            // The handle and its code mapping are dropped after each tap, so no
                            // mapping for this code is left when the next entry asks for a handle.
                            Constants.RemoveKeyFromConcurrentDictionary(controlMode.getSendPoints(), keyHand);
                            controlMode.removeKeyNumMapsByCode(GameHotkeyConstant.VIRTUAL_CODE_SMART_POINT);
                        }
                    }
                }
                // After all taps, waits 200 ms, then checks the aim mode again unless observe mode
                // is on.
                delayTime(200);
                if (!IsOpenObserveModel())
                {
                    //Check the AimMode
                    controlMode.resetAimMode(true);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("doHandlerForSmartKey - exception.   " + e.ToString());
            }
        }

        /// <summary>
        /// 瞄准到备用地点
        /// </summary>
        public void checkAimToAltPoint()
        {
            // Enters observe mode only while the GAME_ALT key string is in the current operation
            // input.
            if (controlMode.getOperInput().Contains(GAME_ALT))
            {
                resetAimToAltPoint(GAME_ALT, true);
            }
        }

        //Check to observe the mode
        public bool resetAimToAltPoint(string keyCode, bool isOpenObserveModel)
        {
            // Returns false with no change when aim is not active or the requested state already
            // holds, so a repeated call does nothing.
            if (!controlMode.IsOperAim() || this.isOpenObserveModel == isOpenObserveModel)
            {
                return false;
            }
            // Only the listed packages get observe mode; any other package returns false.
            if (!(controlMode.getCurrentAppObject().getPackName().Equals(pubgm) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhd) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdInternet) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdInternetce) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdce) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdkr) || controlMode.getCurrentAppObject().getPackName().Equals(hopelessland) || controlMode.getCurrentAppObject().getPackName().Equals(CreatDes) || controlMode.getCurrentAppObject().getPackName().Equals(sofunny) || controlMode.getCurrentAppObject().getPackName().Equals(corssFire) || controlMode.getCurrentAppObject().getPackName().Equals(projectg)))
            {
                return false;
            }
            // Any keyCode other than GAME_ALT returns false. Only this branch updates the flag,
            // and it does so before any events are sent.
            if (GAME_ALT.Equals(keyCode))
            {
                this.isOpenObserveModel = isOpenObserveModel;
                if (isOpenObserveModel)
                {//open observe model
                    // Opening stops the static mouse reset and releases GAME_ALT before the aim
                    // mode is switched.
                    controlMode.stopMouseStaticReset();
                    controlMode.releaseKeyCode(GAME_ALT);
                    // Aim mode 2 goes to two named packages and to any other allowed package;
                    // three packages get 99. The numbers are passed on unchanged.
                    if (controlMode.getCurrentAppObject().getPackName().Equals(pubgm) || controlMode.getCurrentAppObject().getPackName().Equals(CreatDes))
                    {
                        controlMode.setMouseAimMode(2);
                    }
                    else if (controlMode.getCurrentAppObject().getPackName().Equals(corssFire) || controlMode.getCurrentAppObject().getPackName().Equals(hopelessland) || controlMode.getCurrentAppObject().getPackName().Equals(sofunny))
                    {
                        controlMode.setMouseAimMode(99);
                    }
                    else
                    {
                        controlMode.setMouseAimMode(2);
                    }
                    controlMode.setBoundaryPointerBack(false);
                    // Works on the list returned by deepCopy rather than on the global table's own
                    // bag.
                    ConcurrentBag<XYPoint> list = controlMode.deepCopy(controlMode.getGlobalKeyPoints()[GAME_ALT]);
                    if (list.Count > 0)
                    {
                        // Only the first item enumerated is converted and becomes the aim point.
                        // ConcurrentBag has no defined order, so with several points it is not
                        // fixed which one is used.
                        foreach (XYPoint xyPoint in list)
                        {
                            xyPoint.X = controlMode.switchMobilePointX(xyPoint.X);
                            xyPoint.Y = controlMode.switchMobilePointY(xyPoint.Y);
                            controlMode.setAimPoint(xyPoint.X, xyPoint.Y);
                            break;
                        }

                        // Mouse-point sending is off while the aim touch is released and pressed
                        // again at the new point. The 100 ms pause separates release from press,
                        // the press is skipped if aim was turned off meanwhile, and sending is
                        // switched back on afterwards.
                        controlMode.getLockedOperation().setNeedSendMousePoint(false);
                        controlMode.releaseAimPoint();
                        delayTime(100);
                        if (controlMode.IsOperAim())
                        {
                            pressAimPoint(list);
                        }
                        controlMode.getLockedOperation().setNeedSendMousePoint(true);
                    }
                }
                else
                {//release observe model
                    // Closing reverses the opening: the static reset restarts, the aim point
                    // returns to initAimPoint, and the aim touch is pressed again only if aim is
                    // active and mouse events have started.
                    controlMode.startMouseStaticReset();

                    controlMode.setAimPoint(initAimPoint.X, initAimPoint.Y);

                    controlMode.getLockedOperation().setNeedSendMousePoint(false);
                    controlMode.releaseAimPoint();
                    delayTime(100);
                    if (controlMode.IsOperAim() && controlMode.getLockedOperation().IsStartMouseEvent())
                    {
                        controlMode.pressAimPoint(false);
                    }
                    controlMode.getLockedOperation().setNeedSendMousePoint(true);
                    // Stored defaults are restored last, replacing the aim mode and boundary flag
                    // set when observe mode opened.
                    resetAimToDefuat();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reset Aim to Defaut
        /// </summary>
        public void resetAimToDefuat()
        {
            // Reads the saved aim-back mode under the upper-cased enum name, which is passed as
            // both arguments; a null result keeps the current mode.
            Object aimMode = controlMode.getValueFromObject(GameHotkeyConstant.ToolboxType.MOUSEAIM_BACK_MODE.ToString().ToUpper(), GameHotkeyConstant.ToolboxType.MOUSEAIM_BACK_MODE.ToString().ToUpper());
            if (aimMode != null)
            {
                try
                {
                    // Exceptions from parsing or setting the mode are logged, and the method goes
                    // on.
                    controlMode.setMouseAimMode(StringHelper.ParseInt(aimMode.ToString(), 0));
                }
                catch (Exception e)
                {
                    Log.UserErr("Game control mode and get the MouseAimMode error.    " + e.ToString());
                }
            }
            //Special operations(re put the default)(特殊操作,以备恢复默认)
            controlMode.setMouseAimMode(controlMode.getMouseAimMode());
            // The boundary-pointer-back flag is restored the same way, parsed as a bool with false
            // as the fallback; a null setting leaves the flag as it is.
            Object BoundaryPoint = controlMode.getValueFromObject(GameHotkeyConstant.ToolboxType.BOUNDARYPOINTERBACK.ToString().ToUpper(), GameHotkeyConstant.ToolboxType.BOUNDARYPOINTERBACK.ToString().ToUpper());
            if (BoundaryPoint != null)
            {
                controlMode.setBoundaryPointerBack(StringHelper.ParseBool(BoundaryPoint.ToString(), false));
            }
        }

        /// <summary>
        /// The first key Fire
        /// </summary>
        public void callOutInMouse()
        {
            // The listed packages wait 200 ms before the aim mouse event, and all others get it at
            // once. This list differs from the one in resetAimToAltPoint.
            if (controlMode.getCurrentAppObject().getPackName().Equals(pubgm) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhd) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdInternet) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdkr) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdInternetce) || controlMode.getCurrentAppObject().getPackName().Equals(pubgmhdce) || controlMode.getCurrentAppObject().getPackName().Equals(projectg))
            {
                delayTime(200);
                controlMode.mouseEventForAim();
            }
            else
            {
                controlMode.mouseEventForAim();
            }
        }

        /// <summary>
        /// Aim Mode to Fire Mode
        ///  
        /// 瞄准模式转为射击模式
        /// 
        /// </summary>
        public void aimModeToFireMode()
        {
            // Stops the static reset, then moves the aim touch to the fire point, which passes
            // through switchMobilePointX and switchMobilePointY before setAimPoint.
            controlMode.stopMouseStaticReset();
            XYPoint point2 = new XYPoint((int)EventType.BEGIN, controlMode.getFirePoint().X, controlMode.getFirePoint().Y, 0);
            ConcurrentBag<XYPoint> list = new ConcurrentBag<XYPoint>();
            list.Add(point2);
            // Conversion happens after the point is added to the bag; point2 holds the converted
            // values passed to setAimPoint.
            point2.X = controlMode.switchMobilePointX(point2.X);
            point2.Y = controlMode.switchMobilePointY(point2.Y);
            controlMode.setAimPoint(point2.X, point2.Y);

            // Release and press run with mouse-point sending off and no pause between them, unlike
            // the 100 ms wait in the observe path.
            controlMode.getLockedOperation().setNeedSendMousePoint(false);
            controlMode.releaseAimPoint();
            pressAimPoint(list);
            controlMode.getLockedOperation().setNeedSendMousePoint(true);
        }

        /// <summary>
        /// Fire Mode to Aim Mode
        /// 
        /// 射击模式转管准模式
        /// </summary>
        public void fireModeToAimMode()
        {
            // Mirror of aimModeToFireMode. It restarts the static reset, returns the aim point to
            // initAimPoint, presses again only when aim is active and mouse events have started,
            // and then restores the stored defaults.
            controlMode.startMouseStaticReset();

            controlMode.setAimPoint(initAimPoint.X, initAimPoint.Y);

            controlMode.getLockedOperation().setNeedSendMousePoint(false);
            controlMode.releaseAimPoint();
            if (controlMode.IsOperAim() && controlMode.getLockedOperation().IsStartMouseEvent())
            {
                controlMode.pressAimPoint(false);
            }
            controlMode.getLockedOperation().setNeedSendMousePoint(true);
            resetAimToDefuat();
        }

        /// <summary>
        /// Delay time
        /// 
        /// 方法设置延时
        /// </summary>
        /// <param name="delay"></param>
        private void delayTime(int delay)
        {
            try
            {
                // Blocks the calling thread; an interrupt or any other exception is logged instead
                // of propagating, and the wait ends early.
                Thread.Sleep(delay);
            }
            catch (Exception e)
            {
                Log.UserErr("Delay exception.    " + e.ToString());
            }
        }

        /// <summary>
        /// Press AimPoint
        /// </summary>
        private void pressAimPoint(ConcurrentBag<XYPoint> list)
        {
            // Registers the points under the shared aim handle, then sends action code 44 for that
            // handle with no virtual code. Both callers release the aim point before calling this.
            Constants.addDataToTable(controlMode.getSendPoints(), controlMode.getAimHand(), list);
            controlMode.sendToMobile(44, controlMode.getAimHand(), null);
        }

        public Point getInitAimPoint()
        {
            // Point is a struct, so callers get a copy and cannot change initAimPoint through it.
            return initAimPoint;
        }

        public void setInitAimPoint(Point point)
        {
            // Copies the coordinates and clears the observe flag without sending any events, so
            // the next resetAimToAltPoint(..., true) is not treated as a repeat.
            this.initAimPoint.X = point.X;
            this.initAimPoint.Y = point.Y;
            this.isOpenObserveModel = false;
        }

        /// <summary>
        /// observe model
        /// </summary>
        /// <returns></returns>
        public bool IsOpenObserveModel()
        {
            // doHandlerForSmartKey reads this to skip the aim-mode check while observe mode is on.
            return isOpenObserveModel;
        }

        public void setOpenObserveModel(bool isOpenObserveModel)
        {
            // Sets only the flag; the aim point, aim mode and touches stay as they are, and
            // resetAimToAltPoint then treats this state as already reached.
            this.isOpenObserveModel = isOpenObserveModel;
        }


    }
}
