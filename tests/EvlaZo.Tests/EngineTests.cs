using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using EvlaZo.Common;
using EvlaZo.GameHotKey;
using EvlaZo.GameHotKey.Control;
using EvlaZo.GameHotKey.Model;
using Xunit;

namespace EvlaZo.Tests
{
    /// <summary>
    /// The key-mapping engine on a scheme file, with no form: GameControlMode loads the scheme the way
    /// Form_Control.startControlMode has it load one (that method reads the form, which Mono cannot load).
    /// The schemes folder points at a TempDir while a test runs.
    /// </summary>
    public class EngineTests : IDisposable
    {
        private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        private const string Pack = "com.evlazo.game";
        /// <summary>A wheel key's place on the panel: x, y, width, height (the wheel is 200 wide).</summary>
        private const string Entry = ",150,300,200,200";
        private readonly TempDir dir = new TempDir();
        private readonly string userFolder = GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER;

        public EngineTests() { GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER = dir.Path; }

        public void Dispose()
        {
            GameHotkeyConstant.GAME_CUSTOM_HOTKEY_SAVED_FOLDER = userFolder;
            dir.Dispose();
        }

        private const string Wheel = "87,UP,400,700" + Entry + ";83,DOWN,400,700" + Entry + ";65,LEFT,400,700" + Entry + ";68,RIGHT,400,700" + Entry;

        /// <summary>
        /// A scheme made at 2000x1000 on a 1000x500 panel; the phone now is 1000x500. The editor saves
        /// only the filled boxes of a group: the swipe group has only its UP key.
        /// </summary>
        private GameControlMode Load(string wheel = Wheel, string slide = "73,UP,1000,500,500,250,100,100")
        {
            File.WriteAllText(dir.File(Pack + ".properties"), string.Join("\n",
                "RESOLUTION=2000,1000", "HOTKEY_PANEL_SIZE=1000,500", "SIDE_PERSPECTIVEL_SENSITIVITY=10",
                "DEFAULT=70,CENTER,1500,600,750,300,55,55",
                "DIRECTION=" + wheel, "SLIDE=" + slide,
                "SLIDE_PERSPECTIVEL=38,UP,500,300,250,150,55,55",
                "MACRO=81,CENTER,1700,300,850,150,55,55,PressKeyboard\\nClick 100 200\\nReleaseKeyboard\\nDelay 50",
                "CONTINUOUS_CLICK=69,CENTER,1600,400,800,200,55,55,5", "SMART_F_POINTS=1000,200"));
            GameControlMode gcm = new GameControlMode(null);
            typeof(GameControlMode).GetField("screenResolutionW", Private).SetValue(gcm, 1000);
            typeof(GameControlMode).GetField("screenResolutionH", Private).SetValue(gcm, 500);
            gcm.setPackName(Pack);
            typeof(GameControlMode).GetMethod("initControlKeys", Private).Invoke(gcm, new object[] { gcm.checkWhetherOfficialOrPrivateBeingUsed(Pack) });
            return gcm;
        }

