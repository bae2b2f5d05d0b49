/*
 * Confines the cursor to the display panel while aim mode runs, and turns raw mouse deltas into an
 * accumulated aim point for the control mode. Callers queue deltas as "x<separator>y" strings with
 * EnqueueTask. A background thread drains the queue, scales each delta by the aim sensitivity, and
 * adds it to sendPoint. The point then goes to controlMode.mouseEventForMove, or, once it leaves
 * the allowed rectangle, triggers resetAimMode. startWindowMouseListener builds the rectangles,
 * turns on listening, locks the cursor and starts the thread. stopWindowMouseListener undoes this
 * and ends the thread by queueing a null sentinel. GameMouseLockedStaticCheck reads and toggles
 * this object's flags from its timer thread.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Collections.Generic;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Control
{
    public class GameMouseLockedOperation
    {
        private GameControlMode controlMode;
        /// <summary>
        /// Square around the aim point that the point must stay inside when boundary pointer-back
        /// is on; rebuilt on every start.
        /// </summary>
        public Rectangle validAreaRange = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Whole screen shrunk by the padding on every side; the aim point must stay inside it when
        /// boundary pointer-back is off.
        /// </summary>
        public Rectangle validEdgeRange = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// Captured once in the constructor and returned by getEffectiveHeight; mouseLock uses it
        /// to clip a panel that reaches below the working area.
        /// </summary>
        private int workingAreaHeight;
        /// <summary>
        /// Inset in pixels taken off each side of the panel for lockRectangle, e.g. 20 turns an
        /// 800-wide panel into a 760-wide lock area.
        /// </summary>
        private int lockedAreaMargin = 20;
        /// <summary>
        /// Multiplier applied to every delta before it is divided by the aim sensitivity in
        /// doHandleCoordinate.
        /// </summary>
        private float coefficient = 1.5f;

        /// <summary>
        /// True between a start and a stop, so a second start is ignored; volatile because the
        /// static-check timer thread reads it through IsStartMouseEvent.
        /// </summary>
        private volatile bool isStartMouseEvent = false;
        /// <summary>
        /// When false, doMouseMoveAction drops incoming deltas; the static check clears it around
        /// releaseAimPoint and sets it again afterwards.
        /// </summary>
        private volatile bool isNeedSendMousePoint = true;
        /// <summary>
        /// Accumulated aim point: initPoints sets its origin and doHandlePoint adds each scaled
        /// delta; as a struct, getSendPoint hands out a copy.
        /// </summary>
        private Point sendPoint = new Point();

        public GameMouseLockedOperation(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
            isStartMouseEvent = false;

            // Working-area height of the primary screen, read only here, so later taskbar or
            // resolution changes are not seen.
            workingAreaHeight = System.Windows.Forms.SystemInformation.WorkingArea.Height;
        }

        public void startWindowMouseListener()
        {
            // Guard so repeated key presses while already running do nothing.
            if(!this.isStartMouseEvent)
            {
                // Marks the worker as idle so the first EnqueueTask signals the wait handle.
                this.isWorkPointOnWaiting = true;
                this.isStartMouseEvent = true;
                this.setNeedSendMousePoint(true);

                int validSize = GameHotkeyConstant.MOUSE_LIMIT_MOVE_PADDING;
                // Square side is 3/8 of the screen width, e.g. 1920 gives a 720 by 720 area.
                int validWidth = controlMode.getScreenResolutionW() * 3 / 8;
                int validHeight = validWidth;

                // Centres the square on the current aim point, so initPoints must run first; e.g.
                // (960,540) with side 720 gives a start of (600,180).
                int startX = this.getSendPoint().X - validWidth / 2;
                int startY = this.getSendPoint().Y - validHeight / 2;

                // Shifts the square back onto the screen, e.g. aim X 100 gives startX -260, which
                // becomes 0; an X of 1800 gives 1440+720 > 1920, so startX becomes 1200.
                if(startX < 0)
                {
                    startX = 0;
                }else if((startX+validWidth) > controlMode.getScreenResolutionW())
                {
                    startX = controlMode.getScreenResolutionW() - validWidth;
                }

                if(startY < 0)
                {
                    startY = 0;
                }else if((startY+validHeight) > controlMode.getScreenResolutionH())
                {
                    startY = controlMode.getScreenResolutionH() - validHeight;
                }

                // Starts or stops the idle-cursor timer according to the control mode's setting,
                // before logging its current flag.
                if(controlMode.IsNeedAimStaticReset())
                {
                    controlMode.geteLockedStaticCheck().startCheck();
                }else{
                    controlMode.geteLockedStaticCheck().stopCheck();
                }

                Log.UserInfo("The Aim Static is ResetAim = [ "+controlMode.geteLockedStaticCheck().IsStaticBack()+" ]");
                validAreaRange = new Rectangle(startX, startY, validWidth, validHeight);
                // The effective range for mouse edge of game-window
                int startMouseX = validSize;
                int startMouseY = validSize;
                int width = controlMode.getScreenResolutionW() - 2 * validSize;
                int height = controlMode.getScreenResolutionH() - 2 * validSize;
                validEdgeRange = new Rectangle(startMouseX, startMouseY, width, height);
                Log.UserInfo("The validAreaRange is " + validAreaRange.ToString());
                Log.UserInfo("The validEdgeRange is " + validEdgeRange.ToString());

                // Listening and locking sit in a try so that a failure is logged and the worker
                // thread still starts.
                try
                {
                    Log.UserInfo("Start the mouse event for Aim mode listener.");
                    controlMode.getMainFrame().ListenMosueEvent(true);
                    mouseLock(lockedAreaMargin); // start of LockedMouse
                }
                catch (Exception e)
                {
                    Log.UserErr("Init the mouseManage event exception. " + e.ToString());
                }


                //启动线程
                this.workerThread = new Thread(this.WorkPointSender);
                // Background thread, so it does not keep the process alive if stop is never
                // called.
                workerThread.IsBackground = true;
                workerThread.Start();
            }
        }
        // 因为是在按下键才启动锁定所以无法准确检测键被返回的时机 所以在键被返回时这里调用
        public void stopWindowMouseListener()
        {
            try
            {
                // Listener and lock are only undone if a start happened, but the thread stop and
                // timer stop below run in every case.
                if(this.isStartMouseEvent)
                {
                    // Clear the send flag first so that deltas still queued during shutdown are
                    // ignored by doMouseMoveAction.
                    this.setNeedSendMousePoint(false);
                    this.isStartMouseEvent = false;
                    try {
                        Log.UserInfo("Stop the mouse event for Aim mode listener.");
                        controlMode.getMainFrame().ListenMosueEvent(false);

                        // With a manually opened lock, the control mode's own window lock is
                        // reapplied instead of simply releasing the cursor.
                        if (controlMode.IsManualOpenMouseLock())
                        {
                            controlMode.mouseUnLockInWinHandler();
                            controlMode.mouseLockInWinHandler();
                        }
                        else {
                            this.mouseUnLock();
                        }

                    } catch (Exception ex) {
                        Log.UserErr("stopWindowMouseListener - Turn off the underlying mouse listening exception. " + ex.ToString());
                    }
                }

                // Blocks the caller until the worker has read the null sentinel and exited.
                this.stopSendThread();
                controlMode.geteLockedStaticCheck().stopCheck();
            }
            catch (Exception e) {
                Log.UserErr("stopWindowMouseListener exception. " + e.ToString());
            }
        }

        /// <summary>
        /// 线程作业：读取队列的数据, 处理鼠标移动
        /// </summary>
        public void WorkPointSender()
        {
            // Runs until the null sentinel queued by stopSendThread is dequeued.
            while (true)
            {
                string item = null;
                lock (this.locker)
                {
                    // Dequeue happens under the same lock that EnqueueTask uses, so the worker
                    // cannot miss a task or the sentinel.
                    if (this.tasks.Count > 0)
                    {
                        item = this.tasks.Dequeue();

                        // 退出线程
                        if(item == null)
                            return;
                    }
                    else
                    {
                        // Set inside the lock so that a concurrent EnqueueTask sees the idle state
                        // and signals the handle.
                        this.isWorkPointOnWaiting = true;
                    }
                }

                if (item != null)
                {
                    this.isWorkPointOnWaiting = false;

                    try
                    {
                        // Items with anything other than exactly two parts are skipped; the two
                        // parts are parsed as the x and y delta with 0 as the default.
                        String[] points = item.Split(GameHotkeyConstant.SEPARATOR_CHAR);
                        if (points != null && points.Length == 2)
                        {
                            this.doMouseMoveAction(EvlaZo.Common.StringHelper.ParseInt(points[0], 0),
                                EvlaZo.Common.StringHelper.ParseInt(points[1], 0));
                        }
                    }
                    catch (Exception) { Log.UserErr(""); }

                }
                else
                {
                    // AutoResetEvent stays signalled if Set ran just before WaitOne, so a task
                    // queued after the lock was released still wakes the loop.
                    this.isWorkPointOnWaiting = true;
                    // 没有数据了, 阻塞当前线程
                    this.waitHandle.WaitOne();
                }
            }
        }

        /// <summary>
        /// FIFO of delta strings guarded by locker; stopSendThread clears it only after the worker
        /// has exited.
        /// </summary>
        private Queue<string> tasks = new Queue<string>();
        private readonly object locker = new object();
        //等待句柄
        private System.Threading.EventWaitHandle waitHandle = new System.Threading.AutoResetEvent(false);
        //工作的线程
        private volatile Thread workerThread;

        /// <summary>
        /// True while the worker is idle or about to block; EnqueueTask signals only when it is
        /// set.
        /// </summary>
        private volatile bool isWorkPointOnWaiting = true;

        /// <summary>
        /// 放入队列
        /// </summary>
        /// <param name="task">任务</param>
        public void EnqueueTask(string task)
        {
            // Enqueue and the conditional Set share the worker's lock, so a wake-up cannot fall
            // between its check and its wait.
            lock (this.locker)
            {
                this.tasks.Enqueue(task);

                if (isWorkPointOnWaiting)
                {
                    this.waitHandle.Set();
                }
            }

            // Re-locks when the cursor has escaped lockRectangle during aiming; this also runs for
            // the null sentinel, and before the first mouseLock the empty rectangle contains no
            // point.
            if(!lockRectangle.Contains(System.Windows.Forms.Cursor.Position))
            {
                if(controlMode.IsOperAim())
                {
                    Log.SystemWarning("The mouse is not in the locked area and begins to relock. lockRectangle={"+lockRectangle+"}, CursorPoint={"+System.Windows.Forms.Cursor.Position+"}");
                    mouseLock(lockedAreaMargin);
                }
            }
        }

        /// <summary>
        /// 发送线程停止
        /// </summary>
        public void stopSendThread()
        {
            try
            {
                if (workerThread != null)
                {
                    // 退出线程
                    this.EnqueueTask(null);
                    // Waits for the worker to consume everything ahead of the sentinel and return.
                    workerThread.Join();

                    // Discards anything queued after the sentinel so the next start begins with an
                    // empty queue.
                    tasks.Clear();
                    workerThread = null;

                    Log.UserInfo("stopSendThread successfully.");
                }
                this.isWorkPointOnWaiting = true;
            }
            catch (Exception e)
            {
                Log.UserErr("stopSendThread exception.  "+ e.ToString());
            }

        }


        /// <summary>
        /// Screen rectangle the cursor is held in, set by mouseLock and read by EnqueueTask; empty
        /// until the first lock.
        /// </summary>
        private Rectangle lockRectangle;
        /// <summary>
        ///  设置鼠标锁
        /// </summary>
        public void mouseLock(int lockedVal)
        {
            Point winLoc = controlMode.getMainFrame().Location;
            // Windowed panel whose bottom passes the working-area height: the lock height is
            // clipped, e.g. height 1040, panel Y 30, margin 20 gives 1040-30-40 = 970.
            if (controlMode.getMainFrame().IsFullScreen()==false && (controlMode.getMainFrame().getPanelDisplay().Location.Y + controlMode.getMainFrame().getPanelDisplay().Height > this.getEffectiveHeight()))
            {
                lockRectangle =new Rectangle(winLoc.X + controlMode.getMainFrame().getPanelDisplay().Location.X + lockedVal,
                     winLoc.Y + controlMode.getMainFrame().getPanelDisplay().Location.Y + lockedVal,
                     controlMode.getMainFrame().getPanelDisplay().Width - (lockedVal * 2),
                     this.getEffectiveHeight() - controlMode.getMainFrame().getPanelDisplay().Location.Y - (lockedVal * 2));
            }
            else {
                lockRectangle = new Rectangle(winLoc.X + controlMode.getMainFrame().getPanelDisplay().Location.X + lockedVal,
                    winLoc.Y + controlMode.getMainFrame().getPanelDisplay().Location.Y + lockedVal,
                    controlMode.getMainFrame().getPanelDisplay().Width - (lockedVal * 2),
                    controlMode.getMainFrame().getPanelDisplay().Height - (lockedVal * 2));
            }


            // Hands the rectangle to the global mouse hook, which holds the cursor inside it.
            GlobalMouseLlistener.startMouseMoveRange(lockRectangle);
        }

        /// <summary>
        /// 解除鼠标锁定
        /// </summary>
        public void mouseUnLock()
        {
            Point winLoc = controlMode.getMainFrame().Location;
            // Releases the range held by the global hook, passing the window location.
            GlobalMouseLlistener.stoopMouseMoveRange(winLoc);
        }

        public void doMouseMoveAction(int chx, int chy)
        {
            // The static check flagged an idle cursor, so press the aim point again, clear the
            // flag, and make sure listening is active.
            if (this.controlMode.geteLockedStaticCheck() !=null  &&  this.controlMode.geteLockedStaticCheck().IsStaticBack())
            {
                this.controlMode.pressAimPoint(false);
                this.controlMode.geteLockedStaticCheck().setStaticBack(false);
                // Sending is turned back on only outside observe mode and macro eye mode.
                if(!this.controlMode.getSpecialHandleForGame().IsOpenObserveModel() &&  !this.controlMode.IsMacroEyeMode())  // 观测状态下，不需要此处理
                {
                    this.setNeedSendMousePoint(true);
                }
                checkWindowMouseListener();
            }

            if (IsNeedSendMousePoint())  // 观测状态下，不需要此处理
            {
                // A zero delta on both axes leaves the point unchanged and sends nothing.
                if (chx != 0 || chy != 0)
                {
                    handlerMouseIncrement(chx, chy);

                    // Aim mode 99 sends the point with no range check at all; other modes check
                    // the area square or the edge rectangle.
                    if (99 == this.controlMode.getMouseAimMode())
                    {
                        this.doUnlimitedTurned();
                    }
                    else
                    {
                        if (controlMode.getBoundaryPointerBack())
                        {
                            this.doBoundaryAreaBack();
                        }
                        else
                        {
                            this.doBoundaryEdgeBack();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 处理鼠标移动事件
        /// </summary>
        /// <param name="chx"></param>
        /// <param name="chy"></param>
        private void handlerMouseIncrement(int chx, int chy)
        {
            float itemx = this.controlMode.getAimX();
            float itemy = this.controlMode.getAimY();

            // The dominant axis's sensitivity is used for both axes, e.g. aimX 2, aimY 4 and delta
            // (10,3) scale both by 1.5/2, giving (ceil 7.5, ceil 2.25) = (8,3).
            if (System.Math.Abs(chx) > System.Math.Abs(chy))
            {
                itemy = this.controlMode.getAimX();
            }
            else
            {
                itemx = this.controlMode.getAimY();
            }

            chx = doHandleCoordinate(chx, itemx);
            chy = doHandleCoordinate(chy, itemy);
            doHandlePoint(chx, chy);
        }

        /// <summary>
        /// 处理坐标
        /// </summary>
        /// <param name="chx"></param>
        /// <param name="chy"></param>
        private void doHandlePoint(int chx, int chy)
        {
            // Adds to the running point; it is never reset here, only through initPoints.
            sendPoint.X += chx;
            sendPoint.Y += chy;
        }

        public void checkWindowMouseListener()
        {
            // Only acts while keys are enabled and aim is both opened and operating; it then
            // restores the send flag or starts from scratch.
            if (this.controlMode.getKeyEnabled() && this.controlMode.IsOpenAim() && this.controlMode.IsOperAim())
            {
                if (this.isStartMouseEvent)
                {
                    if (!this.IsNeedSendMousePoint())
                    {
                        this.setNeedSendMousePoint(true);
                    }

                }
                else
                {
                    this.startWindowMouseListener();
                }
            }
        }

        /// <summary>
        /// 处理边线范围鼠标
        /// </summary>
        private void doBoundaryAreaBack()
        {
            // Leaving the square around the start point resets aim instead of moving the cursor.
            if (!this.validAreaRange.Contains(this.getSendPoint()))
            {
                this.controlMode.resetAimMode(false);
            }
            else
            {
                this.controlMode.mouseEventForMove(this.getSendPoint());
            }
        }

        /// <summary>
        /// 处理游戏范围鼠标
        /// </summary>
        private void doBoundaryEdgeBack()
        {
            // Same rule as doBoundaryAreaBack, but against the padded screen rectangle.
            if (!this.validEdgeRange.Contains(this.getSendPoint()))
            {
                   this.controlMode.resetAimMode(false);
            }
            else {
                this.controlMode.mouseEventForMove(this.getSendPoint());
            }
        }

        /// <summary>
        /// 处理无界移动鼠标
        /// </summary>
        public void doUnlimitedTurned()
        {
           this.controlMode.mouseEventForMove(this.getSendPoint());
        }

        private int doHandleCoordinate(int value, float reducedValue)
        {
            // Rounds away from zero so small moves survive scaling, e.g. 1*1.5/3 = 0.5 becomes 1
            // and -1 becomes floor(-0.5) = -1; 0 stays 0.
            if (value > 0)
            {
                value = (int)Math.Ceiling(value * this.coefficient / reducedValue);
            }
            else
            {
                value = (int)Math.Floor(value * this.coefficient / reducedValue);
            }

            return value;
        }

        public Point getSendPoint()
        {
            return this.sendPoint;
        }

        /// <summary>
        /// 初始化发送坐标
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void initPoints(int x, int y)
        {
            // Sets the origin that the next start centres validAreaRange on and that later deltas
            // add to.
            this.sendPoint.X = x;
            this.sendPoint.Y = y;
        }

        public bool IsStartMouseEvent()
        {
            return this.isStartMouseEvent;
        }

        public int getEffectiveHeight()
        {
            return workingAreaHeight;
        }

        public bool IsNeedSendMousePoint()
        {
            return isNeedSendMousePoint;
        }

        public void setNeedSendMousePoint(bool isNeedSendMousePoint)
        {
            this.isNeedSendMousePoint = isNeedSendMousePoint;
        }
    }
}
