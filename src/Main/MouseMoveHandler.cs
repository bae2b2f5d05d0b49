using System.Collections.Generic;
using System.Threading;

namespace EvlaZo.Main
{
    /**
     * 处理鼠标移动事件
     * 
     * **/
    public class MouseMoveHandler
    {
        /**
         *向左滑动 
         * 
         * clientRotate 表示当前客户端是投屏还是横屏
         * 
         * **/
        public static void sendPageLeft(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // A left swipe moves 35 even steps from 9/10 of the horizontal extent towards the
            // left, at half the vertical extent. With clientRotate the raw height is taken as
            // horizontal and the raw width as vertical. Dividing by 10 first truncates, so a
            // height of 1920 gives h0 = 192 * 9 = 1728, w0 = 192 * 8 / 35 = 43, and the end point
            // is 1728 - 43 * 35 = 223.
            int h0, w0, y0;
            if (clientRotate)
            {
                h0 = rawImageHeight / 10 * 9;
                w0 = rawImageHeight / 10 * 8 / 35;
                y0 = rawImageWidth / 2;
            }
            else
            {
                h0 = rawImageWidth / 10 * 9;
                w0 = rawImageWidth / 10 * 8 / 35;
                y0 = rawImageHeight / 2;
            }

            {
                // Each record is {unused, x, y, code}. Only elements 1 to 3 are read by
                // sendMouseMove. The first record carries code 2, the moving records 0, and the
                // closing record 1. These codes reach sendMouseEventToMobile as its third argument
                // in this order.
                int[] param = { 0, h0, y0, 2 };
                // The first moving record repeats the start point, so the first step has zero
                // distance.
                int[] param11 = { 0, h0, y0, 0 };
                int[] param22 = { 0, h0 - w0, y0, 0 };
                int[] param33 = { 0, h0 - w0 * 2, y0, 0 };
                int[] param44 = { 0, h0 - w0 * 3, y0, 0 };
                int[] param55 = { 0, h0 - w0 * 4, y0, 0 };
                int[] param66 = { 0, h0 - w0 * 5, y0, 0 };
                int[] param77 = { 0, h0 - w0 * 6, y0, 0 };
                int[] param88 = { 0, h0 - w0 * 7, y0, 0 };
                int[] param99 = { 0, h0 - w0 * 8, y0, 0 };
                int[] param1010 = { 0, h0 - w0 * 9, y0, 0 };
                int[] param1111 = { 0, h0 - w0 * 10, y0, 0 };
                int[] param1212 = { 0, h0 - w0 * 11, y0, 0 };
                int[] param1313 = { 0, h0 - w0 * 12, y0, 0 };
                int[] param1414 = { 0, h0 - w0 * 13, y0, 0 };
                int[] param1515 = { 0, h0 - w0 * 14, y0, 0 };
                int[] param1616 = { 0, h0 - w0 * 15, y0, 0 };
                int[] param1717 = { 0, h0 - w0 * 16, y0, 0 };
                int[] param1818 = { 0, h0 - w0 * 17, y0, 0 };
                int[] param1919 = { 0, h0 - w0 * 18, y0, 0 };
                int[] param2020 = { 0, h0 - w0 * 19, y0, 0 };
                int[] param2121 = { 0, h0 - w0 * 20, y0, 0 };
                int[] param2222 = { 0, h0 - w0 * 21, y0, 0 };
                int[] param2323 = { 0, h0 - w0 * 22, y0, 0 };
                int[] param2424 = { 0, h0 - w0 * 23, y0, 0 };
                int[] param2525 = { 0, h0 - w0 * 24, y0, 0 };
                int[] param2626 = { 0, h0 - w0 * 25, y0, 0 };
                int[] param2727 = { 0, h0 - w0 * 26, y0, 0 };
                int[] param2828 = { 0, h0 - w0 * 27, y0, 0 };
                int[] param2929 = { 0, h0 - w0 * 28, y0, 0 };
                int[] param3030 = { 0, h0 - w0 * 29, y0, 0 };
                int[] param3131 = { 0, h0 - w0 * 30, y0, 0 };
                int[] param3232 = { 0, h0 - w0 * 31, y0, 0 };
                int[] param3333 = { 0, h0 - w0 * 32, y0, 0 };
                int[] param3434 = { 0, h0 - w0 * 33, y0, 0 };
                int[] param3535 = { 0, h0 - w0 * 34, y0, 0 };
                int[] param3636 = { 0, h0 - w0 * 35, y0, 0 };
                // The closing record stays on the last moving point, so the gesture ends where the
                // last step landed.
                int[] param4 = { 0, h0 - w0 * 35, y0, 1 };

                // Records are flattened into one list of 4-int groups. The grouping holds only
                // while every array has exactly 4 elements.
                List<int> param2 = new List<int>();

                // Every copy loop uses param11.Length as its bound, not the length of the array it
                // copies. Giving any record a different size would misalign or overrun the list.
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param11[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param22[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param33[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param44[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param55[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param66[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param77[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param88[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param99[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1010[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1111[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1212[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1313[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1414[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1515[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1616[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1717[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1818[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1919[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2020[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2121[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2222[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2323[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2424[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2525[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2626[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2727[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2828[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2929[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3030[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3131[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3232[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3333[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3434[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3535[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3636[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param4[i]);
                }
                // This sends 37 records. At 4 ms each, the calling thread is blocked for at least
                // about 148 ms.
                sendMouseMove(mainForm, param2, 0);
            }
        }
        /**
        * 
        * 向右滑动
        * 
        * 
        * 
        *  clientRotate 表示当前客户端是投屏还是横屏
        * **/
        public static void sendPageRight(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // Mirror of sendPageLeft. The swipe starts at 1/10 of the horizontal extent and moves
            // 35 steps of w0 to the right. For a height of 1920: h0 = 192, w0 = 43, so the end
            // point is 192 + 1505 = 1697.
            int h0, w0, y0;
            if (clientRotate)
            {
                h0 = rawImageHeight / 10;
                w0 = rawImageHeight / 10 * 8 / 35;
                y0 = rawImageWidth / 2;
            }
            else
            {
                h0 = rawImageWidth / 10;
                w0 = rawImageWidth / 10 * 8 / 35;
                y0 = rawImageHeight / 2;
            }
            {
                // Same record layout and code order as in sendPageLeft: 2 first, 0 for each move,
                // 1 last.
                int[] param = { 0, h0, y0, 2 };
                int[] param11 = { 0, h0, y0, 0 };
                int[] param22 = { 0, h0 + w0, y0, 0 };
                int[] param33 = { 0, h0 + w0 * 2, y0, 0 };
                int[] param44 = { 0, h0 + w0 * 3, y0, 0 };
                int[] param55 = { 0, h0 + w0 * 4, y0, 0 };
                int[] param66 = { 0, h0 + w0 * 5, y0, 0 };
                int[] param77 = { 0, h0 + w0 * 6, y0, 0 };
                int[] param88 = { 0, h0 + w0 * 7, y0, 0 };
                int[] param99 = { 0, h0 + w0 * 8, y0, 0 };
                int[] param1010 = { 0, h0 + w0 * 9, y0, 0 };
                int[] param1111 = { 0, h0 + w0 * 10, y0, 0 };
                int[] param1212 = { 0, h0 + w0 * 11, y0, 0 };
                int[] param1313 = { 0, h0 + w0 * 12, y0, 0 };
                int[] param1414 = { 0, h0 + w0 * 13, y0, 0 };
                int[] param1515 = { 0, h0 + w0 * 14, y0, 0 };
                int[] param1616 = { 0, h0 + w0 * 15, y0, 0 };
                int[] param1717 = { 0, h0 + w0 * 16, y0, 0 };
                int[] param1818 = { 0, h0 + w0 * 17, y0, 0 };
                int[] param1919 = { 0, h0 + w0 * 18, y0, 0 };
                int[] param2020 = { 0, h0 + w0 * 19, y0, 0 };
                int[] param2121 = { 0, h0 + w0 * 20, y0, 0 };
                int[] param2222 = { 0, h0 + w0 * 21, y0, 0 };
                int[] param2323 = { 0, h0 + w0 * 22, y0, 0 };
                int[] param2424 = { 0, h0 + w0 * 23, y0, 0 };
                int[] param2525 = { 0, h0 + w0 * 24, y0, 0 };
                int[] param2626 = { 0, h0 + w0 * 25, y0, 0 };
                int[] param2727 = { 0, h0 + w0 * 26, y0, 0 };
                int[] param2828 = { 0, h0 + w0 * 27, y0, 0 };
                int[] param2929 = { 0, h0 + w0 * 28, y0, 0 };
                int[] param3030 = { 0, h0 + w0 * 29, y0, 0 };
                int[] param3131 = { 0, h0 + w0 * 30, y0, 0 };
                int[] param3232 = { 0, h0 + w0 * 31, y0, 0 };
                int[] param3333 = { 0, h0 + w0 * 32, y0, 0 };
                int[] param3434 = { 0, h0 + w0 * 33, y0, 0 };
                int[] param3535 = { 0, h0 + w0 * 34, y0, 0 };
                int[] param3636 = { 0, h0 + w0 * 35, y0, 0 };
                int[] param4 = { 0, h0 + w0 * 35, y0, 1 };

                // The bound-per-loop rule from sendPageLeft applies here too: all arrays must stay
                // at 4 elements.
                List<int> param2 = new List<int>();

                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param11[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param22[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param33[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param44[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param55[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param66[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param77[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param88[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param99[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1010[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1111[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1212[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1313[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1414[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1515[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1616[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1717[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1818[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param1919[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2020[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2121[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2222[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2323[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2424[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2525[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2626[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2727[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2828[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param2929[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3030[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3131[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3232[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3333[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3434[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3535[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3636[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param4[i]);
                }
                sendMouseMove(mainForm, param2, 0);
            }
        }
        /**
       *  向上滑动
       * 
       *  clientRotate 表示当前客户端是投屏还是横屏
       * **/
        public static void sendPageUp(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // Here h0 is the horizontal extent and w0 the vertical one. These names do not mean
            // the same as h0 and w0 in the left and right swipes.
            int w0, h0;
            if (clientRotate)
            {
                h0 = rawImageHeight;
                w0 = rawImageWidth;
            }
            else
            {
                h0 = rawImageWidth;
                w0 = rawImageHeight;
            }
            // The start is a quarter of the vertical extent plus a fixed 200. The step is 0.35 / 7
            // of the vertical extent, so the seven steps cover about 35% of it. For w0 = 1920: y0
            // = 680, x = 96, end = 680 + 672 = 1352.
            int y0 = w0 / 4 + 200;
            int x = (int)(w0 * 0.35 / 7d);
            {
                // The x coordinate is fixed at half the horizontal extent for the whole gesture.
                // Only y changes, by increasing.
                int[] param = { 0, h0 / 2, y0, 2 };
                int[] param11 = { 0, h0 / 2, y0, 0 };
                int[] param22 = { 0, h0 / 2, y0 + x, 0 };
                int[] param33 = { 0, h0 / 2, y0 + x * 2, 0 };
                int[] param44 = { 0, h0 / 2, y0 + x * 3, 0 };
                int[] param55 = { 0, h0 / 2, y0 + x * 4, 0 };
                int[] param66 = { 0, h0 / 2, y0 + x * 5, 0 };
                int[] param77 = { 0, h0 / 2, y0 + x * 6, 0 };
                int[] param88 = { 0, h0 / 2, y0 + x * 7, 0 };
                // The closing record repeats the seventh step's point with code 1. In total 10
                // records are sent, about 40 ms of blocking.
                int[] param3 = { 0, h0 / 2, y0 + x * 7, 1 };

                List<int> param2 = new List<int>();

                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param11[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param22[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param33[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param44[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param55[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param66[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param77[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param88[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3[i]);
                }
                // The third argument differs from the left and right swipes. sendMouseMove does
                // not read it.
                sendMouseMove(mainForm, param2, 2);
            }
        }
        /**
       * 向下滑动
       * */
        public static void sendPageDown(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // Same axis mapping as sendPageUp. h0 is horizontal and w0 vertical.
            int w0, h0;
            if (clientRotate)
            {
                h0 = rawImageHeight;
                w0 = rawImageWidth;
            }
            else
            {
                h0 = rawImageWidth;
                w0 = rawImageHeight;
            }
            // Starts at three quarters of the vertical extent and moves towards smaller y by the
            // same step as sendPageUp. For w0 = 1920: y0 = 1440, x = 96, end = 1440 - 672 = 768.
            int y0 = w0 * 3 / 4;
            int x = (int)(w0 * 0.35 / 7d);
            {
                int[] param = { 0, h0 / 2, y0, 2 };
                int[] param11 = { 0, h0 / 2, y0, 0 };
                int[] param22 = { 0, h0 / 2, y0 - x, 0 };
                int[] param33 = { 0, h0 / 2, y0 - x * 2, 0 };
                int[] param44 = { 0, h0 / 2, y0 - x * 3, 0 };
                int[] param55 = { 0, h0 / 2, y0 - x * 4, 0 };
                int[] param66 = { 0, h0 / 2, y0 - x * 5, 0 };
                int[] param77 = { 0, h0 / 2, y0 - x * 6, 0 };
                int[] param88 = { 0, h0 / 2, y0 - x * 7, 0 };
                // The closing record holds the final point with code 1, after the seven moving
                // records.
                int[] param3 = { 0, h0 / 2, y0 - x * 7, 1 };

                List<int> param2 = new List<int>();

                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param11[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param22[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param33[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param44[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param55[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param66[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param77[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param88[i]);
                }
                for (int i = 0; i < param11.Length; i++)
                {
                    param2.Add(param3[i]);
                }
                sendMouseMove(mainForm, param2, 2);
            }
        }

        /// <summary>
        /// Plays a flat list of 4-int records one at a time. If there is no connection logic,
        /// nothing is sent.
        /// </summary>
        private static void sendMouseMove(Form_Control mainForm, List<int> param, int subReserved)
        {
            if (mainForm.getConnectionLogic() != null)
            {
                int[] SingleTouchEvent = new int[] { 0, 0, 0, 0 };
                // Integer division drops any trailing partial record. An empty list sends nothing.
                for (int i = 0; i < param.Count / 4; i++)
                {
                    // The mouse handler is checked again for every record. If it becomes null
                    // mid-gesture, the rest of the records are skipped and the gesture stays
                    // unfinished on the phone.
                    if (mainForm.getFormMouseHandler() != null)
                    {
                        // Element 0 of each record is never sent. Only x, y and the event code are
                        // passed on.
                        mainForm.getFormMouseHandler().sendMouseEventToMobile(param[1 + i * 4], param[2 + i * 4], param[3 + i * 4]);
                        // The 4 ms pause runs on the calling thread between records, so each
                        // gesture blocks that thread for its whole length.
                        Thread.Sleep(4);
                    }
                }
                SingleTouchEvent = null;
            }
        }
    }
}
