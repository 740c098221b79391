// Stand-in for Silverlight 2's transforms and storyboards (System.Windows.Media and .Animation):
// transforms only hold their values, and a storyboard animates nothing but completes on the
// host's clock once its Duration has passed.
using System;
using System.Collections.Generic;
using Stubs;

namespace System.Windows.Media
{
    public class Transform : DependencyObject
    {
    }

    public class RotateTransform : Transform
    {
        public double Angle { get; set; }
        public double CenterX { get; set; }
        public double CenterY { get; set; }
    }

    public class TranslateTransform : Transform
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class ScaleTransform : Transform
    {
        public ScaleTransform()
        {
            ScaleX = 1;
            ScaleY = 1;
        }

        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
    }

    public class TransformGroup : Transform
    {
        public TransformGroup()
        {
            Children = new List<Transform>();
        }

        public List<Transform> Children { get; private set; }
    }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard : DependencyObject
    {
        public TimeSpan Duration { get; set; }

        public event EventHandler Completed;

        /// <summary>
        /// Starts over when already running.
        /// </summary>
        public void Begin()
        {
            Clock.Start(this, Duration, delegate
            {
                if (Completed != null)
                    Completed(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Cancels the run, so Completed is not raised.
        /// </summary>
        public void Stop()
        {
            Clock.Cancel(this);
        }
    }
}
