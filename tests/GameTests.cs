using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SortTheFoobars;
using Stubs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test starts App as the host does and plays it as a player would. The stand-in's clock
    /// and Application.Current are shared, so these run one at a time, in this one class.
    /// </summary>
    public class GameTests
    {
        /// <summary>
        /// Console output is redirected here so that tests can count sound plays and navigations by
        /// matching that text.
        /// </summary>
        private readonly StringWriter _output = new StringWriter();

        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh writer and an App
        /// started after Plugin.Start has reset the clock.
        /// </summary>
        public GameTests()
        {
            Console.SetOut(_output);
            Plugin.Start<App>(640, 480);
        }

        [Fact]
        public void StartHidesTheIntroShowsTheLevelAndDropsAHead()
        {
            Assert.NotNull(Visible("btnStart"));
            Assert.Null(Visible("txtLevel"));

            Plugin.Click("btnStart");
            Assert.Null(Visible("btnStart"));
            Assert.Equal("Level 1", ((TextBlock)Visible("txtLevel")).Text);
            SpriteBase head = HeadsInPlay().Single();
            double top = Top(head);
            Plugin.Run(0.5);
            // Half a second is 25 frames, in which the head must fall by more than 20.
            Assert.True(Top(head) > top + 20);
        }

        [Fact]
        public void ArrowsTurnTheLeverAndTheSpringBringsItBack()
        {
            Plugin.Click("btnStart");
            // Before the first head reaches the lever, about a second after the start.
            Plugin.KeyDown(Key.Space);
            Plugin.Run(0.5);
            Plugin.KeyUp(Key.Space);
            Assert.Equal(0, LeverAngle());

            Plugin.KeyDown(Key.Right);
            Plugin.Run(0.5);
            Plugin.KeyUp(Key.Right);
            double turned = LeverAngle();
            Assert.True(turned > 30);
            Plugin.Run(1.5);
            // After 75 frames of spring the lever must have come back by at least 10 degrees,
            // without swinging past 0.
            Assert.InRange(LeverAngle(), 0, turned - 10);

            Plugin.KeyDown(Key.Left);
            Plugin.Run(0.5);
            Plugin.KeyUp(Key.Left);
            Assert.True(LeverAngle() < -10);
        }

        [Fact]
        public void AHeadOnTheWrongGroundFailsTheLevelUntilRetry()
        {
            Plugin.Click("btnStart");
            RunUntil(() => HeadsInPlay().Any(h => Top(h) > 400), () => Steer(false));
            // Left is released and Right stays held through the pause below, so an unchanged angle
            // shows that input does nothing while paused.
            Plugin.KeyUp(Key.Left);
            Plugin.KeyDown(Key.Right);
            RunUntil(() => Visible("btnRetry") != null);

            // Paused once the scored head is hidden: nothing moves, though Right is still held.
            Plugin.Run(0.6);
            double angle = LeverAngle();
            // The tops of all heads in play are joined into one string, so a single comparison
            // covers each head and their order.
            string tops = string.Join(",", HeadsInPlay().Select(Top));
            Plugin.Run(1);
            Assert.Equal(angle, LeverAngle());
            Assert.Equal(tops, string.Join(",", HeadsInPlay().Select(Top)));

            Plugin.Click("btnRetry");
            Assert.Null(Visible("btnRetry"));
            Assert.Empty(HeadsInPlay());
            Plugin.Run(1);
            Assert.True(LeverAngle() < angle);
            // Heads drop again after Retry; RunUntil waits for the first within its frame limit.
            RunUntil(() => HeadsInPlay().Any());
        }

        [Fact]
        public void TheLastHeadOnTheWrongGroundFailsTheLevelWithoutCompletingIt()
        {
            Plugin.Click("btnStart");
            List<SpriteBase> dropped = new List<SpriteBase>();
            // Each frame appends newly visible heads in the order they appeared, so dropped[3] is
            // the fourth head to drop; only that head is steered the wrong way.
            RunUntil(() => Visible("btnRetry") != null, () =>
            {
                dropped.AddRange(HeadsInPlay().Except(dropped));
                Steer(true, dropped.Count == 4 ? dropped[3] : null);
            });
            // Three score sounds: the first three heads scored before the fourth failed the level.
            Assert.Equal(3, Regex.Matches(_output.ToString(), "play /sounds/score.wma").Count);
            Assert.Null(Visible("btnContinue"));
        }

        [Fact]
        public void EveryHeadOnItsOwnGroundScoresAndCompletesTheLevel()
        {
            Plugin.Click("btnStart");
            RunUntil(() => Visible("btnContinue") != null, () => Steer(true));
            // Four score sounds, one for each head steered to its own ground.
            Assert.Equal(4, Regex.Matches(_output.ToString(), "play /sounds/score.wma").Count);
            Plugin.Run(0.6);
            Assert.Empty(HeadsInPlay());

            Plugin.Click("btnContinue");
            Assert.Null(Visible("btnContinue"));
            Assert.Equal("Level 2", ((TextBlock)Visible("txtLevel")).Text);
        }

        [Fact]
        public void AHeadHittingTheLeverSaysOuch()
        {
            Plugin.Click("btnStart");
            Plugin.Run(1.5);
            // The character class accepts either ouchy_oo.wma or ouchy_ow.wma.
            Assert.Matches("play /sounds/ouchy_o[ow].wma", _output.ToString());
        }

        [Fact]
        public void TheHomeLinkNavigatesToTheAuthorsSite()
        {
            Plugin.Click("txtHyperlinkHome");
            Assert.Contains("navigate http://www.game-author.example/", _output.ToString());
        }

        [Fact]
        public void ResizingScalesTheCanvasToFitAndCentresIt()
        {
            Canvas canvas = (Canvas)Visible("parentCanvas");
            ScaleTransform scale = (ScaleTransform)canvas.RenderTransform;

            Plugin.Resize(1280, 720);
            // For 1280 by 720 the scale is the smaller of 1280/640 = 2 and 720/480 = 1.5, so 1.5;
            // the canvas is then 960 wide, leaving (1280 - 960) / 2 = 160 on the left and 0 on
            // top.
            Assert.Equal(new[] { 1.5, 1.5, 160, 0 }, new[] { scale.ScaleX, scale.ScaleY, Left(canvas), Top(canvas) });
            Plugin.Resize(320, 480);
            // For 320 by 480 the scale is the smaller of 0.5 and 1, so 0.5; the canvas is 240
            // high, leaving (480 - 240) / 2 = 120 on top.
            Assert.Equal(new[] { 0.5, 0.5, 0, 120 }, new[] { scale.ScaleX, scale.ScaleY, Left(canvas), Top(canvas) });
        }

        [Fact]
        public void SoundCopiesPlayInTurnOnceTheirSilentLoadHasEnded()
        {
            Canvas canvas = new Canvas();
            SoundHelper sound = new SoundHelper(canvas, "/sounds/score.wma", 3);
            sound.Play();
            Plugin.Run(0.02);
            // Copy 1 muted shows the order: copies 1, 2, 0, 1 play next.
            ((MediaElement)canvas.Children[1]).Volume = 0;
            for (int i = 0; i < 4; i++)
                sound.Play();
            // The two plays that reach the muted copy 1 add no play line, leaving those of copies
            // 2 and 0.
            Assert.Equal(2, Regex.Matches(_output.ToString(), "play /sounds/score.wma").Count);

            // Looping replays each copy that ends, 1 and 2; copy 0, stopped and muted, stays out.
            sound.LoopSound = true;
            MediaElement first = (MediaElement)canvas.Children[0];
            first.Stop();
            first.Volume = 0;
            Plugin.Run(0.02);
            // The two earlier lines plus the looped replays of copies 1 and 2 give 4.
            Assert.Equal(4, Regex.Matches(_output.ToString(), "play /sounds/score.wma").Count);
        }

        private static void RunUntil(Func<bool> done, Action everyFrame = null)
        {
            // At most 3000 frames, 60 seconds of game time; the action runs before each frame, and
            // the final assert fails the test if the condition never held.
            for (int frame = 0; frame < 3000 && !done(); frame++)
            {
                if (everyFrame != null)
                    everyFrame();
                Plugin.Run(0.02);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Steers the lowest head on the lever as a player would, towards its own side or the
        /// other (and the contrary head the other way): holds that side's key while the lever leans
        /// less than 10 degrees to it.
        /// </summary>
        private static void Steer(bool toOwnGround, SpriteBase contrary = null)
        {
            // Among heads with a top under 300 and a left within 160 of 320, the lowest on screen
            // (largest top) is steered.
            SpriteBase head = HeadsInPlay().Where(h => Top(h) < 300 && Math.Abs(Left(h) - 320) < 160).OrderByDescending(Top).FirstOrDefault();
            // Right is chosen for a ucHead sent to its own ground: true == (true != false). A
            // ucHeadBad sent to its own ground, or the contrary ucHead, gives false and goes left.
            bool right = head != null && (head is ucHead) == (toOwnGround != (head == contrary));
            Hold(Key.Right, right && LeverAngle() < 10);
            // Both keys are released when there is no head, and a key is released once the lever
            // leans 10 degrees its way.
            Hold(Key.Left, head != null && !right && LeverAngle() > -10);
        }

        private static void Hold(Key key, bool down)
        {
            if (down)
                Plugin.KeyDown(key);
            else
                Plugin.KeyUp(key);
        }

        private static IEnumerable<FrameworkElement> Elements()
        {
            return Plugin.Walk().Select(item => item.Key);
        }

        private static FrameworkElement Visible(string name)
        {
            return Elements().FirstOrDefault(e => e.Name == name);
        }

        /// <summary>
        /// The visible heads that have been dropped; the others wait above the canvas at -100.
        /// </summary>
        private static List<SpriteBase> HeadsInPlay()
        {
            // Waiting heads sit at exactly -100, so the strict comparison leaves them out.
            return Elements().OfType<SpriteBase>()
                .Where(s => (s is ucHead || s is ucHeadBad) && Top(s) > -100).ToList();
        }

        private static double LeverAngle()
        {
            return Elements().OfType<ucLever>().Single().RotationTransform.Angle;
        }

        private static double Left(UIElement element)
        {
            return (double)element.GetValue(Canvas.LeftProperty);
        }

        private static double Top(UIElement element)
        {
            return (double)element.GetValue(Canvas.TopProperty);
        }
    }
}
