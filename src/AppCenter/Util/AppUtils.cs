using System;
using System.Collections.Generic;
using EvlaZo.Common;
using EvlaZo.AppCenter.Download.Model;

namespace EvlaZo.AppCenter.Util
{
    public class AppUtils
    {
        /// <summary>
        /// 把要安装的应用交给已连接的手机：手机按下载地址下载后安装（ctr_url_upload）。
        /// Only the app-centre page calls this (isLocalApk false), so every app goes to the phone by
        /// its download address.
        /// </summary>
        public static void sendApksToInstallReady(Form_Control mainForm, List<ApkInfo> apkInfos, bool isLocalApk)
        {
            foreach (ApkInfo apkInfo in apkInfos)
            {
                if (!apkInfo.IsNeedInstall)
                {
                    continue;
                }
                int ret = mainForm.getConnectionLogic().ConnectApiPtr.ctr_url_upload(apkInfo.ApkName, apkInfo.ApkPackagePath, apkInfo.DownloadUrl, apkInfo.IconUrl, AppCenterConstant.getTGVersion());
                Log.UserInfo("sendApksToInstallReady - " + apkInfo + ", url_upload returned { " + ret + " }.");
            }
        }
    }
}
