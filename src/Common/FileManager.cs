/*
 * Hashes a file's contents with MD5 into a lower-case hex string. It returns null instead of
 * throwing when the file cannot be opened or read, so callers must check for null before
 * comparing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvlaZo.Common
{
    public class FileManager
    {
        /// <summary>
        /// MD5 of the file as lower-case hex, or null when the file cannot be read.
        /// </summary>
        public static string GetMD5HashFromFile(string fileName)
        {
            try
            {
                using (FileStream file = File.OpenRead(fileName))
                using (MD5 md5 = MD5.Create())
                {
                    byte[] hash = md5.ComputeHash(file);
                    StringBuilder sb = new StringBuilder();
                    foreach (byte b in hash)
                    {
                        // "x2" pads each byte to two digits, so byte 0x0A gives "0a" and the
                        // result is always 32 characters.
                        sb.Append(b.ToString("x2"));
                    }
                    return sb.ToString();
                }
            }
            catch (Exception e)
            {
                Log.UserErr("GetMD5HashFromFile - [ " + fileName + " ] failed.  " + e.Message);
                return null;
            }
        }
    }
}
