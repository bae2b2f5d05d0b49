/*
 * Limits prompts to one per package every four hours, using millisecond timestamps kept in
 * packTime.
 */
using System;
using System.Collections.Generic;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    internal class DeviceCurApkUsed
    {
        /// <summary>
        /// 保存每个应用上次提示的时间戳
        /// </summary>
        private Dictionary<String, Int64> packTime = new Dictionary<string, Int64>();

        /// <summary>
        /// four hours
        /// </summary>
        static Int64 maxLong = 4 * 60 * 60 * 1000;

        public Boolean canSend(String packName)
        {
            Boolean bl = false;

            // A package that is not in packTime gets false and is not added.
            if (!packTime.ContainsKey(packName))
            {
                return bl;
            }

            Int64 time = packTime[packName];
            Log.UserInfo("the DeviceCurApkUsed time is " + time);
            // A stored 0 means no prompt has been sent yet. The current time is recorded and the
            // call returns true, so the next four hours return false.
            if (time == 0)
            {
                //设置
                packTime[packName] = Constants.getCurrentTimeMillis();
                bl = true;
            }
            else
            {
                // For example, stored t with now t + 3 h gives 10,800,000 < 14,400,000, so false.
                // At t + 5 h it returns true, but the stored time is not updated, so later calls
                // also return true.
                if ((Constants.getCurrentTimeMillis() - time) < maxLong)
                {
                    Log.UserInfo("time is [ " + (Constants.getCurrentTimeMillis() - time) + " ] and can't send");
                    bl = false;
                }
                else
                {
                    Log.UserInfo("time is [ " + (Constants.getCurrentTimeMillis() - time) + " ] and can send");
                    bl = true;
                }
            }

            return bl;
        }
    }
}
