/*
 * Timer-driven sender for the shared statistics queue. Ten seconds after construction, and every
 * ten seconds after that, it reads the number of queued beans and dequeues that many under a lock
 * on the queue. Each bean goes to StatisticsOperation according to its runtime type. Posting
 * happens on the timer's thread pool thread, one bean at a time.
 */
using System;
using System.Threading;
using EvlaZo.Statistics.Model;

namespace EvlaZo.Statistics
{
    public class StatisticsQueue
    {
        private System.Threading.Timer timer = null;
        /// <summary>
        /// Both values are milliseconds: the first tick comes after 10 s, then one every 10 s.
        /// </summary>
        private int period = 10000;
        private int delay = 10000;

        public StatisticsQueue()
        {
            this.InitTimer();
        }

        private void InitTimer()
        {
            // Disposes any earlier timer before replacing it, so a repeated call does not leave
            // two timers draining the queue.
            if (this.timer != null)
            {
                this.timer.Dispose();
                this.timer = null;
            }

            // The state string is handed to the callback but not used.
            this.timer = new System.Threading.Timer(
                (object state) =>
                {
                    this.doHandler();
                },
                "StatisticsQueueTimer",
                delay,
                period
            );
        }

        private void doHandler()
        {
            try
            {
                // Timer callbacks can overlap when a tick runs longer than the period; the lock
                // lets only one drain run at a time.
                if (StatisticsConstant.SEND_QUEUE.Count > 0)
                {
                    lock (StatisticsConstant.SEND_QUEUE)
                    {
                        // Count is read once, so beans enqueued during this drain wait for the
                        // next tick. A null entry ends the drain. An exception from one send also
                        // ends it, with the failing bean already dequeued and the rest left
                        // queued.
                        int sendNum = StatisticsConstant.SEND_QUEUE.Count;
                        for (int i = 0; i < sendNum; i++)
                        {
                            StatisticsBaseBean sendInfo = StatisticsConstant.SEND_QUEUE.Dequeue();
                            if (sendInfo == null)
                            {
                                break;
                            }
                            send(sendInfo);
                            sendInfo = null;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.SystemErr("StatisticsQueue doHandler error. " + e.ToString());
            }
        }

        /// <summary>
        /// The first matching type wins, so a subclass listed after its base class would go to the
        /// base handler. Beans of any other type are dropped without a log.
        /// </summary>
        private void send(StatisticsBaseBean sendBean)
        {
            if (sendBean is TGInstallBean)
            {
                StatisticsOperation.getInstance().sendTGInstall((TGInstallBean)sendBean);
            }
            else if (sendBean is TGUpgradeBean)
            {
                StatisticsOperation.getInstance().sendTGUpgrade((TGUpgradeBean)sendBean);
            }
            else if (sendBean is TGStartedBean)
            {
                StatisticsOperation.getInstance().sendTGStarted((TGStartedBean)sendBean);
            }
            else if (sendBean is TGMobileConnectedBean)
            {
                StatisticsOperation.getInstance().sendMobileConnected((TGMobileConnectedBean)sendBean);
            }
            else if (sendBean is TGActiveUsedBean)
            {
                StatisticsOperation.getInstance().sendActiveUsed((TGActiveUsedBean)sendBean);
            }
            else if (sendBean is TGApkUsedBean)
            {
                StatisticsOperation.getInstance().sendApkUsed((TGApkUsedBean)sendBean);
            }
            else if (sendBean is TGLocalApkInstalledBean)
            {
                StatisticsOperation.getInstance().sendLocalApkInstalled((TGLocalApkInstalledBean)sendBean);
            }
            else if (sendBean is TGApkInstalledFailedBean)
            {
                StatisticsOperation.getInstance().sendApkInstalledFailed((TGApkInstalledFailedBean)sendBean);
            }
            else if (sendBean is TGApkInstalledSuccessBean)
            {
                StatisticsOperation.getInstance().sendApkInstalledSuccess((TGApkInstalledSuccessBean)sendBean);
            }
            else if (sendBean is IntegralBean)
            {
                StatisticsOperation.getInstance().addInstallInegral((IntegralBean)sendBean);
            }
        }

        // ------- end --------
    }
}
