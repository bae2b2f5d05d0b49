/*
 * Maintains a local, per-language HTML help guide under the temp help folder and resolves error
 * codes to help-page URLs. A JSON config file, whose name is picked by
 * Form_Control.IsInternational, lists for each language the folder holding the current guide, its
 * time string and its version. UnzipHelpPackage seeds that config from the bundled resource copy
 * and unpacks the bundled zip. Update downloads a newer package from the server, checks its MD5,
 * unpacks it and rewrites the config entry. getErrUrl lazily loads map.json from the current guide
 * folder into the static mapping, and the static connHelpSubfolder and mapping are shared by all
 * of these methods.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using EvlaZo.Common;
using EvlaZo.Http.Client;
using EvlaZo.InitEnviroment;
using EvlaZo.QRCoderControler;
using EvlaZo.Util;

namespace EvlaZo.Main.Help
{

    public class UpdateConnGuidePack
    {
        /// <summary>
        /// These are the config file names. Every method picks one of the two by edition, and
        /// CheckZipFileMatch deletes the help folder when it finds the other edition's file.
        /// </summary>
        public const string CONCFIG_FILE_HELP_GUIDE = "html.cfg"; 
        public const string CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL = "html_international.cfg"; 
        /// <summary>
        /// This holds the folder of the current guide, ending with a separator. It is set from
        /// getLastHtmlSubfolder, so it can also hold one of that method's result codes, such as
        /// "-1".
        /// </summary>
        private static string connHelpSubfolder = null;
        private static List<ProblemUrl> lstProblemUrl = null;
        /// <summary>
        /// Keys have the form code_vid_pid, built from the map.json entries, and values are
        /// absolute URLs or paths relative to the guide folder. The field is null until loadMapping
        /// succeeds and is reset to null whenever loading fails.
        /// </summary>
        private static Dictionary<string, string> mapping = null;
        

        public UpdateConnGuidePack()
        {

        }

        /// <summary>
        /// Looks up the help URL for an error code, trying the most specific key first. For
        /// example, errCode E7 with vid 0 and pid 5 has vid turned into *, so the keys tried are
        /// E7_*_5, E7_*_*, E7_*_* again and then *_*_*. Returns null when no key matches or nothing
        /// is loaded. A null pid throws here.
        /// </summary>
        public static String getErrUrl(String errCode, String vid, String pid)
        {
            if (vid == null || StringHelper.EqualsIgnoreCase("0", vid))
            {
                vid = "*";
            }
            if (pid.Equals("0"))
            {
                pid = "*";
            }

            // This lazy load runs on first use, and again on every call while loading keeps
            // failing, because a failed load leaves mapping null.
            if (mapping == null || StringHelper.IsNullOrEmpty(connHelpSubfolder))
            {
                connHelpSubfolder = getLastHtmlSubfolder(LanguageUtil.getCurrentLanguage());
                loadMapping(LanguageUtil.getCurrentLanguage());
            }

            string url = null;
            if (mapping != null)
            {
                if (mapping.ContainsKey(errCode + "_" + vid + "_" + pid))
                {
                    url = mapping[errCode + "_" + vid + "_" + pid];
                }
                else if (mapping.ContainsKey(errCode + "_" + vid + "_*"))
                {
                    url = mapping[errCode + "_" + vid + "_*"];
                }
                else if (mapping.ContainsKey(errCode + "_*_*"))
                {
                    url = mapping[errCode + "_*_*"];
                }
                else if (mapping.ContainsKey("*_*_*"))
                {
                    url = mapping["*_*_*"];
                }
            }

            if (null == url)
            {
                return null;
            }
            else
            {
                // Links starting with http are returned as they are. Anything else is treated as
                // relative to the guide folder, joined to it, and has its backslashes turned into
                // forward slashes for use as a URL.
                if (!url.ToUpper().StartsWith("HTTP"))
                {
                    url = connHelpSubfolder + url;
                    url = url.Replace("\\", "/").Replace("/+", "/");
                }

                return url;
            }
        }

        /// <summary>
        /// 加载帮助手册文件
        /// </summary>
        /// <param name="langauge"></param>
        private static void loadMapping(string langauge)
        {
            // Reads map.json from the guide folder into mapping, computing the folder first if it
            // is still unset. The folder is normalized to backslashes here, and getErrUrl turns
            // them back into slashes when it builds URLs.
            if (StringHelper.IsNullOrEmpty(connHelpSubfolder))
            {
                connHelpSubfolder = getLastHtmlSubfolder(langauge);
            }
            connHelpSubfolder = connHelpSubfolder.Replace("/", @"\");
            Log.UserInfo("Help Guide subfolder " + connHelpSubfolder.ToString());
           
            string mapFilePath = connHelpSubfolder + "map.json";
            try
            {
                using (StreamReader file = File.OpenText(mapFilePath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    // The file must hold a top-level JSON array. Any other shape fails the cast
                    // and lands in the catch, as does a duplicate code_vid_pid key, because
                    // Dictionary.Add throws on it; either way mapping ends up null. If the array
                    // is reported empty, mapping keeps its previous value.
                    JArray array = (JArray)JToken.ReadFrom(reader);
                    if (!StringHelper.IsNullOrEmpty(array))
                    {
                        lstProblemUrl = ConvertJson.DeserializeJsonToList<ProblemUrl>(JsonConvert.SerializeObject(array));

                        mapping = new Dictionary<string, string>();
                        foreach (ProblemUrl item in lstProblemUrl)
                        {
                            mapping.Add(item.getCode() + "_" + item.getVid() + "_" + item.getPid(), item.getUrl());
                        }
                        // The intermediate list is dropped once the dictionary is built, so only
                        // mapping is kept.
                        lstProblemUrl = null;
                        array = null;
                    }
                } 
            }
            catch (Exception e)
            {
                Log.UserErr("Exception occurs while parsing file, Exception: " + e.ToString());
                lstProblemUrl = null;
                mapping = null;
            }
        }

        /// <summary>
        /// Returns the lastHtmlSubfolder of the config entry whose lang equals the argument
        /// exactly. Other outcomes are signalled by strings, not exceptions: "-1" when the missing
        /// config cannot be created, the help folder path right after creating it, "-2" when no
        /// entry matches, and "0" when reading or parsing fails.
        /// </summary>
        public static string getLastHtmlSubfolder(string langauge)
        {
            string configPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help";
            Log.UserInfo("Config path is [ " + configPath+" ]");
            string configFilePath;
            if (Form_Control.IsInternational())
            {
                configFilePath = configPath + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
            }
            else
            {
                configFilePath = configPath + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE;
            }
            if (!File.Exists(configFilePath))
            {
                // A freshly created default config points both languages at the help folder
                // itself, so that folder is returned directly.
                if (!initCfgFile())
                {
                    Log.UserErr("Failed to initialize.  " + configFilePath);
                    return "-1";
                }
                return configPath + Path.DirectorySeparatorChar;
            }    
            try
            {
                List<HtmlCfgInfo> cfgInfoArray = new List<HtmlCfgInfo>();
                using (StreamReader file = File.OpenText(configFilePath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    JArray array = (JArray)JToken.ReadFrom(reader);
                    if (!StringHelper.IsNullOrEmpty(array))
                    {  
                        cfgInfoArray = ConvertJson.DeserializeJsonToList<HtmlCfgInfo>(JsonConvert.SerializeObject(array));
                        array = null;
                    }
                }

                foreach (HtmlCfgInfo item in cfgInfoArray)
                {
                    // The first matching entry wins. Codes must match exactly, for example zh and
                    // not cn.
                    if (langauge.Equals(item.getLang()))
                    {
                        return item.getLastHtmlSubfolder();

                    }
                }
                return "-2";

            }
            catch (Exception e)
            {
                Log.UserErr("Exception occurs while parsing file, Exception: " + e.ToString());
                return "0";
            }
        }
        private static bool initCfgFile()
        {
            var configPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar+"help"+Path.DirectorySeparatorChar;
            string configFilePath;
            if (Form_Control.IsInternational())
            {
                configFilePath = configPath + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
            }
            else
            {
                configFilePath = configPath + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE;
            }
            if (!File.Exists(configFilePath))
            {
                try
                {
                    if (!Directory.Exists(configPath))
                    {
                        Directory.CreateDirectory(configPath);
                    }
                    // The empty file is created first and then opened for appending. Because the
                    // file is new, the appended JSON becomes its whole content.
                    File.Create(configFilePath).Close();
                    List<HtmlCfgInfo> cfgInfos = new List<HtmlCfgInfo>();
                    // The time "0" is the value Update compares with the server's time string to
                    // decide whether to download.
                    HtmlCfgInfo en_cfgInfo = new HtmlCfgInfo("en", "0", configPath, "1.0.0.1");
                    HtmlCfgInfo cn_cfgInfo = new HtmlCfgInfo("zh", "0", configPath, "1.0.0.1");
                    cfgInfos.Add(en_cfgInfo);
                    cfgInfos.Add(cn_cfgInfo);
                    string des = listToJsonArray(cfgInfos);

                    StreamWriter sw = new StreamWriter(configFilePath, true,Encoding.UTF8);
                    sw.Write(des);
                    sw.Flush();
                    sw.Close();
                    var imgPath = configPath + Path.DirectorySeparatorChar + "img";
                    if (!Directory.Exists(imgPath))
                    {
                        Directory.CreateDirectory(imgPath);
                    }
                }
                catch (Exception e)
                {
                    Log.UserErr("Exception occurs while creating file, Exception: " + e.ToString());
                    return false;
                }
                return true;
            }
            return true;
        }
        /// <summary>
        /// Serializes the entries back to the config format, with the keys lang, time,
        /// lastHtmlSubfolder and version, storing paths with forward slashes. Returns null if
        /// anything throws, for example on a null subfolder.
        /// </summary>
        private static string listToJsonArray(List<HtmlCfgInfo> lstCfgInfo)
        {
            try
            {
                JArray tmpJsonArray = new JArray();
                JObject tmpJsonObj = null;
                foreach (HtmlCfgInfo cfg in lstCfgInfo)
                {
                    tmpJsonObj = new JObject();
                    tmpJsonObj.Add("lang", cfg.getLang());
                    tmpJsonObj.Add("time", cfg.getTime());
                    tmpJsonObj.Add("lastHtmlSubfolder", cfg.getLastHtmlSubfolder().Replace("\\", "/").Replace("/+", "/"));
                    tmpJsonObj.Add("version", cfg.getVersion());
                    tmpJsonArray.Add(tmpJsonObj);
                    tmpJsonObj = null;
                }

                return JsonConvert.SerializeObject(tmpJsonArray);
            }
            catch (Exception e)
            {
                Log.UserErr("listToJsonArray error.  " + e.ToString());
                return null;
            }

        }
        /// <summary>
        /// Create files for zip file
        /// </summary>
        public static void CheckZipFilesExist()
        {
            // Copies the bundled help zips for this edition, from help\international or help\china
            // under the app folder, into the temp help\zip folder. Files already there are left
            // untouched, so a cached copy is only refreshed after it has been deleted, as
            // UnzipHelpPackage does.
            var zipFilePath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar + "zip";
            try
            {

                if (!Directory.Exists(zipFilePath))
                {
                    Directory.CreateDirectory(zipFilePath);
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Create the zip foloder error.  " + e.ToString());
                return;
            }
          
      
           
            string zipPathString;
            if (Form_Control.IsInternational())
            {
                zipPathString =  Constants.APP_RUN_PATH() + "help"+Path.DirectorySeparatorChar+"international";
                   
            }
            else
            {
                zipPathString = Constants.APP_RUN_PATH() + "help" + Path.DirectorySeparatorChar + "china";
            }

            // Creating the bundled folder when it is missing makes the copy loop run over an empty
            // folder instead of throwing.
            if (!Directory.Exists(zipPathString))
            {
                Directory.CreateDirectory(zipPathString);
            }
            Log.UserInfo("zipPathString: " + zipPathString);
            DirectoryInfo folder = new DirectoryInfo(zipPathString);
            //获取父目录下的所有文件名
            foreach (var file in folder.GetFiles("*.*"))
            {
                var _file = zipFilePath + Path.DirectorySeparatorChar + file.Name;
                if (!File.Exists(_file))
                {
                    try
                    {
                        // Only IOException is caught here, so one failed copy is logged and the
                        // remaining files are still copied.
                        FileOperate.FileCoppy(file.FullName, _file);
                        Log.UserInfo("copy file[ " + file.FullName + " ] into [ " + _file + " ].");
                    }
                    catch (IOException e)
                    {
                        Log.UserErr("copy file Exception.  " + e.ToString());
                    } 
                }
            }
        }

        /// <summary>
        /// Decompression
        /// </summary>
        /// <returns></returns>
        public static Boolean UnzipHelpPackage()
        {
            // Makes sure a guide is unpacked for the current language. Without a local config, it
            // copies the bundled config and unpacks the zip named by its guide path. With a
            // config, it unpacks only when the recorded folder is missing. A missing zip is logged
            // but still counts as success, while unpack or parsing errors return false.
            String baseDir = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help"+ Path.DirectorySeparatorChar ;
            if (!Directory.Exists(baseDir))
            {
                try
                {
                    Directory.CreateDirectory(baseDir);
                }
                catch (Exception e)
                {
                    Log.UserErr("unzipHelpPackage - mkdirs failed.  " + e.ToString());
                    return false;
                }
            }
            
            String configPath;
            if (Form_Control.IsInternational())
            {
                configPath = baseDir + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
            }else{
                configPath = baseDir + CONCFIG_FILE_HELP_GUIDE;
            }
            

            if (!File.Exists(configPath))
            {
                String lang = LanguageUtil.getCurrentLanguage();
                Log.UserInfo("Unpack help guide path: " + baseDir + " and langauge is " + lang);
                String srcCfg = Constants.APP_RUN_PATH() + "resource";
                String srcCfgPath;
                if (Form_Control.IsInternational())
                {
                    srcCfgPath = srcCfg + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;                    
                }else{
                    srcCfgPath = srcCfg + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE;   
                }
                          
                
                try
                {
                    FileOperate.FileCoppy(srcCfgPath, configPath);
                    List<HtmlCfgInfo> cfgInfoArray = new List<HtmlCfgInfo>();
                    using (StreamReader file = File.OpenText(configPath))
                    using (JsonTextReader reader = new JsonTextReader(file))
                    {
                        JArray array = (JArray)JToken.ReadFrom(reader);
                        if (!StringHelper.IsNullOrEmpty(array))
                        {
                            cfgInfoArray = ConvertJson.DeserializeJsonToList<HtmlCfgInfo>(JsonConvert.SerializeObject(array));
                        }
                    }

                    String subfolder = null;
                    foreach (HtmlCfgInfo item in cfgInfoArray)
                    {
                        // Unlike getLastHtmlSubfolder, this loop has no early exit, so the last
                        // matching entry wins.
                        if (lang.Equals(item.getLang()))
                        {
                            subfolder = item.getLastHtmlSubfolder();
                        }

                    }

                    // If no entry matches the language, subfolder stays null and this call throws,
                    // which the outer catch turns into false.
                    subfolder = subfolder.Replace("/", @"\");
                    // Recovers the package name from a path of the form help\X\X\, as written by
                    // Update. For example, C:\tmp\help\g1\g1\ splits into [C:, tmp, help, g1, g1,
                    // ""], so the second-to-last part g1 gives g1.zip. Cutting the final "g1\" (3
                    // characters) leaves C:\tmp\help\g1\, which becomes the unpack target.
                    string[] subfolder_array = subfolder.Split(Path.DirectorySeparatorChar);
                    String zipFile = subfolder_array[subfolder_array.Length - 2] + ".zip";
                    String zipPath = baseDir + "zip" + Path.DirectorySeparatorChar + zipFile;
                    String htmlDir = subfolder.Substring(0, subfolder.Length - subfolder_array[subfolder_array.Length - 2].Length - 1);
                    subfolder = htmlDir + Path.DirectorySeparatorChar;

                    // Deleting the cached zip first makes CheckZipFilesExist copy the bundled one
                    // afresh, since it never overwrites existing files.
                    FileOperate.FileDel(zipPath);

                    CheckZipFilesExist();

                  
                    // A missing zip is only logged, and the method still returns true.
                    if (!File.Exists(zipPath))
                    {
                        Log.UserErr("The zip package: { " + zipPath + " } does not exist!.");
                        return true;
                    }

                    try
                    {
                        SharpZip.UnpackFiles(zipPath, subfolder);
                    }
                    catch (Exception e)
                    {
                        Log.UserErr("Exception occurs while UnpackFiles.  " + e.ToString());
                        return false; 
                    } 
                        
                    
                    
                    // After a fresh unpack, the QR codes are created for every local IP address.
                    QRCoderEncoder.CreateAllQRCoder(Initialization.GetAllIpAddress());
                    return true;
                }
                catch (Exception e)
                {
                    Log.UserErr("unzipHelpPackage error.  " + e.ToString());
                    return false;
                }

            }
            else
            {
                try
                {
                    List<HtmlCfgInfo> cfgInfoArray = new List<HtmlCfgInfo>();
                    using (StreamReader file = File.OpenText(configPath))
                    using (JsonTextReader reader = new JsonTextReader(file))
                    {
                        JArray array = (JArray)JToken.ReadFrom(reader);
                        if (!StringHelper.IsNullOrEmpty(array))
                        {
                            cfgInfoArray = ConvertJson.DeserializeJsonToList<HtmlCfgInfo>(JsonConvert.SerializeObject(array));
                        }
                    }

                    String subfolder = null;
                    String lang = LanguageUtil.getCurrentLanguage();
                    foreach (HtmlCfgInfo item in cfgInfoArray)
                    {
                        if (lang.Equals(item.getLang()))
                        {
                            subfolder = item.getLastHtmlSubfolder();
                        }

                    }


                    if (null == subfolder)
                    {
                        Log.UserErr("Not found unzip path!");
                        return false;
                    }

                    
                    subfolder = subfolder.Replace("/", @"\");
                    // When the guide is already on disk, only the QR codes are refreshed, on a
                    // background task, so this call returns without waiting.
                    if (Directory.Exists(subfolder))
                    {
                        UpdateQRCorder();
                        return true;
                    }else{
                        Log.UserInfo("Unpack help guide path: " + baseDir + " and langauge is " + lang);
                        subfolder = subfolder.Replace("/", @"\");
                        // This uses the same path parsing as the first-run branch, but the cached
                        // zip is used as found, without deleting it or recopying the bundled one.
                        string[] subfolder_array = subfolder.Split(Path.DirectorySeparatorChar);
                        String zipFile = subfolder_array[subfolder_array.Length - 2] + ".zip";
                        String zipPath = baseDir + "zip" + Path.DirectorySeparatorChar + zipFile;
                        String htmlDir = subfolder.Substring(0, subfolder.Length - subfolder_array[subfolder_array.Length - 2].Length - 1);
                        subfolder = htmlDir + Path.DirectorySeparatorChar;

                       

                        if (!File.Exists(zipPath))
                        {
                            Log.UserErr("The zip package: " + zipPath + " does not exist!.");
                            return true;
                        }
                        try
                        {
                            SharpZip.UnpackFiles(zipPath, subfolder);
                        }
                        catch (Exception e)
                        {

                            Log.UserErr("Exception occurs while UnpackFiles(" + zipPath + "): " + e.ToString());
                            return false; 
                        }
                        
                        
                        QRCoderEncoder.CreateAllQRCoder(Initialization.GetAllIpAddress());
                        return true;
                    }
                    
                }
                catch (Exception e)
                {
                    Log.UserErr("unzipHelpPackage error.  " + e.ToString());
                    return false;
                }

            }
        }


        /// <summary>
        /// Starts a task that refreshes the QR codes for all local IP addresses and returns without
        /// waiting for it.
        /// </summary>
        private static void UpdateQRCorder() {
            new System.Threading.Tasks.Task(() =>
            {
                Log.UserInfo("Update QRCoder.");
                QRCoderEncoder.RefreshAllQRCoder(EvlaZo.InitEnviroment.Initialization.GetAllIpAddress());
            }).Start();
        }


        /// <summary>
        /// Clears the whole temp help folder when it holds the other edition's config. The next
        /// UnzipHelpPackage call then rebuilds it from this edition's bundled files.
        /// </summary>
        public static void CheckZipFileMatch()
        {
            String originalConfigPath;
            if (Form_Control.IsInternational())
            {
                originalConfigPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE;
                if (File.Exists(originalConfigPath))
                {
                    Log.UserWarning(originalConfigPath + "Currently client version is international, but file[" + originalConfigPath + "] is not international!");
                    FileOperate.DeleteFolder(Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help");
                }               
            }else{
                originalConfigPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
                if (File.Exists(originalConfigPath))
                {
                    Log.UserWarning(originalConfigPath + "Currently client version is china, but file[" + originalConfigPath + "] is not china!");
                    FileOperate.DeleteFolder(Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help");
                }   
            }   
        }

        /// <summary>
        /// 更新帮助手册文件
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="language"></param>
        /// <param name="pruducetVersion"></param>
        /// <param name="proxyIP"></param>
        /// <param name="porxyPort"></param>
        /// <returns></returns>
        public static bool Update(string productId, string language, string pruducetVersion, string proxyIP, int porxyPort)
        {
            // Checks the server for a newer guide and installs it. guideAttribute is the local
            // entry for the current UI language, read before anything changes, and its time
            // decides whether a download is needed. The server is sent cn where the local config
            // uses zh, and a cn argument is stored locally as zh.
            HtmlCfgInfo guideAttribute = GetGuideAttributeInAppdataPath();
            ConnGuidePackInfo connGuidePackInfo = HttpClient.NeedUpdate(productId, language.Equals("zh") ? "cn" : language, pruducetVersion, proxyIP, porxyPort);
            String updateLanguage;
            if (language.Equals("cn"))
            {
                updateLanguage = "zh";
            }
            else
            {
                updateLanguage = language;
            }
            // The error-code map for the updated language is loaded before the server reply is
            // checked, so getErrUrl has a map even when the update fails.
            loadMapping(updateLanguage);

            // With no reply or an offline package, the current folder is reread from the config
            // and false is returned.
            if (connGuidePackInfo == null || !connGuidePackInfo.online)
            {
                Log.UserErr("Failed to get Connect Guide Package Infomation!");
                connHelpSubfolder = getLastHtmlSubfolder(updateLanguage);
                return false;
            }

            // Matching time strings mean the installed guide is current, so true is returned and
            // nothing is downloaded.
            if (guideAttribute != null && connGuidePackInfo.getTime().Trim().Equals(guideAttribute.getTime()))
            {
                return true;
            }

            Log.UserInfo("Check help guide html content: url " + connGuidePackInfo.getUrl() + ", version " + connGuidePackInfo.getVersion() + ", time " + connGuidePackInfo.getTime() +
                            ", online " + connGuidePackInfo.isOnline().ToString() + ", update language " + language + ", local language " + updateLanguage + ".");

            String htmlFolder = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar;
            String htmlZipDir = htmlFolder + "zip";
            String subfolder = connGuidePackInfo.getUrl().Trim();
            // The package name is the last URL segment without .zip. For example, .../g2.zip gives
            // g2, which is unpacked into help\g2\ and is expected to produce help/g2/g2/.
            subfolder = subfolder.Substring(subfolder.LastIndexOf("/") + 1);
            subfolder = subfolder.Replace(".zip", "");
            String subfolderPath = htmlFolder + subfolder + Path.DirectorySeparatorChar;
            String lastHtmlSubFolderString = htmlFolder + subfolder + Path.DirectorySeparatorChar + subfolder + Path.DirectorySeparatorChar;   
            lastHtmlSubFolderString = lastHtmlSubFolderString.Replace(@"\", @"/");
            // If that path equals the guide now in use, the package goes into g2.1 instead, so the
            // unpack step below does not delete the folder being served.
            if (lastHtmlSubFolderString.Equals(connHelpSubfolder.Replace(@"\", @"/")))
            {
                subfolderPath = htmlFolder + subfolder + ".1" + Path.DirectorySeparatorChar;
                lastHtmlSubFolderString = htmlFolder + subfolder + ".1" + Path.DirectorySeparatorChar + subfolder + Path.DirectorySeparatorChar;
            }
            if (!Directory.Exists(htmlZipDir))
            {
                Directory.CreateDirectory(htmlZipDir);
            }
            String fileName;
            try
            {
                Log.UserInfo("Download help url: " + connGuidePackInfo.getUrl() + ", htmlZipDir: " + htmlZipDir + ", attributeLangeage " + updateLanguage + ".");
                // The file is saved in help\zip under the last segment of its URL, which is where
                // its MD5 is read from next.
                HttpClient.DownloadFile(connGuidePackInfo.getUrl(), htmlZipDir, proxyIP, porxyPort);
                String md5 = connGuidePackInfo.getMd5();
                String URL = connGuidePackInfo.getUrl();
                fileName = URL.Substring(URL.LastIndexOf("/") + 1);
                String localMd5 = FileManager.GetMD5HashFromFile(htmlZipDir + Path.DirectorySeparatorChar + fileName);
                // Hashes are compared case-insensitively, and only when both exist. A mismatch
                // returns false and leaves the config unchanged.
                if (md5 != null && localMd5 != null)
                {
                    md5 = md5.ToLower();
                    localMd5 = localMd5.ToLower();
                    if (!md5.Equals(localMd5))
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Download file(" + connGuidePackInfo.getUrl() + ") error:" + e.Message);
                return false;
            }

            try
            {
                // The target is cleared first so that no files from an earlier package with the
                // same name remain.
                if (Directory.Exists(subfolderPath))
                {
                    Directory.Delete(subfolderPath, true);
                }
                SharpZip.UnpackFiles(htmlZipDir + Path.DirectorySeparatorChar + fileName, subfolderPath);
            }
            catch (Exception e)
            {
                Log.UserErr("Unpack file(" + htmlZipDir + Path.DirectorySeparatorChar + fileName + ") error:" + e.Message);
                return false;
            }
            // The config is updated only when the unpack produced the expected nested folder.
            // Otherwise false is returned and the previous guide stays recorded.
            if (Directory.Exists(lastHtmlSubFolderString))
            {
                // If success, update html.cfg
                UpdateHtmlCfg(updateLanguage, connGuidePackInfo.time, lastHtmlSubFolderString, connGuidePackInfo.version);
                QRCoderEncoder.CreateAllQRCoder(Initialization.GetAllIpAddress());
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rewrites the edition's config with the new time, folder and version for every entry
        /// whose lang equals the argument. Entries for other languages are written back as read,
        /// and if none matches the file is rewritten unchanged. Returns false if reading or writing
        /// throws, including when the config is missing.
        /// </summary>
        private static bool UpdateHtmlCfg(String langauge, String ttime, String subfolder, String version)
        {
            String dirPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar +"help"+ Path.DirectorySeparatorChar;
            String configPath;
            if (Form_Control.IsInternational())
            {
                configPath = dirPath + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
            }else{
                configPath = dirPath + CONCFIG_FILE_HELP_GUIDE;
            }

            try
            {
                List<HtmlCfgInfo> cfgInfoArray = new List<HtmlCfgInfo>();
                using (StreamReader file = File.OpenText(configPath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    JArray array = (JArray)JToken.ReadFrom(reader);
                    if (!StringHelper.IsNullOrEmpty(array))
                    {
                        cfgInfoArray = ConvertJson.DeserializeJsonToList<HtmlCfgInfo>(JsonConvert.SerializeObject(array));
                    }
                }

                foreach (HtmlCfgInfo item in cfgInfoArray)
                {
                    if (langauge.Equals(item.getLang()))
                    {
                        item.setTime(ttime);
                        item.setLastHtmlSubfolder(subfolder);
                        item.setVersion(version);
                    }
                }

                String contents = listToJsonArray(cfgInfoArray);
                String currentLanguage = LanguageUtil.getCurrentLanguage();
                Log.UserInfo("Update html-cfg content: " + contents + ", currently langauge: " + currentLanguage + ", update attribute langauge: " + langauge + ".");
                // The file is truncated and then rewritten as UTF-8 without a byte order mark.
                File.WriteAllText(configPath, string.Empty, new UTF8Encoding(false));
                StreamWriter sw = new StreamWriter(configPath, false, new UTF8Encoding(false));
                sw.Write(contents);
                sw.Flush();
                sw.Close();
            }
            catch (Exception e)
            {
                Log.UserErr("Exception occurs while creating file(" + configPath + "):" + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the config entry for the current UI language. It returns null when there is no
        /// such entry, when reading fails, or when the config had to be created, so a freshly
        /// created default is never returned.
        /// </summary>
        private static HtmlCfgInfo GetGuideAttributeInAppdataPath()
        {
            String dirPath = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar;
            String configPath;
            if (Form_Control.IsInternational())
            {
                configPath = dirPath + CONCFIG_FILE_HELP_GUIDE_INTERNATIONAL;
            }else{
                configPath = dirPath + CONCFIG_FILE_HELP_GUIDE;
            }
            if (!File.Exists(configPath))
            {
                if (!initCfgFile())
                {
                    Log.UserErr("Failed to initialize " + configPath + "!");
                    return null;
                }
                return null;
            }
            try
            {
                List<HtmlCfgInfo> cfgInfoArray = new List<HtmlCfgInfo>();
                using (StreamReader file = File.OpenText(configPath))
                using (JsonTextReader reader = new JsonTextReader(file))
                {
                    JArray array = (JArray)JToken.ReadFrom(reader);
                    if (!StringHelper.IsNullOrEmpty(array))
                    { 
                        cfgInfoArray = ConvertJson.DeserializeJsonToList<HtmlCfgInfo>(JsonConvert.SerializeObject(array));
                    }
                }

                String currentLanguage = LanguageUtil.getCurrentLanguage();
                foreach (HtmlCfgInfo item in cfgInfoArray)
                {
                    if (currentLanguage.Equals(item.getLang()))
                    {
                        return item;
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("Get guide attribute from file(" + configPath + "): " + e.Message);
                return null;
            }

            return null;
        }


    }
}
