/*
 * Finds a small template image inside a larger screen image with OpenCV template matching, and
 * captures that screen from a connected device. RefreshImageSize records the device picture size
 * and raises a flag. The next ScreenIntToMat call then rebuilds the capture buffers through
 * InitImageData and switchToMobileLoc, copies raw 4-byte pixels from the connection into a bitmap,
 * and scales the frame to a size whose short side is 720. StartImageSeek converts both images to
 * grayscale, can run one of nine paired filters on both, and reports the best-matching position if
 * its score beats a threshold. Intermediate Mats are cached fields that getters create lazily and
 * every call reuses, so a returned Mat is overwritten by later calls until ReleaseAndClearMat
 * frees them.
 */
using OpenCvSharp;
using OpenCvSharp.Extensions;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using EvlaZo.Common;
using static EvlaZo.ConnectionLogic.Connection;
using EvlaZo.GameHotKey.Control;
using Point = System.Drawing.Point;

namespace EvlaZo.GameHotKey.Smartkeys
{
    /// <summary>
    /// Every method writes into the same cached fields, so two overlapping calls on one instance
    /// share and overwrite each other's buffers.
    /// </summary>
    public class SmartMatchPictures
    {
        /// <summary>
        /// Device picture width as set by RefreshImageSize; once switchToMobileLoc runs it holds
        /// the scaled width instead.
        /// </summary>
        private int m_screen_w;

        private int m_screen_h;

        /// <summary>
        /// Inputs to MatchTemplate; they point either at a grayscale copy or at one of the tempBig
        /// or tempSma Mats, so releasing them also releases that same shared object.
        /// </summary>
        private Mat bigMatTemp = null;

        private Mat smallMatTemp = null;

        /// <summary>
        /// Score map written by MatchTemplate, one float per candidate top-left position of the
        /// template.
        /// </summary>
        private Mat resultMatTemp = null;

        /// <summary>
        /// Mask passed to MatchTemplate when useMask is set and the mode accepts one; its getter
        /// creates it empty.
        /// </summary>
        private Mat maskMatTemp = null;

        /// <summary>
        /// Last match position, stored as the top-left corner of the matched template window in
        /// full-frame coordinates.
        /// </summary>
        private Point centerPoint = Point.Empty;

        /// <summary>
        /// Anchor (-1,-1) makes Erode and Dilate centre the kernel on each pixel.
        /// </summary>
        private OpenCvSharp.Point coPoint = new OpenCvSharp.Point(-1, -1);

        /// <summary>
        /// 2x2 box used by the Blur filters.
        /// </summary>
        private OpenCvSharp.Size coSize = new OpenCvSharp.Size(2, 2);

        /// <summary>
        /// Scratch outputs for the screen-side filters; A to E let the multistep filters keep each
        /// stage in its own Mat.
        /// </summary>
        private Mat tempBigMatA = null;

        private Mat tempBigMatB = null;

        private Mat tempBigMatC = null;

        private Mat tempBigMatD = null;

        private Mat tempBigMatE = null;

        /// <summary>
        /// Scratch outputs for the template-side filters, kept apart from the screen-side ones so
        /// both results of one StartImageSeek call exist at once.
        /// </summary>
        private Mat tempSmaMatA = null;

        private Mat tempSmaMatB = null;

        private Mat tempSmaMatC = null;

        private Mat tempSmaMatD = null;

        private Mat tempSmaMatE = null;

        /// <summary>
        /// 3x3 elliptical kernel for the high-ranking filters.
        /// </summary>
        private Mat elementA = null;

        /// <summary>
        /// 3x3 rectangular kernel for erosion and dilation.
        /// </summary>
        private Mat elementB = null;

        private GameControlMode m_controlMode = null;

        /// <summary>
        /// Target size for the captured frame, set by switchToMobileLoc; default while no capture
        /// is set up.
        /// </summary>
        private OpenCvSharp.Size m_screenHandleSize = default(OpenCvSharp.Size);

        /// <summary>
        /// Raw capture buffer of width*height*4 bytes at the device picture size, filled by
        /// GetScreenData.
        /// </summary>
        private byte[] m_screenPicByte = null;

        private Bitmap m_screenBitmap = null;

        private BitmapData m_screenBitmapData = null;

        private Rectangle m_screenRect = Rectangle.Empty;

        /// <summary>
        /// True means the capture buffers must be rebuilt from ScreenWidth and ScreenHeight on the
        /// next ScreenIntToMat call; starts true and RefreshImageSize sets it again.
        /// </summary>
        private bool m_screenPauseFlag = true;