        private static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, Private).GetValue(o);
        }

        private static string Points(IEnumerable<XYPoint> points)
        {
            return string.Join(" ", points.Select(p => p.EventType + "(" + p.X + "," + p.Y + ")"));
        }

        [Fact]
        public void SchemeFileGivesTapDirectionMacroClickAndSlidePointsScaledToThePhone()
        {
            GameControlMode gcm = Load();
            Assert.True(gcm.isOnGameMode(70) && gcm.isOnGameMode(87) && gcm.isOnGameMode(38));
            Assert.False(gcm.isOnGameMode(90));

            // A tap goes down at its scheme point; the phone has half the scheme's resolution.
            Assert.Equal("2(1500,600)", Points(gcm.getGlobalKeyPoints()["70&"]));
            // The swipe key of the half-filled group swipes up from its point and lifts.
            Assert.Equal("2(1000,500) 0(1000,485) 0(1000,470) 0(1000,455) 0(1000,440) 0(1000,350) 1(1000,350)", Points(gcm.getGlobalKeyPoints()["73&"].Reverse()));
            Assert.Equal(new Point(750, 300), new Point(gcm.switchMobilePointX(1500), gcm.switchMobilePointY(600)));
            // With left, up and down filled, left then up swipes up and to the left.
            string group = ";74,LEFT,1000,500,500,250,100,100;75,DOWN,1000,500,500,250,100,100";
            Assert.Equal("1(850,350)", Points(Load(slide: "73,UP,1000,500,500,250,100,100" + group).getGlobalKeyPoints()["74&73&"]
                .Where(p => p.EventType == (int)EventType.END)));
            // The wheel's size (200 panel pixels) is a radius of 100 on the panel, 200 phone pixels.
            Assert.Equal(200, gcm.getDirectionMobileCircle());

            ConcurrentDictionary<int, object> macro = gcm.getControlMacro().getMacroKeyList()["81&"];
            Assert.Equal(new[] { "Click 100 200" }, (List<string>)macro[1]);
            Assert.Equal(new[] { "Delay 50" }, (List<string>)macro[2]);
            Assert.Equal("1600,400,5", Field<GameControlContinuousClick>(gcm, "continuousClick").getContClickKeyList()["69&"]);
            // Its thread (what a held E starts) taps within 5 of the point scaled to the phone, (800,200).
            new GameControlContinuousClick.ContinuousClickThread("69&", "1600,400,5", gcm);
            ConcurrentBag<XYPoint> tap = null;
            for (int i = 0; i < 200 && !gcm.getSendPoints().TryGetValue(gcm.getExistingKeyNumber("69&"), out tap); i++) System.Threading.Thread.Sleep(10);
            XYPoint down = Assert.Single(tap);
            Assert.True(down.EventType == (int)EventType.BEGIN && Math.Abs(down.X - 800) <= 5 && Math.Abs(down.Y - 200) <= 5, Points(tap));

            // F also taps its smart point, scaled as the others: (500,100). (Under Mono the send fails at the
            // form, before the point is taken back.)
            typeof(GameControlMode).GetMethod("pressOptionKey", Private).Invoke(gcm, new object[] { 70 });
            Assert.Equal("2(500,100)", Points(gcm.getSendPoints()[gcm.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SMART_POINT)]));

            // One view-slide key moves the view by the scheme's sensitivity.
            ConcurrentDictionary<string, Point> slide = Field<ConcurrentDictionary<string, Point>>(gcm, "slidePerspectiveMap");
            Assert.Equal(new Point(0, -10), Assert.Single(slide).Value);
            Assert.Equal("38&", slide.Keys.Single());

            // A scheme chosen in the editor (user/<pack>_official_active) is used instead.
            File.WriteAllText(dir.File(Pack + "_official_active.properties"), "");
            Assert.Equal(Pack + "_official_active", gcm.checkWhetherOfficialOrPrivateBeingUsed(Pack));
        }

        [Fact]
        public void WheelDragsAndRockerArcsRunFromTheCentreAndBack()
        {
            GameControlMode gcm = Load();
            ConcurrentDictionary<string, ConcurrentBag<XYPoint>> wheel = gcm.getGlobalKeyPoints();
            // Traditional wheel: down at the centre, 16 moves out to the key's direction.
            List<XYPoint> up = wheel["87&"].ToList();
            Assert.Equal(17, up.Count);
            Assert.Equal("2(399,699)", Points(up.Where(p => p.EventType == (int)EventType.BEGIN)));
            Assert.Equal("0(400,500)", Points(up.Where(p => p.Delay == 0)));
            // Two keys: one point at 45 degrees, whichever came first.
            Assert.Equal("0(259,559)", Points(wheel["65&87&"]));
            Assert.Equal("0(259,559)", Points(wheel["87&65&"]));

            // Rocker: a key is one point on the circle, two keys an arc of five points on it.
            var rocker = Field<ConcurrentDictionary<string, SortedList<string, ConcurrentBag<XYPoint>>>>(gcm, "rockKeyPoints");
            Assert.Equal("0(400,500)", Points(rocker["87&"]["UP"]));
            List<XYPoint> arc = rocker["87&68&"].Values.Select(b => b.Single()).ToList();
            Assert.Equal("0(431,502) 0(461,509) 0(490,521) 0(517,538) 0(541,558)", Points(arc));
            Assert.All(arc, p => Assert.InRange(Math.Sqrt(Math.Pow(p.X - 400, 2) + Math.Pow(p.Y - 700, 2)), 198, 202));
            // Letting go of D while W stays held runs the same arc back, from D's side to W's.
            Assert.Equal("1 2 3 4 5", string.Join(" ", rocker["87&68&_TEMP"].Keys));
            arc.Reverse();
            Assert.Equal(Points(arc), Points(rocker["87&68&_TEMP"].Values.Select(b => b.Single())));
            // Letting go of A instead comes back from A's side.
            Assert.True(rocker["87&65&_TEMP"].Values.First().Single().X < 400);

            // A wheel with only W filled still drags and has its rocker point.
            gcm = Load("87,UP,400,700" + Entry);
            Assert.Equal(Points(up), Points(gcm.getGlobalKeyPoints()["87&"]));
            Assert.Equal("0(400,500)", Points(Field<ConcurrentDictionary<string, SortedList<string, ConcurrentBag<XYPoint>>>>(gcm, "rockKeyPoints")["87&"]["UP"]));
            // A wheel entry cut short after its point gives no size, and the other keys stay.
            Assert.Equal("2(1500,600)", Points(Load("87,UP,400,700").getGlobalKeyPoints()["70&"]));
        }

        [Fact]
        public void ViewSlideStartsOnItsPointMovesEvery10msAndLiftsWhereItIs()
        {
            GameControlMode gcm = Load();
            var view = new GameControlSlideView(gcm);
            var seen = new List<XYPoint>();
            ConcurrentBag<XYPoint> last = null;
            // Each step puts a new list of points for the view slide's finger.
            Action take = () =>
            {
                ConcurrentBag<XYPoint> bag;
                int hand = gcm.getExistingKeyNumber(GameHotkeyConstant.VIRTUAL_CODE_SLIDE_PERSPECTIVEL);
                if (gcm.getSendPoints().TryGetValue(hand, out bag) && bag != last) seen.Add((last = bag).Single());
            };
            try
            {
                view.slideSpecialHandle((int)EventType.BEGIN, new Point(5, 0));
                for (var t = DateTime.Now; DateTime.Now - t < TimeSpan.FromMilliseconds(300);) take();
                view.slideSpecialHandle((int)EventType.END, Point.Empty);
                for (var t = DateTime.Now; (seen.Count == 0 || seen.Last().EventType != (int)EventType.END) && DateTime.Now - t < TimeSpan.FromSeconds(1);) take();
            }
            finally
            {
                // Under Mono the send itself fails (it reaches the form), so the timer is not closed by END.
                Field<System.Timers.Timer>(view, "sendFirstMove")?.Close();
            }

            // One finger, down 5 px from the view point (500,300 in the scheme, 250,150 on the phone), 5 px
            // further every step, then up where it is. (Under Mono the send fails at the form before BEGIN
            // turns into MOVE, and before END frees the finger.)
            Assert.True(seen.Count >= 5, Points(seen));
            XYPoint end = seen.Last();
            Assert.Equal((int)EventType.END, end.EventType);
            seen.RemoveAt(seen.Count - 1);
            Assert.Equal((int)EventType.BEGIN, seen[0].EventType);
            Assert.All(seen, p => Assert.True(p.Y == 150 && p.X > 250 && p.X % 5 == 0, Points(seen)));
            Assert.Equal(seen.Select(p => p.X).OrderBy(x => x), seen.Select(p => p.X));
            Assert.True(end.Y == 150 && end.X >= seen.Last().X, Points(seen) + " / " + Points(new[] { end }));
        }
    }
}
