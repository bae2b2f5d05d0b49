/*
 * Polls the cursor on a thread-pool timer, first after 500 ms and then every 400 ms. It acts only
 * while aim is operating, the lock listener is running and exactly one send point exists. If the
 * cursor has not moved since the previous tick, it calls releaseAimPoint once, with sending
 * paused, and raises isStaticBack. doMouseMoveAction consumes that flag to press the aim point
 * again. Any movement re-arms the release and clears the flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;

namespace EvlaZo.GameHotKey.Control
{
    public class GameMouseLockedStaticCheck
    {
        private System.Threading.Timer timer;
        private GameControlMode controlMode;
        private Point point;
        private Point newPoint;
        /// <summary>
        /// Makes the release happen only once per idle spell; it is set again as soon as the cursor
        /// moves.
        /// </summary>
        private bool isNeedBackMouse =true;
        private static int period = 400;
        private static int delay = 500;
        private bool isStaticBack = false;

        public GameMouseLockedStaticCheck(GameControlMode controlMode)
        {
            this.controlMode = controlMode;
        }

        public void startCheck()
        {
            // Disposes any running timer first so that a restart never leaves two timers ticking.
            stopCheck();
            getTimer();
        }

        public void stopCheck()
        {
            if(this.timer!=null)
            {
                this.timer.Dispose();
                this.timer = null;
            }
        }

        public System.Threading.Timer getTimer()
        {
            if (this.timer == null)
            {
                // Timer callbacks run on thread-pool threads, so doTimerRun can overlap the sender
                // thread that reads isStaticBack.
                this.timer = new System.Threading.Timer(doTimerRun, "StaticCheckTimer",delay,period);
            }
            return this.timer;
        }

        private void doTimerRun(object state)
        {
            // The first tick only captures a baseline position.
            if (Point.Empty == point)
            {
                point = new Point(Cursor.Position.X, Cursor.Position.Y);
            }

            if (this.controlMode.IsOperAim() && this.controlMode.getLockedOperation().IsStartMouseEvent())
            {
                // Skips ticks unless exactly one send point exists.
                if (this.controlMode.getSendPoints().Count != 1)
                {
                    return;
                }

                if (this.controlMode.getSpecialHandleForGame().IsOpenObserveModel() && this.controlMode.IsMacroEyeMode())
                {
                    return;
                }

                newPoint = new Point(Cursor.Position.X, Cursor.Position.Y);

                if (this.point.Equals(newPoint))
                {
                    if (!this.isNeedBackMouse)
                    {
                        return;
                    }

                    // Sending is paused so deltas arriving during the release are ignored.
                    this.controlMode.getLockedOperation().setNeedSendMousePoint(false);
                    this.controlMode.releaseAimPoint();
                    this.controlMode.getLockedOperation().setNeedSendMousePoint(true);

                    this.isNeedBackMouse = false;
                    this.isStaticBack = true;
                }
                else
                {
                    if (!this.isNeedBackMouse)
                    {
                        this.isNeedBackMouse = true;
                    }
                    this.point = newPoint;
                    this.isStaticBack = false;
                }
            }
        }


        public bool IsStaticBack()
        {
            return isStaticBack;
        }



        public void setStaticBack(bool isStaticBack)
        {
            this.isStaticBack = isStaticBack;
        }
    }
}