        /// <summary>
        /// Resized frame that ScreenIntToMat hands out; callers receive this shared Mat, so the
        /// next capture overwrites it and ClearImageData frees it.
        /// </summary>
        private Mat m_ReSize = null;

        public SmartMatchPictures(GameControlMode controlMode)
        {
            m_controlMode = controlMode;
            // Without a connection object the sizes stay zero, and capture returns null until
            // RefreshImageSize is called with non-zero values.
            if (controlMode.getMainFrame().getConnectionLogic() != null)
            {
                RefreshImageSize(controlMode.getMainFrame().getConnectionLogic().getImageWidth, controlMode.getMainFrame().getConnectionLogic().getImageHeight);
            }
        }

        public Point getCenterPoint()
        {
            if (Point.Empty == centerPoint)
            {
                centerPoint = default(Point);
            }
            return centerPoint;
        }

        public void setCenterPoint(Point centerPoint)
        {
            this.centerPoint = centerPoint;
        }

        /// <summary>
        /// Releases each cached Mat and nulls it so the getters build fresh ones on demand, then
        /// drops the capture buffers. The pause flag is not raised here, so ScreenIntToMat returns
        /// null afterwards until RefreshImageSize is called again.
        /// </summary>
        public void ReleaseAndClearMat()
        {
            if (bigMatTemp != null)
            {
                bigMatTemp.Release();
                bigMatTemp = null;
            }
            if (smallMatTemp != null)
            {
                smallMatTemp.Release();
                smallMatTemp = null;
            }
            if (resultMatTemp != null)
            {
                resultMatTemp.Release();
                resultMatTemp = null;
            }
            if (maskMatTemp != null)
            {
                maskMatTemp.Release();
                maskMatTemp = null;
            }
            if (tempBigMatA != null)
            {
                tempBigMatA.Release();
                tempBigMatA = null;
            }
            if (tempBigMatB != null)
            {
                tempBigMatB.Release();
                tempBigMatB = null;
            }
            if (tempBigMatC != null)
            {
                tempBigMatC.Release();
                tempBigMatC = null;
            }
            if (tempBigMatD != null)
            {
                tempBigMatD.Release();
                tempBigMatD = null;
            }
            if (tempBigMatE != null)
            {
                tempBigMatE.Release();
                tempBigMatE = null;
            }
            if (tempSmaMatA != null)
            {
                tempSmaMatA.Release();
                tempSmaMatA = null;
            }
            if (tempSmaMatB != null)
            {
                tempSmaMatB.Release();
                tempSmaMatB = null;
            }
            if (tempSmaMatC != null)
            {
                tempSmaMatC.Release();
                tempSmaMatC = null;
            }
            if (tempSmaMatD != null)
            {
                tempSmaMatD.Release();
                tempSmaMatD = null;
            }
            if (tempSmaMatE != null)
            {
                tempSmaMatE.Release();
                tempSmaMatE = null;
            }
            if (elementA != null)
            {
                elementA.Release();
                elementA = null;
            }
            if (elementB != null)
            {
                elementB.Release();
                elementB = null;
            }
            ClearImageData();
        }

        /// <summary>
        /// Each pixel p becomes 0.5p + 0.5p + 0.5, that is p + 0.5, before conversion back to the
        /// source depth; the result lands in tempBigMatA.
        /// </summary>
        private Mat BigMeanWeightMat(Mat bigMat)
        {
            Cv2.AddWeighted(bigMat, 0.5, bigMat, 0.5, 0.5, getTempBigMatA());
            return getTempBigMatA();
        }

        /// <summary>
        /// Same as the screen-side version but into tempSmaMatA, so the template result does not
        /// overwrite the screen result.
        /// </summary>
        private Mat SmaMeanWeightMat(Mat smaMat)
        {
            Cv2.AddWeighted(smaMat, 0.5, smaMat, 0.5, 0.5, getTempSmaMatA());
            return getTempSmaMatA();
        }

        /// <summary>
        /// Inverts every bit, so for 8-bit input a pixel of 30 becomes 225.
        /// </summary>
        private Mat BigInvertedMat(Mat bigMat)
        {
            Cv2.BitwiseNot(bigMat, getTempBigMatA());
            return getTempBigMatA();
        }

        private Mat SmaInvertedMat(Mat smaMat)
        {
            Cv2.BitwiseNot(smaMat, getTempSmaMatA());
            return getTempSmaMatA();
        }

