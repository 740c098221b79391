/*
 * Circular physics sprite for a head that falls onto ground pieces. Its collision handler records
 * which ground tag it touched last and, on a fast hit, starts a wince animation and plays a sound.
 * ReadyToBeScored counts reads while the head rests on ground until it can be scored, and Score
 * plays an animation that hides the head when it completes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Mathematics;
using System.Collections.Generic;
using System;

namespace SortTheFoobars
{
    public partial class ucHead : SpriteBase
    {
        public bool HasBeenDropped { get; set; }
        public bool HasBeenScored { get; set; }
        public bool HasHitRightGround { get; set; }
        public bool HasHitLeftGround { get; set; }
        public int RestingCount { get; set; }

        /// <summary>
        /// Each read while the head has touched ground and its body is enabled adds one to
        /// RestingCount, so it returns true only after more than 150 such reads. Reading it has
        /// this side effect, and nothing in this class resets the count.
        /// </summary>
        public bool ReadyToBeScored
        {
            get
            {
                if ((this.HasHitLeftGround || this.HasHitRightGround) && this.BodyObject.Enabled)
                {
                    if (this.RestingCount > 150)
                        return true;
                    this.RestingCount++;
                }
                return false;
            }
        }

        private List<SoundHelper> _soundOuchy;

        public ucHead(PhysicsSimulator physicsSim, Canvas parentCanvas)
            : base(physicsSim)
        {
            this.InitializeComponent();
            this.RotationTransform = this.FindName("rotateSprite") as RotateTransform;
            this.TranslationTransform = this.FindName("translateTransform") as TranslateTransform;
            this.timeLineOuchy.Completed += _timeLineOuchy_Completed;
            this.timelineScore.Completed += _timelineScore_Completed;

            // The radius is half the control's width, so the XAML width sets the ball size; the
            // mass is 0.5.
            this.BodyObject = BodyFactory.Instance.CreateCircleBody(physicsSim, (float)this.getWidth / 2f, .5f);
            Geom g = GeomFactory.Instance.CreateCircleGeom(physicsSim, this.BodyObject, (float)this.getWidth / 2, 20);
            g.Tag = "headGood";
            // Heads share collision group 200, so in Farseer they pass through one another.
            g.CollisionGroup = 200;
            g.Collision+=HandleCollision;

            _soundOuchy = new List<SoundHelper>();
            _soundOuchy.Add(new SoundHelper(parentCanvas, "/sounds/ouchy_oo.wma", 3));
                                         
            // Starts 100 units above the canvas origin until something moves it.
            this.BodyObject.Position = new Vector2(0, -100);
            this.Update();
        }
       
        void _timelineScore_Completed(object sender, EventArgs e)
        {
            this.timelineScore.Stop();
            this.Visibility = Visibility.Collapsed;
        }

        void _timeLineOuchy_Completed(object sender, EventArgs e)
        {
            this.timeLineOuchy.Stop();
            this.timelineMoveEyes.Begin();
        }

        public void Score()
        {
            timelineScore.Begin();
        }

        private bool HandleCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // Only a speed above 300 in +X or +Y triggers the wince; fast motion left or up has
            // negative components and does not.
            if (this.BodyObject.LinearVelocity.X > 300 || this.BodyObject.LinearVelocity.Y > 300)
            {
                this.timeLineOuchy.Begin();
                 
                Random rnd = new Random();
                // Random.Next excludes its upper bound, so with a single helper this always picks
                // index 0.
                _soundOuchy[rnd.Next(0, _soundOuchy.Count - 1)].Play();
            }
              
            // The two flags are set exclusively, so they track whichever ground was touched most
            // recently.
            if(g1.Tag.ToString() == "groundLeft" || g2.Tag.ToString() == "groundLeft")
            {
                this.HasHitLeftGround = true;
                this.HasHitRightGround = false;
            }

            if (g1.Tag.ToString() == "groundRight" || g2.Tag.ToString() == "groundRight")
            {
                this.HasHitLeftGround = false;
                this.HasHitRightGround = true;
            }
            // Returning true lets the physics engine resolve the contact normally.
            return true;
        }
    }
}
