/*
 * Loads the localized message table once, in the static constructor, by picking the Chinese or US
 * English properties file from LanguageUtil and reading it through PropertyOper. getMessage then
 * looks keys up in that shared table.
 */
using System;

namespace EvlaZo.Common
{
    class PropertiesValue
    {
        static PropertyOper settings = null;
        static PropertiesValue()
        {
            try
            {
                Log.SystemInfo("locale:" + LanguageUtil.getCurrentLanguage() + ", language: " + LanguageUtil.USE_LANGUAGE);
                string file = "";
                // An explicit language setting wins. Only when it matches neither constant does
                // the detected locale decide through IsEnglish, with Chinese as the fallback.
                if (LanguageUtil.USE_LANGUAGE.Equals(LanguageUtil.LANGUAGE_ZH_CN)) {
                    file = "appZH.properties";
                }
                else if (LanguageUtil.USE_LANGUAGE.Equals(LanguageUtil.LANGUAGE_EN_US)) {
                    file = "app_en_US.properties";
                }
                else {
                    if (LanguageUtil.IsEnglish()) {
                        file = "app_en_US.properties";
                    }
                    else {
                        file = "appZH.properties";
                    }
                }
                settings = new PropertyOper(Constants.APP_RUN_RESOURCE_PATH() + file);
                Log.SystemInfo("lang file:"+Constants.APP_RUN_RESOURCE_PATH()+file);
            }
            catch (Exception e)
            {
                Log.UserErr("Load resource failed : " + e.ToString());
            }
        }

        // 获取key对应的值存储的值
        public static string getMessage(string strKey)
        {
            // Guards the case where loading threw and settings is still null. A missing key also
            // yields "" through getProperty.
            if (StringHelper.IsNullOrEmpty(settings))
            {
                return "";
            }
            return settings.getProperty(strKey);
        }
    }
}
