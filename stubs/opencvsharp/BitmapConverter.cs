// Stand-in for the OpenCvSharp4.Extensions package (OpenCvSharp.Extensions.BitmapConverter), which
// is not served here. It holds only what SmartMatchPictures uses: BitmapConverter.ToMat(Bitmap)
// and the same method as the extension bitmap.ToMat(). Compiled into the program (src/EvlaZo.csproj).
using System.Drawing;
using System.Drawing.Imaging;

namespace OpenCvSharp.Extensions
{
    public static class BitmapConverter
    {
        /// <summary>
        /// Copies the bitmap into a new 4-channel Mat (CV_8UC4, B G R A per pixel, as GDI+ keeps
        /// Format32bppArgb). Other pixel formats are converted to Format32bppArgb first.
        /// </summary>
        public static Mat ToMat(this Bitmap src)
        {
            Rectangle rect = new Rectangle(0, 0, src.Width, src.Height);
            Bitmap bitmap = src.PixelFormat == PixelFormat.Format32bppArgb ? src : src.Clone(rect, PixelFormat.Format32bppArgb);
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // The Mat made on the locked rows only borrows them; Clone gives it its own copy.
                using (Mat rows = Mat.FromPixelData(src.Height, src.Width, MatType.CV_8UC4, data.Scan0, data.Stride))
                {
                    return rows.Clone();
                }
            }
            finally
            {
                bitmap.UnlockBits(data);
                if (bitmap != src)
                {
                    bitmap.Dispose();
                }
            }
        }
    }
}
