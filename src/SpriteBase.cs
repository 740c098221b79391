/*
 * Base control for sprites that mirror a physics body. A subclass sets RotationTransform and
 * TranslationTransform from its XAML before assigning BodyObject, because the setter calls
 * SetSize, which uses both transforms. Update copies the body's position into Canvas.Left/Top and
 * its rotation into the rotate transform, writing only values that changed since the last call.
 * GetBounds reads the same Left/Top back as the sprite's centre to build a rectangle.
 */
using System.Windows;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics.Mathematics;
using System;
using System.Windows.Media;
using System.Windows.Controls;

namespace SortTheFoobars
{
    public class SpriteBase : UserControl
    {
      
        private bool _isActive = true;

        private double _xSpeed;
        private double _ySpeed;
        private double _velocity;
        private double _direction;

        private Body _bodyObject;
        public Body BodyObject
        {
            get { return _bodyObject; }
            // SetSize dereferences both transforms, so they must be set before this setter runs.
            set { _bodyObject = value; this.SetSize(); }
        }

        public PhysicsSimulator PhysicsSimulatorObject { get; set; }

        /// <summary>
        /// Last position and rotation written to the control; Update compares against them to skip
        /// unchanged writes.
        /// </summary>
        private float X;
        private float Y;
        private float rotation;

        public RotateTransform RotationTransform { get; set; }
        public TranslateTransform TranslationTransform { get; set; }
    
        public SpriteBase(PhysicsSimulator physicsSim)
        {
            this.PhysicsSimulatorObject = physicsSim;
        }
    
        /// <summary>
        /// Write-only: places the control directly without moving BodyObject, and Update overwrites
        /// it only once the body's position differs from the cached X or Y.
        /// </summary>
        public Vector2 Position
        {
            set
            {
                this.SetValue(Canvas.LeftProperty, Convert.ToDouble(value.X));
                this.SetValue(Canvas.TopProperty, Convert.ToDouble(value.Y));
            }
        }

        public virtual void Update()
        {
            // Sprites without a body stay where they are.
            if (this.BodyObject == null)
                return;

            if (X != BodyObject.Position.X)
            {
                X = this.BodyObject.Position.X;
                this.SetValue(Canvas.LeftProperty, Convert.ToDouble(X));
            }

            if (Y != this.BodyObject.Position.Y)
            {
                Y = this.BodyObject.Position.Y;
                this.SetValue(Canvas.TopProperty, Convert.ToDouble(Y));
            }

            if (this.BodyObject.Rotation != rotation)
            {
                rotation = this.BodyObject.Rotation;
                // Physics rotation is in radians; for example, π/2 becomes 90 degrees for the
                // RotateTransform.
                RotationTransform.Angle = (rotation * 360) / (2 * Math.PI);
            }
        }
        
        public void SetSize()
        {
            // Shifts the drawing back by half its size so Canvas.Left/Top mark its centre. For
            // example, a 100 by 40 sprite moves by -50, -20 and gets a rotation centre of (50,
            // 20).
            TranslationTransform.X = -getWidth / 2;
            TranslationTransform.Y = -getHeight / 2;
            RotationTransform.CenterX = getWidth / 2;
            RotationTransform.CenterY = getHeight / 2;
        }
        public double XSpeed
        {
            get { return _xSpeed; }
            set { _xSpeed = value; }
        }

        public double YSpeed
        {
            get { return _ySpeed; }
            set { _ySpeed = value; }
        }

        public double Velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        public double Direction
        {
            get { return _direction; }
            set { _direction = value; }
        }

        public virtual bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; }
        }

        public virtual bool Visible
        {
            get { return this.Visibility == Visibility.Visible? true : false; }
            set { this.Visibility = (value == true) ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// These read and write the control's Width and Height directly; they are virtual so
        /// subclasses can report another size.
        /// </summary>
        public virtual double getWidth
        {
            get { return this.Width; }
            set { this.Width = value; }
        }

        public virtual double getHeight
        {
            get { return this.Height; }
            set { this.Height = value; }
        }

        public Rect GetBounds()
        {
            double width = this.getWidth;
            double height = this.getHeight;

            // Left and Top hold the centre: SetSize's translate draws the sprite half its size up
            // and to the left of them.
            Point topLeft = new Point(Convert.ToDouble(this.GetValue(Canvas.LeftProperty)) - width / 2,
                                            Convert.ToDouble(this.GetValue(Canvas.TopProperty)) - height / 2 );
            
            // For example, a centre of (200, 100) and a size of 100 by 40 give a rect from (150,
            // 80) to (250, 120).
            Point bottomRight = new Point(Convert.ToDouble(this.GetValue(Canvas.LeftProperty)) + width / 2,
                                          Convert.ToDouble(this.GetValue(Canvas.TopProperty)) + height / 2);

            return new Rect(topLeft, bottomRight);
        }
    }
}
