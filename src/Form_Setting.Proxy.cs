/*
 * Adds a static proxy-and-port string, initially empty, to the settings form.
 */
using System.Windows.Forms;
using EvlaZo.AppCenter.Event;

namespace EvlaZo
{
    public partial class Form_Setting : Form, ITGWebUserVipForShowMouseOnMoblie
    {
        private static string proxyAndPort = "";
    }
}
