using System;
using System.IO;
using QRCoder;
using EvlaZo.Common;

namespace EvlaZo.QRCoderControler
{
    /// <summary>
    /// 电脑 IP 地址的二维码：连接指引页面显示，手机扫码后通过 WiFi 连接这台电脑。
    /// One PNG per address, TG_TEMP_PATH\help\img\qrcode_N.png (N = position in the list), holding
    /// the address as text.
    /// </summary>
    public class QRCoderEncoder
    {
        public static string QRCODER_IMG_PATH = Constants.TG_TEMP_PATH + Path.DirectorySeparatorChar + "help" + Path.DirectorySeparatorChar + "img";
        public const string QRCODER_IMG_PREFIX = "qrcode_";

        /// <summary>
        /// Writes the image of every address in ips ("ip1|ip2"), replacing images of the same name.
        /// </summary>
        public static void CreateAllQRCoder(string ips)
        {
            try
            {
                if (!Directory.Exists(QRCODER_IMG_PATH))
                {
                    Directory.CreateDirectory(QRCODER_IMG_PATH);
                }
                string[] ipArray = ips.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ipArray.Length; i++)
                {
                    using (QRCodeGenerator generator = new QRCodeGenerator())
                    using (QRCodeData data = generator.CreateQrCode(ipArray[i], QRCodeGenerator.ECCLevel.Q))
                    using (PngByteQRCode code = new PngByteQRCode(data))
                    {
                        File.WriteAllBytes(QRCODER_IMG_PATH + Path.DirectorySeparatorChar + QRCODER_IMG_PREFIX + i + ".png", code.GetGraphic(10));
                    }
                }
                Log.UserInfo("QRCoder - created " + ipArray.Length + " image(s) for [ " + ips + " ].");
            }
            catch (Exception e)
            {
                Log.UserErr("QRCoder - create error.  " + e.ToString());
            }
        }

        /// <summary>
        /// The addresses changed: removes the old images, then writes the new ones.
        /// </summary>
        public static void RefreshAllQRCoder(string ips)
        {
            try
            {
                if (Directory.Exists(QRCODER_IMG_PATH))
                {
                    foreach (string file in Directory.GetFiles(QRCODER_IMG_PATH, QRCODER_IMG_PREFIX + "*.png"))
                    {
                        File.Delete(file);
                    }
                }
            }
            catch (Exception e)
            {
                Log.UserErr("QRCoder - delete error.  " + e.ToString());
            }
            CreateAllQRCoder(ips);
        }
    }
}
