/*
 * Decides, for one device serial, whether to show an update prompt for a package by comparing the
 * TG version last saved for that package with the current one. packTime maps package names to
 * AppUpdataTime records, and canSend creates any missing record on demand. CurrTgVersion is
 * static, so constructing any instance refreshes the shared value from
 * AppCenterConstant.getTGVersion for every instance.
 */
using System;
using System.Collections.Generic;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    public class DeviceCurApk
    {
        private String serial;
        private static String currTgVersion;

        /// <summary>
        /// 保存时间戳记录一天之内提示一次
        /// </summary>
        private Dictionary<String, AppUpdataTime> packTime = new Dictionary<string, AppUpdataTime>();

        public string Serial
        {
            get
            {
                return serial;
            }

            set
            {
                serial = value;
            }
        }

        /// <summary>
        /// 当前TG版本
        /// </summary>
        public static string CurrTgVersion
        {
            get
            {
                return currTgVersion;
            }

            set
            {
                currTgVersion = value;
            }
        }

        public Dictionary<String, AppUpdataTime> PackTime
        {
            get
            {
                return packTime;
            }

            set
            {
                packTime = value;
            }
        }

        public AppUpdataTime getAppUpdataTime(String packName)
        {
            // This indexes the dictionary directly, so a package that canSend has not yet added
            // throws KeyNotFoundException.
            AppUpdataTime appUpdataTime = PackTime[packName];
            return appUpdataTime;
        }

        public DeviceCurApk(String serial)
        {
            this.Serial = serial;
            //不存在 赋值为当前tg版本
            CurrTgVersion = AppCenterConstant.getTGVersion();
        }

        /// <summary>
        /// 判断本次是否应该提示
        /// </summary>
        /// <param name="packName"></param>
        /// <returns>true 可以提示</returns>
        public Boolean canSend(String packName)
        {
            // With no saved version (null or ""), it prompts unless NoPrompt is set. With a saved
            // version, it prompts only when that version differs from the current one, and
            // NoPrompt is ignored. For example, saved "3.1" with current "3.2" gives true, and
            // equal values give false. The comparison is ordinal and case-sensitive.
            Boolean bl = false;
            if (!PackTime.ContainsKey(packName))
            {
                //CMD下载没有执行setSaveTgVersionActivity函数 packName不存在的bug修改
                PackTime.Add(packName, new AppUpdataTime(Serial, packName));
            }

            AppUpdataTime appUpdataTime = PackTime[packName];
            // Reading SaveTgVersion goes back to the settings store each time, so a version saved
            // elsewhere since the record was created is seen here.
            String saveTgVersion = appUpdataTime.SaveTgVersion;
            Log.UserInfo("currTgVersion is [" + CurrTgVersion + "] the saveTgVersion is [" + saveTgVersion + "] and appUpdataTime.isNoPrompt() is [" + appUpdataTime.NoPrompt + "]");
            if (saveTgVersion == null || saveTgVersion.Equals(""))
            {//如果没有保存直接提示
                if (!appUpdataTime.NoPrompt)
                {
                    bl = true;
                }
                else
                {
                    bl = false;
                }
            }
            else
            {
                if (saveTgVersion.Equals(CurrTgVersion))
                {
                    bl = false;
                }
                else
                {//提示
                    bl = true;
                }
            }

            return bl;
        }

        public void clear()
        {
            // Drops every record. Later canSend calls rebuild them from settings with NoPrompt
            // reset to false.
            PackTime.Clear();
        }


    }
}