        /// <summary>
        /// Dilates with the 3x3 ellipse, zeroes every pixel not above 150 and keeps the rest, then
        /// computes 1.4x + 0.9 with saturation. For example 150 becomes 0, 160 becomes about 225,
        /// and 200 clips to 255. Each stage writes its own scratch Mat, A then B then C.
        /// </summary>
        private Mat BigHighRankingMat(Mat bigMat)
        {
            Cv2.MorphologyEx(bigMat, getTempBigMatA(), MorphTypes.Dilate, getElementA());
            Cv2.Threshold(getTempBigMatA(), getTempBigMatB(), 150.0, 255.0, ThresholdTypes.Tozero);
            Cv2.AddWeighted(getTempBigMatB(), 0.5, getTempBigMatB(), 0.9, 0.9, getTempBigMatC());
            return getTempBigMatC();
        }

        private Mat SmaHighRankingMat(Mat smaMat)
        {
            Cv2.MorphologyEx(smaMat, getTempSmaMatA(), MorphTypes.Dilate, getElementA());
            Cv2.Threshold(getTempSmaMatA(), getTempSmaMatB(), 150.0, 255.0, ThresholdTypes.Tozero);
            Cv2.AddWeighted(getTempSmaMatB(), 0.5, getTempSmaMatB(), 0.9, 0.9, getTempSmaMatC());
            return getTempSmaMatC();
        }

        /// <summary>
        /// Replaces each pixel with the mean of a 2x2 box.
        /// </summary>
        private Mat BigBlurMat(Mat bigMat)
        {
            Cv2.Blur(bigMat, getTempBigMatA(), coSize);
            return getTempBigMatA();
        }

        private Mat SmaBlurMat(Mat smaMat)
        {
            Cv2.Blur(smaMat, getTempSmaMatA(), coSize);
            return getTempSmaMatA();
        }

        /// <summary>
        /// Erosion keeps the minimum of each pixel's 3x3 neighbourhood, shrinking bright regions.
        /// </summary>
        private Mat BigCorrosionMat(Mat bigMat)
        {
            Cv2.Erode(bigMat, getTempBigMatA(), getElementB(), coPoint);
            return getTempBigMatA();
        }

        private Mat SmaCorrosionMat(Mat smaMat)
        {
            Cv2.Erode(smaMat, getTempSmaMatA(), getElementB(), coPoint);
            return getTempSmaMatA();
        }

        /// <summary>
        /// Dilation keeps the maximum of each pixel's 3x3 neighbourhood, growing bright regions.
        /// </summary>
        private Mat BigExpansionMat(Mat bigMat)
        {
            Cv2.Dilate(bigMat, getTempBigMatA(), getElementB(), coPoint);
            return getTempBigMatA();
        }

        private Mat SmaExpansionMat(Mat smaMat)
        {
            Cv2.Dilate(smaMat, getTempSmaMatA(), getElementB(), coPoint);
            return getTempSmaMatA();
        }

        /// <summary>
        /// Horizontal and vertical Sobel derivatives are taken as 32-bit floats so negative slopes
        /// are not clipped, turned into 8-bit absolute values, then blended as 0.5*gx + 0.5*gy +
        /// 10. A pixel with gx 100 and gy 40 becomes 80.
        /// </summary>
        private Mat BigGradientMat(Mat bigMat)
        {
            Cv2.Sobel(bigMat, getTempBigMatA(), MatType.CV_32F, 1, 0);
            Cv2.Sobel(bigMat, getTempBigMatB(), MatType.CV_32F, 0, 1);
            Cv2.ConvertScaleAbs(getTempBigMatA(), getTempBigMatC(), 1.0, 0.0);
            Cv2.ConvertScaleAbs(getTempBigMatB(), getTempBigMatD(), 1.0, 0.0);
            Cv2.AddWeighted(getTempBigMatC(), 0.5, getTempBigMatD(), 0.5, 10.0, getTempBigMatE());
            return getTempBigMatE();
        }

        private Mat SmaGradientMat(Mat smaMat)
        {
            Cv2.Sobel(smaMat, getTempSmaMatA(), MatType.CV_32F, 1, 0);
            Cv2.Sobel(smaMat, getTempSmaMatB(), MatType.CV_32F, 0, 1);
            Cv2.ConvertScaleAbs(getTempSmaMatA(), getTempSmaMatC(), 1.0, 0.0);
            Cv2.ConvertScaleAbs(getTempSmaMatB(), getTempSmaMatD(), 1.0, 0.0);
            Cv2.AddWeighted(getTempSmaMatC(), 0.5, getTempSmaMatD(), 0.5, 10.0, getTempSmaMatE());
            return getTempSmaMatE();
        }

