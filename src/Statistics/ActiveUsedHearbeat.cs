/*
 * Starts a System.Threading.Timer on construction that reports active use of the given form
 * through StatisticsOperation.getInstance().addActiveUsed. The first report comes after 180
 * seconds and later ones every 30 minutes. The first tick reports three times, and every later
 * tick reports once.
 */
using System;
using System.Threading;

namespace EvlaZo.Statistics
{
    //发送热度数据
    public class ActiveUsedHearbeat
    {
        private Timer timer;
        
        int period = (int)TimeSpan.FromMinutes(30).TotalMilliseconds;
        
        int delay = (int)TimeSpan.FromSeconds(180).TotalMilliseconds;

        int count = 3;
        /// <summary>
        /// 发送热度数据
        /// </summary>
        /// <param name="mainForm"></param>
        public ActiveUsedHearbeat(Form_Control mainForm)
        {
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
            timer = new Timer(
                (state) =>
                {
                    Log.SystemInfo("Send hearbeat data for TG.");

                    if (count > 0)
                    {
                        // First tick only: three calls, each followed by a 3-second sleep, so this
                        // tick holds its thread-pool thread for about 9 seconds.
                        for (int i = 0; i < count; i++)
                        {
                            StatisticsOperation.getInstance()
                             .addActiveUsed(mainForm);

                            try
                            {
                                System.Threading.Thread.Sleep(3000);
                            }
                            catch (Exception e)
                            {
                                Log.SystemErr("Send the Hearbeat error. " + e.ToString());
                            }
                        }

                    }
                    else
                    {
                        StatisticsOperation.getInstance()
                             .addActiveUsed(mainForm);
                    }

                    // Set to -1 after every tick, so from the second tick on the else branch sends
                    // a single report.
                    count =-1;

                }, "HearbeatTimer", delay, period);
        }
    }
}
