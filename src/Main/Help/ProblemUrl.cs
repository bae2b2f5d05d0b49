/*
 * Holds a code, a url, and pid and vid strings as one record, with pid and vid set to "*" when
 * they are not supplied. The fields are public and are also wrapped by get and set methods, so
 * both routes read and write the same values.
 */
using System;

namespace EvlaZo.Main.Help
{
    class ProblemUrl
    {
        public String code = null;
        public String url = null;
        /// <summary>
        /// The "*" defaults also apply to the parameterless constructor, which leaves code and url
        /// null until they are set.
        /// </summary>
        public String pid = "*";
        public String vid = "*";

        public ProblemUrl() { }

        public ProblemUrl(String code, String url)
        {
            this.code = code;
            this.url = url;
            pid = "*";
            vid = "*";
        }

        /// <summary>
        /// Stores pid and vid exactly as passed, including null, with no fallback to "*".
        /// </summary>
        public ProblemUrl(String code, String url, String pid, String vid)
        {
            this.code = code;
            this.url = url;
            this.pid = pid;
            this.vid = vid;
        }

        public String getCode()
        {
            return code;
        }
        public void setCode(String code)
        {
            this.code = code;
        }
        public String getUrl()
        {
            return url;
        }
        public void setUrl(String url)
        {
            this.url = url;
        }
        public String getPid()
        {
            return pid;
        }
        public void setPid(String pid)
        {
            this.pid = pid;
        }
        public String getVid()
        {
            return vid;
        }
        public void setVid(String vid)
        {
            this.vid = vid;
        }

    }
}