        /// <summary>
        /// Pixels at or below 140 become 0 and brighter ones keep their value, so the output still
        /// has grey levels above 140.
        /// </summary>
        private Mat BigBinarizationAllMat(Mat bigMat)
        {
            Cv2.Threshold(bigMat, getTempBigMatA(), 140.0, 255.0, ThresholdTypes.Tozero);
            return getTempBigMatA();
        }

        private Mat SmaBinarizationAllMat(Mat smaMat)
        {
            Cv2.Threshold(smaMat, getTempSmaMatA(), 140.0, 255.0, ThresholdTypes.Tozero);
            return getTempSmaMatA();
        }

        /// <summary>
        /// Each pixel is compared with the mean of its 3x3 neighbourhood less 3 and becomes 255
        /// when not above it, otherwise 0. With a local mean of 100 the cut is 97, so 90 becomes
        /// 255 and 120 becomes 0.
        /// </summary>
        private Mat BigBinarizationAreaMat(Mat bigMat)
        {
            Cv2.AdaptiveThreshold(bigMat, getTempBigMatA(), 255.0, AdaptiveThresholdTypes.MeanC, ThresholdTypes.BinaryInv, 3, 3.0);
            return getTempBigMatA();
        }

        private Mat SmaBinarizationAreaMat(Mat smaMat)
        {
            Cv2.AdaptiveThreshold(smaMat, getTempSmaMatA(), 255.0, AdaptiveThresholdTypes.MeanC, ThresholdTypes.BinaryInv, 3, 3.0);
            return getTempSmaMatA();
        }

