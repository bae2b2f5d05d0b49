using System;
using System.IO;
using System.Net;
using System.Text;

namespace EvlaZo.Common
{
    public class HttpHelper
    {
        /// <summary>
        /// POSTs the JSON text and returns the response body, or null on any failure (callers
        /// retry on null).
        /// </summary>
        public static string HttpPost(string url, string json, int timeoutMs)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.ContentType = "application/json; charset=utf-8";
                request.Timeout = timeoutMs;
                request.ReadWriteTimeout = timeoutMs;
                byte[] data = Encoding.UTF8.GetBytes(json ?? "");
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                Log.UserErr("HttpPost - request [ " + url + " ] failed.  " + e.Message);
                return null;
            }
        }
    }
}
