/*
 * Builds synthetic swipe gestures as flat lists of four-int records and plays them to the device
 * through the main form's mouse handler. Each public method picks horizontal and vertical extents
 * from the raw image size, swapping them when clientRotate is true, then derives a start point and
 * a fixed step with integer or truncated arithmetic. It lists a first record whose fourth value is
 * 2, a run of evenly spaced records with 0, and a final record with 1 at the end point: 38 records
 * for left and right swipes, 10 for up and down. The private sendMouseMove walks the list four
 * ints at a time, forwarding x, y and the fourth value to sendMouseEventToMobile with a 4 ms sleep
 * after each. No state is kept between calls, and each swipe blocks its caller until the whole
 * list has been played.
 */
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
            // height of 1920 gives startX = 192 * 9 = 1728, stepX = 192 * 8 / 35 = 43, and the end point
            // is 1728 - 43 * 35 = 223.
            int startX, stepX, swipeY;
            // This branch decides which raw dimension the swipe runs along. For a 1080 by 1920 raw
            // image with clientRotate true, the horizontal values come from 1920 and swipeY = 1080
            // / 2 = 540. With clientRotate false, the same image takes startX from 1080 and sets
            // swipeY = 960.
            if (clientRotate)
            {
                // Dividing before multiplying truncates first, so an extent of 1925 gives 192 * 9
                // = 1728, not 1925 * 9 / 10 = 1732.
                startX = rawImageHeight / 10 * 9;
                // The step truncates twice, at / 10 and at / 35, so the 35 steps cover a little
                // less than 8/10 of the extent: 1505 of 1536 for an extent of 1920. Any extent
                // below 50 gives stepX = 0, because 49 / 10 * 8 = 32 and 32 / 35 = 0, and then
                // every record sits on startX.
                stepX = rawImageHeight / 10 * 8 / 35;
                swipeY = rawImageWidth / 2;
            }
            else
            {
                // Unrotated, the width is the horizontal extent. For a width of 1080, startX = 108
                // * 9 = 972 and stepX = 864 / 35 = 24, so the last point is 972 - 24 * 35 = 132.
                // swipeY is half the height.
                startX = rawImageWidth / 10 * 9;
                stepX = rawImageWidth / 10 * 8 / 35;
                swipeY = rawImageHeight / 2;
            }

            {
                // Every record holds four ints. sendMouseMove never reads the leading value. It
                // sends the second as x, the third as y and the fourth as the third argument of
                // sendMouseEventToMobile. This first record carries 2 in that slot, at the start
                // point.
                int[] downRecord = { 0, startX, swipeY, 2 };
                // move0 repeats the start point with 0 in the last slot, so a 0-record is sent at
                // the same position as the 2-record before any displacement begins. Each later
                // move record subtracts one more stepX from startX, so x falls steadily while y
                // stays at swipeY.
                int[] move0 = { 0, startX, swipeY, 0 };
                int[] move1 = { 0, startX - stepX, swipeY, 0 };
                int[] move2 = { 0, startX - stepX * 2, swipeY, 0 };
                int[] move3 = { 0, startX - stepX * 3, swipeY, 0 };
                int[] move4 = { 0, startX - stepX * 4, swipeY, 0 };
                int[] move5 = { 0, startX - stepX * 5, swipeY, 0 };
                int[] move6 = { 0, startX - stepX * 6, swipeY, 0 };
                int[] move7 = { 0, startX - stepX * 7, swipeY, 0 };
                int[] move8 = { 0, startX - stepX * 8, swipeY, 0 };
                int[] move9 = { 0, startX - stepX * 9, swipeY, 0 };
                int[] move10 = { 0, startX - stepX * 10, swipeY, 0 };
                int[] move11 = { 0, startX - stepX * 11, swipeY, 0 };
                int[] move12 = { 0, startX - stepX * 12, swipeY, 0 };
                int[] move13 = { 0, startX - stepX * 13, swipeY, 0 };
                int[] move14 = { 0, startX - stepX * 14, swipeY, 0 };
                int[] move15 = { 0, startX - stepX * 15, swipeY, 0 };
                int[] move16 = { 0, startX - stepX * 16, swipeY, 0 };
                int[] move17 = { 0, startX - stepX * 17, swipeY, 0 };
                int[] move18 = { 0, startX - stepX * 18, swipeY, 0 };
                int[] move19 = { 0, startX - stepX * 19, swipeY, 0 };
                int[] move20 = { 0, startX - stepX * 20, swipeY, 0 };
                int[] move21 = { 0, startX - stepX * 21, swipeY, 0 };
                int[] move22 = { 0, startX - stepX * 22, swipeY, 0 };
                int[] move23 = { 0, startX - stepX * 23, swipeY, 0 };
                int[] move24 = { 0, startX - stepX * 24, swipeY, 0 };
                int[] move25 = { 0, startX - stepX * 25, swipeY, 0 };
                int[] move26 = { 0, startX - stepX * 26, swipeY, 0 };
                int[] move27 = { 0, startX - stepX * 27, swipeY, 0 };
                int[] move28 = { 0, startX - stepX * 28, swipeY, 0 };
                int[] move29 = { 0, startX - stepX * 29, swipeY, 0 };
                int[] move30 = { 0, startX - stepX * 30, swipeY, 0 };
                int[] move31 = { 0, startX - stepX * 31, swipeY, 0 };
                int[] move32 = { 0, startX - stepX * 32, swipeY, 0 };
                int[] move33 = { 0, startX - stepX * 33, swipeY, 0 };
                int[] move34 = { 0, startX - stepX * 34, swipeY, 0 };
                int[] move35 = { 0, startX - stepX * 35, swipeY, 0 };
                // The last record reuses move35's position, so the end point is sent twice, first
                // with 0 and then with 1.
                int[] upRecord = { 0, startX - stepX * 35, swipeY, 1 };

                // The list is filled in send order: first record, move0 through move35, then the
                // last record, giving 38 records and 152 ints. sendMouseMove splits it by fours,
                // so the count must stay a multiple of four for each x, y and flag to line up.
                List<int> records = new List<int>();

                // Every copy loop uses move0.Length as its bound, not the length of the array it
                // copies. Giving any record a different size would misalign or overrun the list.
                for (int i = 0; i < move0.Length; i++)
                {
                    // The order of these copy loops is the order in which the points reach the
                    // device. Moving a loop changes the path of the swipe. Moving the first or
                    // last record away from the ends changes which point carries 2 or 1.
                    records.Add(downRecord[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move0[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move1[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move2[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move3[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move4[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move5[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move6[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move7[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move8[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move9[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move10[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move11[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move12[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move13[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move14[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move15[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move16[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move17[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move18[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move19[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move20[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move21[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move22[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move23[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move24[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move25[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move26[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move27[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move28[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move29[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move30[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move31[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move32[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move33[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move34[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move35[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(upRecord[i]);
                }
                // Returns only after all 38 records have been handed on. With the mouse handler
                // present, that is at least 38 * 4 = 152 ms of sleeping on the calling thread.
                sendMouseMove(mainForm, records, 0);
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
            // 35 steps of stepX to the right. For a height of 1920: startX = 192, stepX = 43, so the end
            // point is 192 + 1505 = 1697.
            int startX, stepX, swipeY;
            // Only startX differs from sendPageLeft: it is one tenth of the horizontal extent
            // instead of nine tenths. stepX uses the same expression, so both swipes have the same
            // length for the same extent.
            if (clientRotate)
            {
                startX = rawImageHeight / 10;
                stepX = rawImageHeight / 10 * 8 / 35;
                swipeY = rawImageWidth / 2;
            }
            else
            {
                // For a width of 1080, startX = 108 and stepX = 24, so the end point is 108 + 840
                // = 948. As in sendPageLeft, a horizontal extent below 50 makes stepX 0, and the
                // swipe stays at startX.
                startX = rawImageWidth / 10;
                stepX = rawImageWidth / 10 * 8 / 35;
                swipeY = rawImageHeight / 2;
            }
            {
                // Records use the layout described in sendPageLeft: 2 on the first record, 0 on
                // move0 through move35 and 1 on the last. Here x rises by stepX with each move
                // record.
                int[] downRecord = { 0, startX, swipeY, 2 };
                int[] move0 = { 0, startX, swipeY, 0 };
                int[] move1 = { 0, startX + stepX, swipeY, 0 };
                int[] move2 = { 0, startX + stepX * 2, swipeY, 0 };
                int[] move3 = { 0, startX + stepX * 3, swipeY, 0 };
                int[] move4 = { 0, startX + stepX * 4, swipeY, 0 };
                int[] move5 = { 0, startX + stepX * 5, swipeY, 0 };
                int[] move6 = { 0, startX + stepX * 6, swipeY, 0 };
                int[] move7 = { 0, startX + stepX * 7, swipeY, 0 };
                int[] move8 = { 0, startX + stepX * 8, swipeY, 0 };
                int[] move9 = { 0, startX + stepX * 9, swipeY, 0 };
                int[] move10 = { 0, startX + stepX * 10, swipeY, 0 };
                int[] move11 = { 0, startX + stepX * 11, swipeY, 0 };
                int[] move12 = { 0, startX + stepX * 12, swipeY, 0 };
                int[] move13 = { 0, startX + stepX * 13, swipeY, 0 };
                int[] move14 = { 0, startX + stepX * 14, swipeY, 0 };
                int[] move15 = { 0, startX + stepX * 15, swipeY, 0 };
                int[] move16 = { 0, startX + stepX * 16, swipeY, 0 };
                int[] move17 = { 0, startX + stepX * 17, swipeY, 0 };
                int[] move18 = { 0, startX + stepX * 18, swipeY, 0 };
                int[] move19 = { 0, startX + stepX * 19, swipeY, 0 };
                int[] move20 = { 0, startX + stepX * 20, swipeY, 0 };
                int[] move21 = { 0, startX + stepX * 21, swipeY, 0 };
                int[] move22 = { 0, startX + stepX * 22, swipeY, 0 };
                int[] move23 = { 0, startX + stepX * 23, swipeY, 0 };
                int[] move24 = { 0, startX + stepX * 24, swipeY, 0 };
                int[] move25 = { 0, startX + stepX * 25, swipeY, 0 };
                int[] move26 = { 0, startX + stepX * 26, swipeY, 0 };
                int[] move27 = { 0, startX + stepX * 27, swipeY, 0 };
                int[] move28 = { 0, startX + stepX * 28, swipeY, 0 };
                int[] move29 = { 0, startX + stepX * 29, swipeY, 0 };
                int[] move30 = { 0, startX + stepX * 30, swipeY, 0 };
                int[] move31 = { 0, startX + stepX * 31, swipeY, 0 };
                int[] move32 = { 0, startX + stepX * 32, swipeY, 0 };
                int[] move33 = { 0, startX + stepX * 33, swipeY, 0 };
                int[] move34 = { 0, startX + stepX * 34, swipeY, 0 };
                int[] move35 = { 0, startX + stepX * 35, swipeY, 0 };
                // Ends on move35's coordinates, so the final position is sent once with 0 and once
                // with 1.
                int[] upRecord = { 0, startX + stepX * 35, swipeY, 1 };

                // This builds the same 38-record, 152-int list as sendPageLeft, in send order.
                List<int> records = new List<int>();

                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(downRecord[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move0[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move1[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move2[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move3[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move4[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move5[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move6[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move7[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move8[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move9[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move10[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move11[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move12[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move13[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move14[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move15[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move16[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move17[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move18[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move19[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move20[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move21[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move22[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move23[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move24[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move25[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move26[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move27[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move28[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move29[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move30[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move31[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move32[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move33[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move34[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move35[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(upRecord[i]);
                }
                // Blocks the calling thread for at least 152 ms while the records are sent.
                sendMouseMove(mainForm, records, 0);
            }
        }
        /**
       *  向上滑动
       * 
       *  clientRotate 表示当前客户端是投屏还是横屏
       * **/
        public static void sendPageUp(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // horizontalExtent and verticalExtent are the full extents along each axis. With
            // clientRotate the raw height is taken as horizontal and the raw width as vertical.
            int verticalExtent, horizontalExtent;
            // Only the vertical extent shapes the path. The horizontal extent only fixes the
            // column, at its midpoint.
            if (clientRotate)
            {
                horizontalExtent = rawImageHeight;
                verticalExtent = rawImageWidth;
            }
            else
            {
                horizontalExtent = rawImageWidth;
                verticalExtent = rawImageHeight;
            }
            // The start is a quarter of the vertical extent plus a fixed 200. The step is 0.35 / 7
            // of the vertical extent, so the seven steps cover about 35% of it. For
            // verticalExtent = 1920: y0 = 680, x = 96, end = 680 + 672 = 1352.
            int y0 = verticalExtent / 4 + 200;
            // The step goes through double arithmetic and is truncated by the cast. For an
            // unrotated image 1080 high: y0 = 270 + 200 = 470, x = (int)(378.0 / 7) = 54, and the
            // last point is 470 + 54 * 7 = 848. The 200 offset is fixed, so it takes a larger
            // share of small extents.
            int x = (int)(verticalExtent * 0.35 / 7d);
            {
                // x stays at the horizontal midpoint for every record, which is 540 for a
                // horizontal extent of 1080. Only y changes, rising by the step in each move
                // record, so y grows from the first record to the last.
                int[] downRecord = { 0, horizontalExtent / 2, y0, 2 };
                int[] move0 = { 0, horizontalExtent / 2, y0, 0 };
                int[] move1 = { 0, horizontalExtent / 2, y0 + x, 0 };
                int[] move2 = { 0, horizontalExtent / 2, y0 + x * 2, 0 };
                int[] move3 = { 0, horizontalExtent / 2, y0 + x * 3, 0 };
                int[] move4 = { 0, horizontalExtent / 2, y0 + x * 4, 0 };
                int[] move5 = { 0, horizontalExtent / 2, y0 + x * 5, 0 };
                int[] move6 = { 0, horizontalExtent / 2, y0 + x * 6, 0 };
                int[] move7 = { 0, horizontalExtent / 2, y0 + x * 7, 0 };
                // Ends at y0 + 7 * x with 1 in the last slot, repeating move7's position.
                int[] upRecord = { 0, horizontalExtent / 2, y0 + x * 7, 1 };

                // Ten records, or 40 ints, in send order: first record, move0 through move7, then
                // the last record.
                List<int> records = new List<int>();

                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(downRecord[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move0[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move1[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move2[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move3[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move4[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move5[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move6[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move7[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(upRecord[i]);
                }
                // Ten records at 4 ms each block the calling thread for at least 40 ms.
                sendMouseMove(mainForm, records, 2);
            }
        }
        /**
       * 向下滑动
       * */
        public static void sendPageDown(Form_Control mainForm, bool keyEvent, bool clientRotate, int rawImageWidth, int rawImageHeight)
        {
            // Same axis mapping as sendPageUp.
            int verticalExtent, horizontalExtent;
            if (clientRotate)
            {
                horizontalExtent = rawImageHeight;
                verticalExtent = rawImageWidth;
            }
            else
            {
                horizontalExtent = rawImageWidth;
                verticalExtent = rawImageHeight;
            }
            // Starts at three quarters of the vertical extent and moves towards smaller y by the
            // same step as sendPageUp. For verticalExtent = 1920: y0 = 1440, x = 96,
            // end = 1440 - 672 = 768.
            int y0 = verticalExtent * 3 / 4;
            // The multiplication comes before the division, so 1081 * 3 / 4 = 3243 / 4 = 810. For
            // an unrotated image 1080 high: y0 = 810, x = 54, and the end is 810 - 378 = 432. Up
            // and down share the step, so both move 7 * x along y, in opposite directions.
            int x = (int)(verticalExtent * 0.35 / 7d);
            {
                // The column is the horizontal midpoint, as in sendPageUp. Here y falls by x in
                // each move record.
                int[] downRecord = { 0, horizontalExtent / 2, y0, 2 };
                int[] move0 = { 0, horizontalExtent / 2, y0, 0 };
                int[] move1 = { 0, horizontalExtent / 2, y0 - x, 0 };
                int[] move2 = { 0, horizontalExtent / 2, y0 - x * 2, 0 };
                int[] move3 = { 0, horizontalExtent / 2, y0 - x * 3, 0 };
                int[] move4 = { 0, horizontalExtent / 2, y0 - x * 4, 0 };
                int[] move5 = { 0, horizontalExtent / 2, y0 - x * 5, 0 };
                int[] move6 = { 0, horizontalExtent / 2, y0 - x * 6, 0 };
                int[] move7 = { 0, horizontalExtent / 2, y0 - x * 7, 0 };
                // The last record repeats move7's position with 1.
                int[] upRecord = { 0, horizontalExtent / 2, y0 - x * 7, 1 };

                List<int> records = new List<int>();

                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(downRecord[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move0[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move1[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move2[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move3[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move4[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move5[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move6[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(move7[i]);
                }
                for (int i = 0; i < move0.Length; i++)
                {
                    records.Add(upRecord[i]);
                }
                // Sends the ten records with the same pacing as sendPageUp, blocking for at least
                // 40 ms.
                sendMouseMove(mainForm, records, 2);
            }
        }

        /// <summary>
        /// Replays a flat list of four-int records in list order, on the calling thread.
        /// </summary>
        private static void sendMouseMove(Form_Control mainForm, List<int> records, int subReserved)
        {
            // When getConnectionLogic returns null, nothing is sent and the method returns at
            // once, without any sleep.
            if (mainForm.getConnectionLogic() != null)
            {
                int[] SingleTouchEvent = new int[] { 0, 0, 0, 0 };
                // The loop count uses integer division, so 152 ints give 38 iterations. Any
                // trailing one to three ints are ignored.
                for (int i = 0; i < records.Count / 4; i++)
                {
                    // The handler is looked up again for each record. If it becomes null partway
                    // through, the remaining records are skipped, also without sleeping.
                    if (mainForm.getFormMouseHandler() != null)
                    {
                        // Record i starts at index 4i. For i = 2, this sends records[9] as x,
                        // records[10] as y and records[11] as the flag, and records[8] is not
                        // read.
                        mainForm.getFormMouseHandler().sendMouseEventToMobile(records[1 + i * 4], records[2 + i * 4], records[3 + i * 4]);
                        // Sleeping 4 ms after each event spaces the points in time. Thread.Sleep
                        // blocks the calling thread, and actual delays can run longer than
                        // requested depending on the system timer.
                        Thread.Sleep(4);
                    }
                }
                SingleTouchEvent = null;
            }
        }
    }
}
