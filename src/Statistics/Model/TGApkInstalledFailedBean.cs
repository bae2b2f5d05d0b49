/*
 * Extends ApkBean with one string, the error message of a failed APK install, read and written
 * through the apkInstallError property.
 */
using System;

namespace EvlaZo.Statistics.Model
{
    /**
     * T.C统计对应的bean
     * 游戏操作apk安装失败
     * */
    public class TGApkInstalledFailedBean : ApkBean
    {
        /**
         * 错误信息
         * */
        private String ApkInstallError;
        public String apkInstallError
        {
            get { return ApkInstallError; }
            set { ApkInstallError = value; }
        }

    }
}