        /// <summary>
        /// Matches small against bigMat and returns the top-left of the best window, or Point.Empty
        /// on null or empty input or when the score does not exceed sim. A non-default rect limits
        /// the search to that region, and beHandle applies the filter picked by handleVal to both
        /// images.
        /// </summary>
        public Point StartImageSeek(Mat bigMat, Mat small, bool beHandle, double sim, TemplateMatchModes matchMethod, bool useMask, int handleVal, OpenCvSharp.Rect rect)
        {
            if (bigMat == null || small == null)
            {
                if (bigMat == null)
                {
                    Log.SystemErr("findImageAllScreen - bigMat is null");
                }
                else
                {
                    Log.SystemErr("findImageAllScreen - small is null");
                }
                return Point.Empty;
            }
            // Both inputs must be three-channel BGR; CvtColor returns new single-channel Mats and
            // the local references now point to those.
            bigMat = bigMat.CvtColor(ColorConversionCodes.BGR2GRAY);
            small = small.CvtColor(ColorConversionCodes.BGR2GRAY);
            // The region is cut after conversion, so rect is in bigMat pixel coordinates and must
            // lie inside it.
            if (default(OpenCvSharp.Rect) != rect)
            {
                bigMat = bigMat.SubMat(rect);
            }
            if (beHandle)
            {
                // Each case runs the screen-side and template-side variant of one filter so both
                // images are transformed alike; any other handleVal leaves bigMatTemp and
                // smallMatTemp holding what an earlier call put there.
                switch (handleVal)
                {
                    case 0:
                        bigMatTemp = BigBinarizationAreaMat(bigMat);
                        smallMatTemp = SmaBinarizationAreaMat(small);
                        break;
                    case 1:
                        bigMatTemp = BigBinarizationAllMat(bigMat);
                        smallMatTemp = SmaBinarizationAllMat(small);
                        break;
                    case 2:
                        bigMatTemp = BigGradientMat(bigMat);
                        smallMatTemp = SmaGradientMat(small);
                        break;
                    case 3:
                        bigMatTemp = BigHighRankingMat(bigMat);
                        smallMatTemp = SmaHighRankingMat(small);
                        break;
                    case 4:
                        bigMatTemp = BigCorrosionMat(bigMat);
                        smallMatTemp = SmaCorrosionMat(small);
                        break;
                    case 5:
                        bigMatTemp = BigBlurMat(bigMat);
                        smallMatTemp = SmaBlurMat(small);
                        break;
                    case 6:
                        bigMatTemp = BigExpansionMat(bigMat);
                        smallMatTemp = SmaExpansionMat(small);
                        break;
                    case 7:
                        bigMatTemp = BigInvertedMat(bigMat);
                        smallMatTemp = SmaInvertedMat(small);
                        break;
                    case 8:
                        bigMatTemp = BigMeanWeightMat(bigMat);
                        smallMatTemp = SmaMeanWeightMat(small);
                        break;
                }
            }
            else
            {
                // Without preprocessing the grayscale copies are matched directly.
                bigMatTemp = bigMat;
                smallMatTemp = small;
            }
            if (bigMatTemp.Empty() || smallMatTemp.Empty())
            {
                if (bigMatTemp != null)
                {
                    bigMatTemp.Release();
                    Log.SystemErr("findImageAllScreen - bigMatTemp empty");
                }
                if (smallMatTemp != null)
                {
                    smallMatTemp.Release();
                    Log.SystemErr("findImageAllScreen - smallMatTemp empty");
                }
                return Point.Empty;
            }
            // The score map has one entry per position the template can take: a 1280x720 screen
            // and a 100x50 template give 1181 columns and 671 rows. The template must not exceed
            // the searched area in either dimension.
            int resultCols = getBigMatTemp().Cols - getSmallMatTemp().Cols + 1;
            int resultRows = getBigMatTemp().Rows - getSmallMatTemp().Rows + 1;
            getResultMatTemp().Create(resultRows, resultCols, MatType.CV_32FC1);
            // Only plain SqDiff and CCorrNormed get the mask; every other mode is matched without
            // it even when useMask is true.
            bool modeTakesMask = TemplateMatchModes.SqDiff.Equals(matchMethod) || TemplateMatchModes.CCorrNormed.Equals(matchMethod);
            if (useMask && modeTakesMask)
            {
                Cv2.MatchTemplate(getBigMatTemp(), getSmallMatTemp(), getResultMatTemp(), matchMethod, getMaskMatTemp());
            }
            else
            {
                Cv2.MatchTemplate(getBigMatTemp(), getSmallMatTemp(), getResultMatTemp(), matchMethod);
            }
            // MinMaxLoc fills the minimum location before the maximum, so the variable named
            // maxLoc receives the lowest score's position and minLoc the highest.
            Cv2.MinMaxLoc(getResultMatTemp(), out var minVal, out var maxVal, out var maxLoc, out var minLoc);
            // For the squared-difference modes the best match is the lowest score, so the minimum
            // location is used, and its score as a likeness is one less the difference. The other
            // modes use the maximum. When a sub-rectangle was searched, its offset is added so the
            // point is in full-frame coordinates.
            if (TemplateMatchModes.SqDiff.Equals(matchMethod) || TemplateMatchModes.SqDiffNormed.Equals(matchMethod))
            {
                maxVal = 1 - minVal;
                if (rect != default(OpenCvSharp.Rect))
                {
                    centerPoint.X = rect.X + maxLoc.X;
                    centerPoint.Y = rect.Y + maxLoc.Y;
                }
                else
                {
                    centerPoint.X = maxLoc.X;
                    centerPoint.Y = maxLoc.Y;
                }
            }
            else if (rect != default(OpenCvSharp.Rect))
            {
                centerPoint.X = rect.X + minLoc.X;
                centerPoint.Y = rect.Y + minLoc.Y;
            }
            else
            {
                centerPoint.X = minLoc.X;
                centerPoint.Y = minLoc.Y;
            }
            // A score equal to sim counts as a miss. A real match at (0,0) also returns a value
            // equal to Point.Empty.
            if (maxVal <= sim)
            {
                return Point.Empty;
            }
            return getCenterPoint();
        }

        /// <summary>
        /// Each of these getters returns its cached Mat, first creating an empty one if the field
        /// is null, for example after ReleaseAndClearMat.
        /// </summary>
        public Mat getBigMatTemp()
        {
            if (bigMatTemp == null)
            {
                bigMatTemp = new Mat();
            }
            return bigMatTemp;
        }

        public Mat getSmallMatTemp()
        {
            if (smallMatTemp == null)
            {
                smallMatTemp = new Mat();
            }
            return smallMatTemp;
        }

        public Mat getResultMatTemp()
        {
            if (resultMatTemp == null)
            {
                resultMatTemp = new Mat();
            }
            return resultMatTemp;
        }

        public Mat getMaskMatTemp()
        {
            if (maskMatTemp == null)
            {
                maskMatTemp = new Mat();
            }
            return maskMatTemp;
        }

        public Mat getTempBigMatA()
        {
            if (tempBigMatA == null)
            {
                tempBigMatA = new Mat();
            }
            return tempBigMatA;
        }

