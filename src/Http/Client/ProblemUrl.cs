/*
 * Pairs a problem code with a help URL, optionally narrowed by pid and vid values. The no-argument
 * and two-argument constructors leave pid and vid as "*", while the four-argument one stores
 * whatever it is given, null included. The fields are public, so the accessors are interchangeable
 * with direct access.
 */
using System;

namespace EvlaZo.Http.Client
{
    class ProblemUrl
    {

        public String code = null;

        public String url = null;

        public String pid = "*";
        public String vid = "*";

        public ProblemUrl()
        {
        }

        public ProblemUrl(String code, String url)
        {
            this.code = code;
            this.url = url;
            this.pid = "*";
            this.vid = "*";
        }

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
