/*
 * Per-device, per-package record used to decide on update prompts. It keeps the serial, the
 * package name, its creation time in milliseconds and a NoPrompt flag, and it reads the last
 * prompted TG version from settings. The settings key is
 * "DOWNLOADISPROMPTVERSION|serial|packName"; for example, serial "S1" and package "com.a" give
 * "DOWNLOADISPROMPTVERSION|S1|com.a".
 */
using System;
using EvlaZo.Common;

namespace EvlaZo.GameHotKey.Update
{
    public class AppUpdataTime
    {
        private string serial;
        private string packName;
        private string saveTgVersion;
        private Int64 time;
        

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

        public string PackName
        {
            get
            {
                return packName;
            }

            set
            {
                packName = value;
            }
        }

        /// <summary>
        /// 用于保存提示的TG版本value
        /// </summary>
        public string SaveTgVersion
        {
            get
            {
                // The getter builds the key from the current Serial and PackName and rereads the
                // setting on every access. The value it reads overwrites the field, so anything
                // stored through the setter is replaced on the next read.
                String key="DOWNLOADISPROMPTVERSION|"+Serial+"|"+PackName;
                Log.UserInfo("DOWNLOADISPROMPTVERSION: " + key);
                saveTgVersion = SettingValue.getInstance().getSettingValue(key);
                return saveTgVersion;
            }

            set
            {
                saveTgVersion = value;
            }
        }

        public Int64 Time
        {
            get
            {
                return time;
            }

            set
            {
                time = value;
            }
        }

        private bool noPrompt = false;

        public bool NoPrompt
        {
            get
            {
                return noPrompt;
            }

            set
            {
                noPrompt = value;
            }
        }

        /// <summary>
        /// 赋值 一个时间为执行程序的开始时间
        /// </summary>
        /// <param name="serial"></param>
        /// <param name="packName"></param>
        public AppUpdataTime(String serial, String packName)
        {
            this.Serial = serial;
            this.PackName = packName;
            // Time is taken from Constants.getCurrentTimeMillis when the object is created and is
            // not refreshed afterwards.
            this.Time = Constants.getCurrentTimeMillis();
            this.SaveTgVersion = SettingValue.getInstance().getSettingValue("DOWNLOADISPROMPTVERSION|"+serial + "|" + packName);
        }


    }
}
