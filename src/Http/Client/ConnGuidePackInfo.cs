/*
 * Holds one update-check answer for the connection guide pack: where to fetch it, whether it is
 * marked online, and a time, a version and an md5 string. HttpClient.NeedUpdate fills it through
 * the setters from the server's JSON result. The fields are public, so the get/set pairs and
 * direct field access are interchangeable.
 */
namespace EvlaZo.Http.Client
{
    class ConnGuidePackInfo
    {
        public string url = null;
        public bool online = false;
        public string time = null;
        public string md5 = null;
        public string version = null;
        /// <summary>
        /// md5 is not taken here and stays null until setMd5 is called.
        /// </summary>
        public ConnGuidePackInfo(string url, bool online, string time, string version)
        {
            this.url = url;
            this.online = online;
            this.time = time;
            this.version = version;
        }

        public ConnGuidePackInfo()
        {

        }

        public string getUrl()
        {
            return url;
        }

        public void setUrl(string url)
        {
            this.url = url;
        }

        public bool isOnline()
        {
            return online;
        }

        public void setOnline(bool online)
        {
            this.online = online;
        }

        public string getTime()
        {
            return time;
        }

        public void setTime(string time)
        {
            this.time = time;
        }

        public string getMd5()
        {
            return md5;
        }

        public void setMd5(string md5)
        {
            this.md5 = md5;
        }

        public string getVersion()
        {
            return version;
        }

        public void setVersion(string version)
        {
            this.version = version;
        }

    }
}
