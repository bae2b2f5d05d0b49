using System;

namespace EvlaZo.Main.Help
{
    /// <summary>
    /// One entry of html.cfg / html_international.cfg: the connection guide pack in use for a
    /// language. Read and written as JSON with the keys lang, time, lastHtmlSubfolder, version.
    /// </summary>
    class HtmlCfgInfo
    {
        public String lang = null;
        public String time = null;
        /// <summary>The folder holding the pack's pages and map.json, with a trailing separator.</summary>
        public String lastHtmlSubfolder = null;
        public String version = null;

        public HtmlCfgInfo(String lang, String time, String lastHtmlSubfolder, String version)
        {
            this.lang = lang;
            this.time = time;
            this.lastHtmlSubfolder = lastHtmlSubfolder;
            this.version = version;
        }

        public String getLang()
        {
            return lang;
        }
        public String getTime()
        {
            return time;
        }
        public void setTime(String time)
        {
            this.time = time;
        }
        public String getLastHtmlSubfolder()
        {
            return lastHtmlSubfolder;
        }
        public void setLastHtmlSubfolder(String lastHtmlSubfolder)
        {
            this.lastHtmlSubfolder = lastHtmlSubfolder;
        }
        public String getVersion()
        {
            return version;
        }
        public void setVersion(String version)
        {
            this.version = version;
        }
    }
}
