/*
 * Works out which of two UI languages, Chinese ("zh") or English ("en"), the program uses, from a
 * stored setting or the current thread culture, and rewrites image names to their English
 * variants. loadCurrentLanguage reads the setting through getLanguage into the shared static
 * USE_LANGUAGE and then sets the two boolean flags from it. changeImageByLanguage reads only those
 * flags, so it follows the loaded language only after loadCurrentLanguage has run; until then the
 * flags default to Chinese.
 */
using System;
using System.Linq;

namespace EvlaZo.Common
{
    class LanguageUtil
    {
        public static string IMAGE_SUFFIX = ".png";

        /// <summary>
        /// 英文版图片需要加此后缀, 如 minimize.png -> minimize_en.png
        /// </summary>
        public static string EN_US_FLAG = "_en";

        public static string SETTING_LANGUAGE = "SETTING_LANGUAGE";

        /// <summary>
        /// 跟随系统
        /// </summary>
        public static string LANGUAGE_AUTO = "auto";

        /// <summary>
        /// en-US
        /// </summary>
        public static string LANGUAGE_EN_US = "en";

        /// <summary>
        /// zh-CN
        /// </summary>
        public static string LANGUAGE_ZH_CN = "zh";

        /// <summary>
        /// 跟随系统
        /// </summary>
        public static string USE_LANGUAGE = LANGUAGE_AUTO;

        public static bool isLanguageForZH_CN = true;

        public static bool isLanguageForEN_US = false;

        public static bool IsChineseSimple()
        {
            // The culture name must match exactly, so a culture such as "zh-TW" returns false
            // here.
            return System.Threading.Thread.CurrentThread.CurrentCulture.Name == "zh-CN";
        }

        public static bool IsEnglish()
        {
            return System.Threading.Thread.CurrentThread.CurrentCulture.Name == "en-US";
        }

        public static string getCurrentLanguage()
        {
            // In auto mode any culture other than zh-CN or en-US falls through to Chinese at the
            // final return, while an explicit setting is returned as stored, even if it is neither
            // code.
            if (StringHelper.EqualsIgnoreCase(LANGUAGE_AUTO, USE_LANGUAGE))
            {
                if (IsChineseSimple())
                {
                    return LANGUAGE_ZH_CN;
                }
                else if (IsEnglish())
                {
                    return LANGUAGE_EN_US;
                }
            }
            else
            {
                return USE_LANGUAGE;
            }

            return LANGUAGE_ZH_CN;
        }

        public static void loadCurrentLanguage()
        {
            try
            {
                // USE_LANGUAGE must be set before loadLanguageFlag, because the flags are derived
                // from it.
                USE_LANGUAGE = getLanguage();
                loadLanguageFlag();

                Log.SystemInfo("LANG = { " + USE_LANGUAGE + " }.");

            }
            catch (Exception e)
            {
                Log.UserErr("Language Exception.  " + e.ToString());
            }
        }

        private static void loadLanguageFlag()
        {
            // A stored value matching none of the three codes changes neither flag, so the
            // previous flags stay in effect.
            if (StringHelper.EqualsIgnoreCase(LANGUAGE_EN_US, USE_LANGUAGE))
            {
                isLanguageForEN_US = true;
                isLanguageForZH_CN = false;
            }
            else if (StringHelper.EqualsIgnoreCase(LANGUAGE_ZH_CN, USE_LANGUAGE))
            {
                isLanguageForZH_CN = true;
                isLanguageForEN_US = false;
            }
            else if (StringHelper.EqualsIgnoreCase(LANGUAGE_AUTO, USE_LANGUAGE))
            {
                // Only en-US selects English here, so like getCurrentLanguage every other culture
                // resolves to Chinese.
                if (IsEnglish())
                {
                    isLanguageForEN_US = true;
                    isLanguageForZH_CN = false;
                }
                else
                {
                    isLanguageForZH_CN = true;
                    isLanguageForEN_US = false;
                }
            }
        }

        public static string getLanguage()
        {
            // Stays "auto" if reading the setting throws, and is reset to "auto" when the stored
            // value is null or empty.
            string language = LANGUAGE_AUTO;
            try
            {
                language = SettingValue.getInstance().getSettingValue(SETTING_LANGUAGE);
                if (StringHelper.IsNullOrEmpty(language))
                {
                    language = LANGUAGE_AUTO;
                }
            }
            catch (Exception e)
            {
                Log.UserErr("getLanguage Exception.  " + e.ToString());
            }

            return language;
        }

        public static string changeImageByLanguage(string imageName)
        {
            try
            {
                // With English active, "minimize.png" becomes "minimize", then "minimize_en", then
                // "minimize_en.png"; with Chinese it comes back unchanged. A name without ".png",
                // such as "close", just gets the suffix appended: "close_en".
                if (imageName.Contains(IMAGE_SUFFIX))
                {
                    string nameStr = imageName.Substring(0, imageName.LastIndexOf("."));

                    if (isLanguageForEN_US)
                    {
                        nameStr = nameStr + EN_US_FLAG;
                    }

                    imageName = nameStr + IMAGE_SUFFIX;
                }
                else
                {
                    if (isLanguageForEN_US)
                    {
                        imageName = imageName + EN_US_FLAG;
                    }
                }
            }
            catch (Exception e)
            {
                // A null imageName throws on Contains and lands here, so null is returned.
                Log.UserErr("changeImageByLanguage - get the image error.  " + e.ToString());
            }

            return imageName;
        }
    }
}
