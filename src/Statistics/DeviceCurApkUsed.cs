/*
 * Limits how often a package may be reported. canSend allows a package the first time it is seen,
 * and after that only once 4 hours have passed since its last allowed send. removePack forgets a
 * package, so its next canSend is allowed at once.
 */
using System;

namespace EvlaZo.Statistics
{
    public class DeviceCurApkUsed
    {
        /// <summary>
        /// Maps a package name to the millisecond time of its last allowed send, as given by
        /// Constants.getCurrentTimeMillis.
        /// </summary>
        private System.Collections.Concurrent.ConcurrentDictionary<String, long> packTime = new System.Collections.Concurrent.ConcurrentDictionary<String, long>();

        public DeviceCurApkUsed()
        {
        }

        public Boolean canSend(String packName)
        {
            Boolean flag = false;

            // The timestamp is stored when a package is first seen and again each time it may be
            // sent, so the next send is allowed 4 hours after the last one.
            if (packTime.ContainsKey(packName))
            {
                long time;
                packTime.TryGetValue(packName, out time);
                Log.SystemInfo("the DeviceCurApkUsed time is [" + time + "]");
                long curTime=EvlaZo.Common.Constants.getCurrentTimeMillis();
                // Example: a time stored at 0 and checked at 10,800,000 (3 h) gives 10,800,000 <
                // 14,400,000, so no send. Checked at 18,000,000 (5 h), it sends and stores the new
                // time.
                if (curTime - time < maxLong)
                {
                    Log.SystemInfo("time is [" + (curTime - time) + "] and can't send");
                    flag = false;
                }
                else
                {
                    Log.SystemInfo("time is [" + (curTime - time) + "] and can send");
                    EvlaZo.Common.Constants.addDataToTable(packTime, packName, curTime);
                    flag = true;
                }
            }
            else
            {
                EvlaZo.Common.Constants.addDataToTable(packTime, packName, EvlaZo.Common.Constants.getCurrentTimeMillis());

                flag = true;
            }

            return flag;
        }

        public void removePack(String packName)
        {
            EvlaZo.Common.Constants.RemoveKeyFromConcurrentDictionary(packTime, packName);
        }

        private static long maxLong = (long)TimeSpan.FromHours(4).TotalMilliseconds;

    }
}
