/*
 * Carries the proxy address and port that HttpClient's request methods pass to WebProxy; a null
 * proxyIP, as the default constructor leaves it, is what those methods treat as no proxy.
 */
namespace EvlaZo.Http.Client
{
    public class ProxySettings
    {
        public string proxyIP = null;
        public int proxyPort = 0;
        public ProxySettings()
        {
        }
        public ProxySettings(string proxyIP, int proxyPort)
        {
            this.proxyIP = proxyIP;
            this.proxyPort = proxyPort;
        }


        public string getProxyIP()
        {
            return proxyIP;
        }

        public void setProxyIP(string proxyIP)
        {
            this.proxyIP = proxyIP;
        }

        public int getProxyPort()
        {
            return proxyPort;
        }

        public void setProxyPort(int proxyPort)
        {
            this.proxyPort = proxyPort;
        }

    }
}
