/*
 * Runs a sorting game in which good and bad heads drop one at a time onto a lever the player
 * tilts, and a head that comes to rest on the wrong ground fails the level. The constructor builds
 * one shared PhysicsSimulator, a fixed pool of disabled heads, the scenery, the lever and the
 * overlay controls, and no sprite is created after that. A Storyboard serves as the game clock:
 * each Completed event applies arrow-key torque to the lever, steps the simulation, polls every
 * head for scoring, drops a new head on a tick count and restarts the storyboard. SetupLevel
 * resets the pool and counters between levels, and the failed and success overlays pause play
 * until the player retries or continues.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using System.Windows.Browser;
using System.Collections.Generic;

namespace SortTheFoobars
{
    public partial class Page : UserControl
    {
        /// <summary>
        /// Size of each head pool, so there are 20 good and 20 bad heads; SetupLevel also uses it
        /// as the per-level step and the lower bound of the drop interval.
        /// </summary>
        const int _numHeadSprites = 20;

        /// <summary>
        /// Storyboard from the XAML used as the game loop; _timer_Completed restarts it on every
        /// path, so it keeps ticking even while the game is paused.
        /// </summary>
        private Storyboard _timer = null;
        private PhysicsSimulator _physicsSimulator = null;
        private Canvas _parentCanvas = null;
        /// <summary>
        /// Set by DoFailedLevel and DoCompletedLevel and cleared by SetupLevel; while it is true, a
        /// tick only restarts the storyboard.
        /// </summary>
        private bool _gamePaused = false;
        private bool _gameInitialized = false;
        private bool _firstTime = true;

        private KeyInputHelper _keyInputHelper = new KeyInputHelper();
        private ucLever _lever = null;

        private ucIntro _ucIntro = null;
        private ucLevelSuccess _ucLevelSuccess = null;
        private ucLevelFailed _ucLevelFailed = null;

        private int _levelNum = 1;
        /// <summary>
        /// Number of heads of each kind in the current level, so a level holds this many good heads
        /// plus this many bad ones.
        /// </summary>
        private int _numHeadsThisLevel = 2;
        /// <summary>
        /// Per-kind drop counters that AddAHead compares with _numHeadsThisLevel to stop dropping
        /// that kind.
        /// </summary>
        private int _numGoodHeadsDropped = 0;
        private int _numBadHeadsDropped = 0;
        /// <summary>
        /// Counts scored heads of both kinds; the level completes when this reaches twice
        /// _numHeadsThisLevel.
        /// </summary>
        private int _numHeadsScored = 0;

        // allowing a head to drop every 150 ticks
        private int _tickCountTillDrop = 150;
        /// <summary>
        /// Ticks since the last drop, reset to zero whenever a drop happens.
        /// </summary>
        private int _tickCountCurrent = 0;

        private List<ucHead> _spritesHeadGood = new List<ucHead>();
        private List<ucHeadBad> _spritesHeadBad = new List<ucHeadBad>();
        /// <summary>
        /// Scenery and the lever, each updated on every tick after the simulation step.
        /// </summary>
        private List<SpriteBase> _spritesEnvironment = new List<SpriteBase>();

        private SoundHelper _soundScore;

        public Page()
        {
            InitializeComponent();
            txtHyperlinkHome.MouseLeftButtonDown += new MouseButtonEventHandler(txtHyperlinkHome_MouseLeftButtonDown);

            _parentCanvas = FindName("parentCanvas") as Canvas;

            // setup physics
            _physicsSimulator = new PhysicsSimulator(new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 500));
            // Gravity of 500 along positive Y, which points down the canvas, so heads fall toward
            // the grounds.
            _physicsSimulator.Iterations = 10;

            // create the sprites
            for (int i = 0; i < _numHeadSprites; i++)
            {
                // good head
                ucHead head = new ucHead(_physicsSimulator, _parentCanvas);
                // Heads are added to the canvas and the pool only here; AddAHead enables and shows
                // one per drop, and SetupLevel disables and hides them all.
                _parentCanvas.Children.Add(head);
                _spritesHeadGood.Add(head);
                // do not start off as enabled, will be enabled by timer
                head.BodyObject.Enabled = false;
            }

            for (int i = 0; i < _numHeadSprites; i++)
            {
                // bad head
                // heads that should be dropped and not scored
                ucHeadBad headBad = new ucHeadBad(_physicsSimulator);
                _parentCanvas.Children.Add(headBad);
                _spritesHeadBad.Add(headBad);
                // do not start off as enabled, will be enabled by timer
                headBad.BodyObject.Enabled = false;
            }

            // environment
            ucWall wall = new ucWall(_physicsSimulator);
            _parentCanvas.Children.Add(wall);
            _spritesEnvironment.Add(wall);
            // Body positions give the center, so half the width places the wall flush with the
            // canvas's left edge.
            wall.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2((float)(wall.getWidth / 2.0), 180);
            wall.Update();

            ucTreeLarge tree1 = new ucTreeLarge(_physicsSimulator);
            _parentCanvas.Children.Add(tree1);
            _spritesEnvironment.Add(tree1);
            // Placed half a width in from the right edge and half a height plus 30 down, so the
            // tree's top sits 30 units below the canvas top.
            tree1.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2((float)(_parentCanvas.Width - tree1.getWidth / 2.0f), (float)(tree1.getHeight / 2.0f) + 30);
            tree1.Update();

            ucLeverSupport leverSupport = new ucLeverSupport(_physicsSimulator);
            _parentCanvas.Children.Add(leverSupport);
            _spritesEnvironment.Add(leverSupport);
            leverSupport.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2(320, 320);
            leverSupport.Update();

            _lever = new ucLever(_physicsSimulator);
            _parentCanvas.Children.Add(_lever);
            _spritesEnvironment.Add(_lever);
            // The lever starts at the canvas center; the only thing that drives it is the
            // arrow-key torque in _timer_Completed.
            _lever.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2((float)(_parentCanvas.Width / 2.0), (float)(_parentCanvas.Height / 2.0));
            _lever.Update();

            ucGround ground = new ucGround(_physicsSimulator);
            _parentCanvas.Children.Add(ground);
            _spritesEnvironment.Add(ground);
            // Sits flush with the bottom edge; groundTwo below shares that bottom line but is
            // centered at x = 480.
            ground.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2((float)(ground.getWidth / 2.0), (float)(_parentCanvas.Height - ground.getHeight / 2.0));
            ground.Update();
      
            ucGroundTwo groundTwo = new ucGroundTwo(_physicsSimulator);
            _parentCanvas.Children.Add(groundTwo);
            _spritesEnvironment.Add(groundTwo);
            groundTwo.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2(480, (float)(_parentCanvas.Height - groundTwo.getHeight / 2.0));
            groundTwo.Update();

 

            // user controls on top of all else
            _ucIntro = new ucIntro();
            _parentCanvas.Children.Add(_ucIntro);
            _ucIntro.StartClick += new ucIntro.StartClickedHandler(_ucIntro_StartClick);
            
            // level failed control
            _ucLevelFailed = new ucLevelFailed();
            // Both result overlays start collapsed; DoFailedLevel and DoCompletedLevel show them,
            // and SetupLevel hides them again.
            _ucLevelFailed.Visibility = Visibility.Collapsed;
            _parentCanvas.Children.Add(_ucLevelFailed);
            _ucLevelFailed.RetryClick += new ucLevelFailed.RetryClickedHandler(_ucLevelFailed_RetryClick);

            // level success control
            _ucLevelSuccess = new ucLevelSuccess();
            _ucLevelSuccess.Visibility = Visibility.Collapsed;
            _parentCanvas.Children.Add(_ucLevelSuccess);
            _ucLevelSuccess.ContinueClick += new ucLevelSuccess.ContinueClickedHandler(_ucLevelSuccess_ContinueClick);

            // setup routine for managing Silverlight/browser resizing
            Application.Current.Host.Content.Resized += new EventHandler(BrowserHost_Resize);

            // setup sound
            _soundScore = new SoundHelper(_parentCanvas, "/sounds/score.wma", 3);
    

            // setup keyboard
            this.KeyDown += new KeyEventHandler(_keyInputHelper.Page_KeyDown);
            // The helper only records key state here; the lever reads it once per tick, so a held
            // key adds torque on every tick.
            this.KeyUp += new KeyEventHandler(_keyInputHelper.Page_KeyUp);

            _timer = this.FindName("timer") as Storyboard;
            // Completed drives the game loop; the storyboard does not begin until StartGame.
            _timer.Completed += new EventHandler(_timer_Completed);
        }
        
        /// <summary>
        /// Invoked after all resources are in memory.
        /// </summary>
        private void dl_AllDownloadsComplete(object source)
        {
            SetupLevel();
        }

        private void dl_DownloadItemComplete(object source)
        {
        }

        private void txtHyperlinkHome_MouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // Navigates the browser window away from the game to the home page.
            System.Windows.Browser.HtmlPage.Window.Navigate(new Uri("http://www.game-author.example", UriKind.Absolute));
        }

        private void _ucLevelSuccess_ContinueClick(object source)
        {
            // The storyboard never stopped, so play resumes on the next tick once SetupLevel
            // clears _gamePaused.
            _levelNum++;
            SetupLevel();
        }

        private void _ucLevelFailed_RetryClick(object source)
        {
            // Retry replays the same level number.
            SetupLevel();
        }

        private void SetupLevel()
        {
            _ucLevelFailed.Visibility = Visibility.Collapsed;
            _ucLevelSuccess.Visibility = Visibility.Collapsed;

            txtLevel.Text = "Level " + _levelNum;
            // Two heads of each kind per level, capped at the pool size: level 3 gives 6, and
            // level 10 or higher gives 20.
            _numHeadsThisLevel = _levelNum * 2;
            if (_numHeadsThisLevel > _numHeadSprites)
                _numHeadsThisLevel = _numHeadSprites;

            // The drop interval shrinks by 20 ticks per level with a lower bound of 20: level 1
            // gives 130 and level 6 gives 30, while level 7 would give 10 and is raised to 20.
            _tickCountTillDrop = 150 - (_levelNum * _numHeadSprites);
            if (_tickCountTillDrop < _numHeadSprites)
                _tickCountTillDrop = _numHeadSprites;

            // Every pooled head is reset, not only those used in the last level, so no flags carry
            // over from a failed level.
            foreach (ucHead head in _spritesHeadGood)
            {
                head.HasBeenDropped = false;
                head.HasBeenScored = false;
                head.HasHitLeftGround = false;
                head.HasHitRightGround = false;
                head.RestingCount = 0;
                // A disabled body takes no part in the simulation, and ReadyToBeScored needs an
                // enabled body, so these heads cannot score.
                head.BodyObject.Enabled = false;
                head.Visibility = Visibility.Collapsed;
            }
            foreach (ucHeadBad head in _spritesHeadBad)
            {
                head.HasBeenDropped = false;
                head.HasBeenScored = false;
                head.HasHitLeftGround = false;
                head.HasHitRightGround = false;
                head.RestingCount = 0;
                head.BodyObject.Enabled = false;
                head.Visibility = Visibility.Collapsed;
            }

            // Clearing the pause flag is what restarts play, because the storyboard loop kept
            // running.
            _gamePaused = false;
            _numGoodHeadsDropped = 0;
            _numBadHeadsDropped = 0;
            _numHeadsScored = 0;

            // Discards any force, torque or impulse still pending on the lever; its position and
            // angle are left as they are.
            _lever.BodyObject.ClearForce();
            _lever.BodyObject.ClearTorque();
            _lever.BodyObject.ClearImpulse();
        }

        private void _ucIntro_StartClick(object source)
        {
            StartGame();
        }

        private void StartGame()
        {
            _ucIntro.Visibility = Visibility.Collapsed;
            txtLevel.Visibility = Visibility.Visible;

            // The first head drops at once, and later ones wait for the tick counter.
            AddAHead();

            _timer.Begin();
        }

        private void AddAHead()
        {
            Random rndm = new Random();

            // Next(0, 30) returns 0 to 29, so 16 of the 30 values pick a good head while any
            // remain; otherwise a bad head drops if any remain, with a good head as the fallback.
            // Once both counts reach _numHeadsThisLevel, nothing drops.
            bool dropGood = false;
            bool dropBad = false;
                
            // RND rules: when we haven't droppped all the good or bad heads yet
            if (rndm.Next(0, 30) <= 15 && _numGoodHeadsDropped < _numHeadsThisLevel)
                dropGood = true;
            else if (_numBadHeadsDropped < _numHeadsThisLevel)
                dropBad = true;
            else if (_numGoodHeadsDropped < _numHeadsThisLevel)
                dropGood = true;
            

            if (dropGood)
            {
                // dropping a good little head
                foreach (ucHead head in _spritesHeadGood)
                {
                    // Takes the first pooled head not yet dropped this level; a pool of 20 covers
                    // the maximum of 20 per kind.
                    if (!head.HasBeenDropped)
                    {
                        head.BodyObject.ClearForce();
                        head.BodyObject.ClearTorque();
                        // Clearing the forces and velocity makes a reused head start its fall from
                        // rest, at x 300 to 339 and 60 units above the canvas top.
                        head.BodyObject.LinearVelocity = new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0);
                        head.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2(rndm.Next(300, 340), -60);
                        head.Update();

                        head.BodyObject.Enabled = true;
                        head.Visibility = Visibility.Visible;

                        head.HasBeenDropped = true;

                        break;
                    }
                }
                _numGoodHeadsDropped++;
            }
            else if (dropBad)
            {
                // dropping a bad little head
                foreach (ucHeadBad head in _spritesHeadBad)
                {
                    if (!head.HasBeenDropped)
                    {
                        head.BodyObject.ClearForce();
                        head.BodyObject.ClearTorque();
                        head.BodyObject.LinearVelocity = new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, 0);
                        // Bad heads use the same reset and the same spawn band as good heads.
                        head.BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2(rndm.Next(300, 340), -60);
                        head.Update();

                        head.BodyObject.Enabled = true;
                        head.Visibility = Visibility.Visible;

                        head.HasBeenDropped = true;

                        break;
                    }
                }
                _numBadHeadsDropped++;
            }
        }

        private void _timer_Completed(object sender, EventArgs e)
        {
            if (_firstTime == true)
            {
                _firstTime = false;
            }

            if (_gamePaused)
            {
                // While paused, the tick only restarts the storyboard without a step, which keeps
                // the loop alive for SetupLevel to resume.
                _timer.Begin();
                return;
            }

            // A torque of 500000 is applied on each tick a key is held, negative for left and
            // positive for right, so holding both keys cancels out.
            if (_keyInputHelper.KeyLeftPressed)
                _lever.BodyObject.ApplyTorque(-500000.0f);
            if (_keyInputHelper.KeyRightPressed)
                _lever.BodyObject.ApplyTorque(500000.0f);
            
            // A fixed step of 0.02 seconds per tick, whatever time the storyboard actually took.
            _physicsSimulator.Update(0.02f);

            foreach (SpriteBase spriteEnv in _spritesEnvironment)
            {
                spriteEnv.Update();
            }

            foreach (ucHead head in _spritesHeadGood)
            {
                head.Update();

                // ReadyToBeScored increments the head's RestingCount each time it is read, so
                // reading it once per tick here sets the pace of the resting delay.
                if (head.ReadyToBeScored && !head.HasBeenScored)
                {
                    // failed
                    if (head.HasHitLeftGround)
                        DoFailedLevel();
                    else
                        _soundScore.Play();

                    // The head is scored and counted even when the level has just failed, and
                    // disabling its body ends both its physics and its polling.
                    head.Score();

                    head.BodyObject.Enabled = false;
                    head.HasBeenScored = true;
                    _numHeadsScored++;
                }
            }

            foreach (ucHeadBad head in _spritesHeadBad)
            {
                head.Update();

                // Bad heads follow the opposite rule: resting on the right ground fails the level.
                if (head.ReadyToBeScored && !head.HasBeenScored)
                {
                    // failed
                    if (head.HasHitRightGround)
                        DoFailedLevel();
                    else
                        _soundScore.Play();

                    head.Score();

                    head.BodyObject.Enabled = false;
                    head.HasBeenScored = true;
                    _numHeadsScored++;
                }
            }

            _tickCountCurrent++;
            // With a threshold of 150, a drop happens on the 151st tick after the last one, and
            // then the counter restarts.
            if (_tickCountCurrent > _tickCountTillDrop)
            {
                _tickCountCurrent = 0;
                AddAHead();
            }

            // check to see if level is done; a head on the wrong ground in this tick has failed it
            if (_numHeadsScored == _numHeadsThisLevel * 2 && !_gamePaused)
            {
                // For example, level 2 has 4 heads of each kind, so it completes when 8 heads have
                // been scored.
                DoCompletedLevel();
            }
            
            // Restarting the storyboard here makes its next Completed event the next tick.
            _timer.Begin();
        }


        private void BrowserHost_Resize(object sender, EventArgs e)
        {
            LayoutContent();
        }

        private void DoFailedLevel()
        {
            _keyInputHelper.ClearKeys();
            // Pausing freezes the game on the next tick; the overlay's Retry handler calls
            // SetupLevel to resume.
            _gamePaused = true;
            _ucLevelFailed.Visibility = Visibility.Visible;
        }

        private void DoCompletedLevel()
        {
            _keyInputHelper.ClearKeys();
            _gamePaused = true;
            // This overlay's Continue handler advances _levelNum before calling SetupLevel.
            _ucLevelSuccess.Visibility = Visibility.Visible;
        }

        private void LayoutContent()
        {
            // detect browser/silverlight space
            double browsY = Application.Current.Host.Content.ActualHeight;
            double browsX = Application.Current.Host.Content.ActualWidth;

            double sprtX = _parentCanvas.Width;
            double sprtY = _parentCanvas.Height;

            double ratioX = browsX / sprtX;
            double ratioY = browsY / sprtY;

            // Takes the smaller ratio so the whole canvas fits. For example, a 1000 by 600 area
            // and a 640 by 480 canvas give ratios of 1.5625 and 1.25, so the scale is 1.25.
            double scale = ratioX > ratioY ? ratioY : ratioX;

            ScaleTransform st = _parentCanvas.FindName("scaleWindow") as ScaleTransform;

            st.ScaleX = scale;
            st.ScaleY = scale;

            // Centers the scaled canvas; in that example the top is (600 - 600) / 2 = 0 and the
            // left is (1000 - 800) / 2 = 100.
            _parentCanvas.SetValue(Canvas.TopProperty, (browsY - scale * sprtY) / 2);
            _parentCanvas.SetValue(Canvas.LeftProperty, (browsX - scale * sprtX) / 2);

        }
    }
}