        public Mat getTempBigMatB()
        {
            if (tempBigMatB == null)
            {
                tempBigMatB = new Mat();
            }
            return tempBigMatB;
        }

        public Mat getTempBigMatC()
        {
            if (tempBigMatC == null)
            {
                tempBigMatC = new Mat();
            }
            return tempBigMatC;
        }

        public Mat getTempBigMatD()
        {
            if (tempBigMatD == null)
            {
                tempBigMatD = new Mat();
            }
            return tempBigMatD;
        }

        public Mat getTempBigMatE()
        {
            if (tempBigMatE == null)
            {
                tempBigMatE = new Mat();
            }
            return tempBigMatE;
        }

        public Mat getTempSmaMatA()
        {
            if (tempSmaMatA == null)
            {
                tempSmaMatA = new Mat();
            }
            return tempSmaMatA;
        }

        public Mat getTempSmaMatB()
        {
            if (tempSmaMatB == null)
            {
                tempSmaMatB = new Mat();
            }
            return tempSmaMatB;
        }

        public Mat getTempSmaMatC()
        {
            if (tempSmaMatC == null)
            {
                tempSmaMatC = new Mat();
            }
            return tempSmaMatC;
        }

        public Mat getTempSmaMatD()
        {
            if (tempSmaMatD == null)
            {
                tempSmaMatD = new Mat();
            }
            return tempSmaMatD;
        }

        public Mat getTempSmaMatE()
        {
            if (tempSmaMatE == null)
            {
                tempSmaMatE = new Mat();
            }
            return tempSmaMatE;
        }

        /// <summary>
        /// Built on first use and kept until ReleaseAndClearMat.
        /// </summary>
        public Mat getElementA()
        {
            if (elementA == null)
            {
                elementA = Cv2.GetStructuringElement(MorphShapes.Ellipse, new OpenCvSharp.Size(3, 3));
            }
            return elementA;
        }

        public Mat getElementB()
        {
            if (elementB == null)
            {
                elementB = Cv2.GetStructuringElement(MorphShapes.Rect, new OpenCvSharp.Size(3, 3));
            }
            return elementB;
        }

        /// <summary>
        /// Device picture width last set by RefreshImageSize, or the scaled width once
        /// switchToMobileLoc has run.
        /// </summary>
        public int ScreenWidth
        {
            get
            {
                return m_screen_w;
            }
            set
            {
                m_screen_w = value;
            }
        }

        public int ScreenHeight
        {
            get
            {
                return m_screen_h;
            }
            set
            {
                m_screen_h = value;
            }
        }

        /// <summary>
        /// Loads an image file into a Mat by reading all its bytes into memory and decoding them
        /// with System.Drawing; returns null when the path does not exist. The file stream is
        /// closed once the image is decoded.
        /// </summary>
        public static Mat handleCNPathImage(string imagePath)
        {
            if (!File.Exists(imagePath))
            {
                Log.SystemErr("handleCNPathImage file is null .");
                return null;
            }
            FileStream fileStream = new FileStream(imagePath, FileMode.Open, FileAccess.Read);
            int length = (int)fileStream.Length;
            byte[] array = new byte[length];
            fileStream.Read(array, 0, length);
            System.Drawing.Image srcbit = System.Drawing.Image.FromStream(new MemoryStream(array));
            fileStream.Close();
            Bitmap srcbit2 = new Bitmap(srcbit);
            return srcbit2.ToMat();
        }

        /// <summary>
        /// Copies width*height*4 bytes from the locked bitmap's first scan line into a managed
        /// array, unlocks the bitmap, and builds a three-channel 8-bit Mat over that array with the
        /// bitmap's stride as the row step.
        /// </summary>
        public static Mat BitmapToMat(Bitmap srcbit)
        {
            int width = srcbit.Width;
            int height = srcbit.Height;
            int num = width * height * 4;
            byte[] array = new byte[num];
            Rectangle rect = new Rectangle(0, 0, width, height);
            BitmapData bitmapData = srcbit.LockBits(rect, ImageLockMode.ReadWrite, srcbit.PixelFormat);
            IntPtr source = bitmapData.Scan0;
            Marshal.Copy(source, array, 0, num);
            int stride = bitmapData.Stride;
            srcbit.UnlockBits(bitmapData);
            Mat mat = Mat.FromPixelData(srcbit.Height, srcbit.Width, MatType.CV_8UC3, array, stride);
            mat.ConvertTo(mat, MatType.CV_8UC3, 1.0, 0.0);
            return mat;
        }

