/*
 * Defines the bad head: a circular physics body whose collision handler records which ground it
 * last touched and plays an ouch animation and sound on hard hits. Page reads ReadyToBeScored once
 * per tick; the property counts reads after a ground contact and turns true once enough have
 * passed, after which Page calls Score and disables the body. When the score animation ends, the
 * sprite collapses. Page resets the public flags through SetupLevel before each level.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FarseerGames.FarseerPhysics;
using System.Windows.Media.Animation;
using System.Collections.Generic;

using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace SortTheFoobars
{
    public partial class ucHeadBad : SpriteBase
    {
        public ucHeadBad(PhysicsSimulator physicsSim) : base(physicsSim)
        {
            this.InitializeComponent();

            RotationTransform = FindName("rotateSprite") as RotateTransform;
            TranslationTransform = FindName("translateTransform") as TranslateTransform;

            // A hard hit plays the ouch animation followed by the eye animation; the end of the
            // score animation hides the sprite.
            timeLineOuchy.Completed += new EventHandler(_timeLineOuchy_Completed);
            timelineScore.Completed += new EventHandler(_timelineScore_Completed);

            // Circle whose radius is half the control width, with a mass of 0.5.
            BodyObject = BodyFactory.Instance.CreateCircleBody(physicsSim, ((float)getWidth) / 2.0f, 0.5f);

            // The last argument is the number of edges of the polygon that approximates the
            // circle.
            Geom geom = GeomFactory.Instance.CreateCircleGeom(physicsSim, BodyObject, ((float)getWidth) / 2.0f, 20);
            geom.Tag = "headBad";
            // Every bad head gets group 200, and Farseer skips collisions between geometries that
            // share a nonzero group, so bad heads pass through one another.
            geom.CollisionGroup = 200;
            geom.Collision += new Geom.CollisionEventHandler(HandleCollision);

            _soundOuchy = new List<SoundHelper>();
            _soundOuchy.Add(new SoundHelper(canvas, "/sounds/ouchy_ow.wma", 3));

            // Parked above the visible area until AddAHead moves it to its drop position.
            BodyObject.Position = new FarseerGames.FarseerPhysics.Mathematics.Vector2(0, -100);

            Update();
        }

        private void _timelineScore_Completed(object sender, EventArgs e)
        {
            timelineScore.Stop();
            this.Visibility = Visibility.Collapsed;
        }

        private void _timeLineOuchy_Completed(object sender, EventArgs e)
        {
            timeLineOuchy.Stop();
            timelineMoveEyes.Begin();
        }

        private List<SoundHelper> _soundOuchy;
        private bool _hasBeenDropped;
        private bool _hasBeenScored;
        private bool _hasHitRightGround;
        private bool _hasHitLeftGround;
        private int _restingCount;

        public bool HasBeenDropped
        {
            get
            {
                return _hasBeenDropped;
            }
            set
            {
                _hasBeenDropped = value;
            }
        }

        public bool HasBeenScored
        {
            get
            {
                return _hasBeenScored;
            }
            set
            {
                _hasBeenScored = value;
            }
        }

        public bool HasHitRightGround
        {
            get
            {
                return _hasHitRightGround;
            }
            set
            {
                _hasHitRightGround = value;
            }
        }

        public bool HasHitLeftGround
        {
            get
            {
                return _hasHitLeftGround;
            }
            set
            {
                _hasHitLeftGround = value;
            }
        }

        public int RestingCount
        {
            get
            {
                return _restingCount;
            }
            set
            {
                _restingCount = value;
            }
        }

        public bool ReadyToBeScored
        {
            get
            {
                // Both conditions must hold, so the count stops once Page disables the body after
                // scoring.
                if ((HasHitLeftGround || HasHitRightGround) && BodyObject.Enabled == true)
                {
                    // one more test
                    if (RestingCount > 150)    
                        return true;
                    // The count rises on every read after a ground contact, whether or not the
                    // head is still moving. The getter returns true on the 152nd read, once the
                    // count is 151.
                    RestingCount++;
                }

                return false;
            }
        }


        public void Score()
        {
            timelineScore.Stop();
            // Stopping first makes the score animation restart from its beginning.
            timelineScore.Begin();
        }

        private bool HandleCollision(Geom g1, Geom g2, ContactList contactList)
        {
            // ouchy
            if (BodyObject.LinearVelocity.X > 300.0f || BodyObject.LinearVelocity.Y > 300.0f)
            {
                Random rndm = new Random();
                timeLineOuchy.Begin();
                // With the single entry added in the constructor, Next(0, 0) yields 0, so that
                // sound plays.
                _soundOuchy[rndm.Next(0, _soundOuchy.Count - 1)].Play();
            }

            // check grounds
            if (g1.Tag.ToString() == "groundLeft" || g2.Tag.ToString() == "groundLeft")
            {
                // The two ground flags exclude each other, so the latest ground touched decides
                // which one is set; neither is cleared here.
                HasHitLeftGround = true;
                HasHitRightGround = false;
            }
            if (g1.Tag.ToString() == "groundRight" || g2.Tag.ToString() == "groundRight")
            {
                HasHitLeftGround = false;
                HasHitRightGround = true;
            }
            // Returning true lets Farseer go on with the contact, so heads still bounce and rest
            // normally.
            return true;
        }
    }
}
