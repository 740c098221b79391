// Stand-in for Silverlight 2's controls (System.Windows.Controls): they hold what the game sets
// and draw nothing. A MediaElement decodes nothing; a play that is heard prints "play SOURCE".
using System;
using System.Collections.Generic;
using Stubs;

namespace System.Windows.Controls
{
    public class UserControl : FrameworkElement
    {
        public UIElement Content { get; set; }
    }

    public class Canvas : FrameworkElement
    {
        public static readonly DependencyProperty LeftProperty = new DependencyProperty(0.0);
        public static readonly DependencyProperty TopProperty = new DependencyProperty(0.0);

        public Canvas()
        {
            Children = new List<UIElement>();
        }

        public List<UIElement> Children { get; private set; }
    }

    public class TextBlock : FrameworkElement
    {
        public string Text { get; set; }
    }

    public class MediaElement : FrameworkElement
    {
        private Uri _source;

        public MediaElement()
        {
            AutoPlay = true;
            Volume = 0.5;
        }

        public bool AutoPlay { get; set; }
        public double Volume { get; set; }

        public event EventHandler MediaEnded;

        public Uri Source
        {
            get { return _source; }
            set
            {
                _source = value;
                if (AutoPlay)
                    Play();
            }
        }

        /// <summary>
        /// Starts over from the beginning; the play ends with MediaEnded in the next frame.
        /// </summary>
        public void Play()
        {
            if (Volume > 0)
                Console.WriteLine("play " + _source);
            Clock.Start(this, TimeSpan.Zero, delegate
            {
                if (MediaEnded != null)
                    MediaEnded(this, EventArgs.Empty);
            });
        }

        /// <summary>
        /// Ends the play without MediaEnded.
        /// </summary>
        public void Stop()
        {
            Clock.Cancel(this);
        }
    }
}