        /// <summary>
        /// Grabs one frame from the connection and returns it resized to m_screenHandleSize, or
        /// null when the buffers are not set up, there is no connection, or GetScreenData returns a
        /// negative value. The result is the shared m_ReSize, so callers must not release it and
        /// the next call changes it.
        /// </summary>
        public Mat ScreenIntToMat(int w, int h)
        {
            // The first call after RefreshImageSize rebuilds the buffers at the new size; the flag
            // is cleared even when InitImageData rejects a zero size.
            if (m_screenPauseFlag)
            {
                InitImageData(ScreenWidth, ScreenHeight);
                m_screenPauseFlag = false;
            }
            if (m_ReSize != null && m_screenPicByte != null && m_screenBitmap != null && Rectangle.Empty != m_screenRect && m_controlMode.getMainFrame().getConnectionLogic() != null)
            {
                // Fills m_screenPicByte with raw 4-byte pixels at the device picture size.
                int screenData = m_controlMode.getMainFrame().getConnectionLogic().GetScreenData(m_screenPicByte);
                if (screenData < 0)
                {
                    return null;
                }
                m_screenBitmapData = m_screenBitmap.LockBits(m_screenRect, ImageLockMode.ReadWrite, m_screenBitmap.PixelFormat);
                if (m_screenBitmapData != null)
                {
                    IntPtr destination = m_screenBitmapData.Scan0;
                    // Copies width*height*4 bytes, which fits the 32bpp bitmap row for row because
                    // rows of four-byte pixels carry no padding.
                    Marshal.Copy(m_screenPicByte, 0, destination, m_screenBitmapData.Width * m_screenBitmapData.Height * 4);
                    m_screenBitmap.UnlockBits(m_screenBitmapData);
                    Mat mat = BitmapConverter.ToMat(m_screenBitmap);
                    // A 1920x1080 capture, for example, is scaled to 1280x720, the size
                    // switchToMobileLoc picks for that input.
                    Cv2.Resize(mat, m_ReSize, m_screenHandleSize, 0.0, 0.0, InterpolationFlags.Linear);
                    // A copy of each resized frame is saved only while that setting is on.
                    if (SettingValue.getInstance().getIsNeedSmageSeekScreenshot())
                    {
                        Cv2.ImWrite(GameHotkeyConstant.GAME_HOTKEY_PARENT_FOLDER + "\\ImageSeekPic.PNG", m_ReSize);
                    }
                    // Only the full-size intermediate Mat is released; m_ReSize stays for the
                    // caller.
                    mat.Release();
                    return m_ReSize;
                }
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the capture buffers at the device size w by h and gets the resize target from
        /// switchToMobileLoc. A zero in either dimension only logs and leaves the existing buffers
        /// as they are.
        /// </summary>
        private void InitImageData(int w, int h)
        {
            if (w != 0 && h != 0)
            {
                ClearImageData();
                // This overwrites ScreenWidth and ScreenHeight with the scaled size, but w and h
                // already hold the device size, so the raw buffers below still match the incoming
                // pixels.
                switchToMobileLoc(w, h);
                m_ReSize = new Mat();
                m_screenPicByte = new byte[w * h * 4];
                m_screenBitmap = new Bitmap(w, h, PixelFormat.Format32bppArgb);
                m_screenRect = new Rectangle(0, 0, w, h);
            }
            else
            {
                Log.SystemErr("smart match pictures init image data is 0 err --w:" + w + " --h:" + h);
            }
        }

        /// <summary>
        /// Only records the size and raises the flag; the buffers are rebuilt by the next
        /// ScreenIntToMat. A zero in either dimension is logged and ignored.
        /// </summary>
        public void RefreshImageSize(int w, int h)
        {
            if (w != 0 && h != 0)
            {
                ScreenWidth = w;
                ScreenHeight = h;
                m_screenPauseFlag = true;
            }
            else
            {
                Log.SystemErr("smart match pictures refresh image size is 0 err --w:" + w + " --h:" + h);
            }
        }

        /// <summary>
        /// Frees the resized Mat and the bitmap and resets every capture field to its empty value,
        /// which makes ScreenIntToMat return null until the buffers are rebuilt.
        /// </summary>
        private void ClearImageData()
        {
            if (m_ReSize != null)
            {
                m_ReSize.Release();
                m_ReSize = null;
            }
            if (default(OpenCvSharp.Size) != m_screenHandleSize)
            {
                m_screenHandleSize = default(OpenCvSharp.Size);
            }
            if (m_screenPicByte != null)
            {
                m_screenPicByte = null;
            }
            if (m_screenBitmap != null)
            {
                m_screenBitmap.Dispose();
                m_screenBitmap = null;
            }
            if (m_screenBitmapData != null)
            {
                m_screenBitmapData = null;
            }
            if (Rectangle.Empty != m_screenRect)
            {
                m_screenRect = Rectangle.Empty;
            }
        }

        /// <summary>
        /// Resizes src to w by h into tempBigMatA, writes it to a fixed image file, and returns
        /// that shared scratch Mat, which the filters also overwrite.
        /// </summary>
        public Mat changeImageSize(Mat src, int w, int h)
        {
            Cv2.Resize(src, getTempBigMatA(), new OpenCvSharp.Size(w, h), 0.0, 0.0, InterpolationFlags.Linear);
            Cv2.ImWrite("D:\\TEST\\TTTT.png", getTempBigMatA());
            return getTempBigMatA();
        }

        /// <summary>
        /// Computes a capture size whose short side is 720 and whose long side is a multiple of 16
        /// chosen to keep the input aspect ratio as close as it can, then stores it in ScreenWidth,
        /// ScreenHeight and m_screenHandleSize.
        /// </summary>
        public void switchToMobileLoc(int req_w_t, int req_h_t)
        {
            int shortSide = 0;
            double ratio = 0.0;
            if (req_w_t > req_h_t)
            {
                shortSide = req_h_t;
                ratio = 1.0 * req_h_t / (1.0 * req_w_t);
            }
            else
            {
                shortSide = req_w_t;
                ratio = 1.0 * req_w_t / (1.0 * req_h_t);
            }
            int width = 0;
            int height = 0;
            // Every short side becomes 720, so the input only contributes its aspect ratio.
            if (shortSide != 720)
            {
                shortSide = 720;
            }
            width = shortSide;
            double longSide = shortSide / ratio;
            int longSideInt = (int)longSide;
            // Adding 15 and clearing the low four bits rounds up to a multiple of 16; clearing
            // alone rounds down. A 1920x1080 input gives ratio 0.5625 and long side 1280, and both
            // roundings stay 1280.
            int roundedUp = longSideInt + 15 & -16;
            int roundedDown = longSideInt & -16;
            double ratioUp = 1.0 * shortSide / (1.0 * roundedUp);
            double ratioDown = 1.0 * shortSide / (1.0 * roundedDown);
            double distanceUp = ratio - ratioUp;
            double distanceDown = ratioDown - ratio;
            // Takes the multiple of 16 whose ratio lies nearer the input; on a tie the rounded-up
            // value wins, so 1920x1080 ends with height 1280 before the swap.
            height = ((!(distanceUp > distanceDown)) ? roundedUp : roundedDown);
            // The calculation above treats width as the short side, so for landscape input the two
            // are swapped back to match the device orientation.
            if (req_w_t > req_h_t)
            {
                int swap = height;
                height = width;
                width = swap;
            }
            // A portrait 1080x1920 input skips the swap and gives 720 wide by 1280 high.
            ScreenWidth = width;
            ScreenHeight = height;
            m_screenHandleSize = new OpenCvSharp.Size(width, height);
        }

        /// <summary>
        /// Connection and picture-change messages schedule a size refresh for the next capture;
        /// message 1 and disconnection drop the capture buffers at once.
        /// </summary>
        public void HandleImageSeekMsg(int msg, DeviceInfo deviceInfo)
        {
            // This passes when only one dimension is zero; RefreshImageSize then logs and ignores
            // the size.
            if (deviceInfo.PicWidth != 0 || deviceInfo.PicHeight != 0)
            {
                switch (msg)
                {
                    case UI_CONNECTED:
                        RefreshImageSize(deviceInfo.PicWidth, deviceInfo.PicHeight);
                        break;
                    case UI_PICTURE_CHANGED:
                        RefreshImageSize(deviceInfo.PicWidth, deviceInfo.PicHeight);
                        break;
                    case 1:
                        ClearImageData();
                        break;
                    case UI_DISCONNECTED:
                        ClearImageData();
                        break;
                }
            }
            else
            {
                Log.SystemErr("Device Info Err PicWidth = " + deviceInfo.PicWidth + " -- PicHeight = " + deviceInfo.PicHeight);
            }
        }
    }
}
