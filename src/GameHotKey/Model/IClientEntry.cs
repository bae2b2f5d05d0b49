/*
 * isConnected returns a private flag that starts as true and is never changed in this class.
 */
namespace EvlaZo.GameHotKey.Model
{
    public class IClientEntry {


        public bool isConnected() {
            return connected;
        }

        private bool connected = true;
    }
}
