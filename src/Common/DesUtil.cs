namespace EvlaZo.Common
{
    /// <summary>
    /// DES with Base64, matching the server's scheme. The DES key is not in the source tree, so
    /// nothing here encrypts or decrypts: Encrypt and Decrypt return "" and checkCode returns
    /// false, and the paths that need them stay closed.
    /// </summary>
    public class DesUtil
    {
        public static string Encrypt(string text)
        {
            return "";
        }

        public static string Decrypt(string text)
        {
            return "";
        }

        public static bool checkCode(string text)
        {
            return false;
        }
    }
}
