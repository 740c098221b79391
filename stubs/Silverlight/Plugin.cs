// Stand-in for the Silverlight 2 plug-in, the host that loads the app in a browser: it starts the
// app, moves the clock on in frames and hands the app the user's input.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Stubs
{
    public static class Plugin
    {
        /// <summary>
        /// Starts the app at the given content size: Startup, then Resized.
        /// </summary>
        public static T Start<T>(double width, double height) where T : Application, new()
        {
            Clock.Reset();
            T app = new T();
            app.RaiseStartup();
            Resize(width, height);
            return app;
        }

        /// <summary>
        /// Moves the clock on by that much time, in frames of 20 ms.
        /// </summary>
        public static void Run(double seconds)
        {
            for (long frame = (long)Math.Round(seconds / Clock.Frame.TotalSeconds); frame > 0; frame--)
                Clock.Tick();
        }

        public static void Resize(double width, double height)
        {
            Application.Current.Host.Content.Resize(width, height);
        }

        public static void KeyDown(Key key)
        {
            Application.Current.RootVisual.RaiseKeyDown(new KeyEventArgs(key));
        }

        public static void KeyUp(Key key)
        {
            Application.Current.RootVisual.RaiseKeyUp(new KeyEventArgs(key));
        }

        /// <summary>
        /// Left-clicks the visible element with that x:Name; false when there is none.
        /// </summary>
        public static bool Click(string name)
        {
            foreach (KeyValuePair<FrameworkElement, int> item in Walk())
            {
                if (item.Key.Name == name)
                {
                    item.Key.RaiseMouseLeftButtonDown(new MouseButtonEventArgs());
                    return true;
                }
            }
            return false;
        }

        public static void Exit()
        {
            Application.Current.RaiseExit();
        }

        /// <summary>
        /// The visible elements under the root visual, each with its depth in the tree.
        /// </summary>
        public static IEnumerable<KeyValuePair<FrameworkElement, int>> Walk()
        {
            return Walk(Application.Current.RootVisual as FrameworkElement, 0);
        }

        private static IEnumerable<KeyValuePair<FrameworkElement, int>> Walk(FrameworkElement element, int depth)
        {
            if (element == null || element.Visibility != Visibility.Visible)
                yield break;
            yield return new KeyValuePair<FrameworkElement, int>(element, depth);
            IEnumerable<UIElement> children = element is Canvas ? ((Canvas)element).Children
                : element is UserControl ? new[] { ((UserControl)element).Content } : new UIElement[0];
            foreach (UIElement child in children)
                foreach (KeyValuePair<FrameworkElement, int> item in Walk(child as FrameworkElement, depth + 1))
                    yield return item;
        }
    }

    /// <summary>
    /// The host's clock: storyboards and media plays wait on it, and the host moves it on in
    /// frames of 20 ms.
    /// </summary>
    internal static class Clock
    {
        public static readonly TimeSpan Frame = TimeSpan.FromMilliseconds(20);

        private class Waiting
        {
            public object Owner;
            public TimeSpan Due;
            public Action Done;
        }

        private static TimeSpan _now;
        private static readonly List<Waiting> _waiting = new List<Waiting>();

        public static void Reset()
        {
            _now = TimeSpan.Zero;
            _waiting.Clear();
        }

        /// <summary>
        /// Runs done once the duration has passed, in the first frame after now at the soonest;
        /// an owner waits for one thing at a time.
        /// </summary>
        public static void Start(object owner, TimeSpan duration, Action done)
        {
            Cancel(owner);
            _waiting.Add(new Waiting { Owner = owner, Due = _now + duration, Done = done });
        }

        public static void Cancel(object owner)
        {
            _waiting.RemoveAll(w => w.Owner == owner);
        }

        public static void Tick()
        {
            _now += Frame;
            // What a handler starts or cancels in this frame counts from here on: a restart waits
            // for a later frame, and a cancelled wait does not end.
            foreach (Waiting waiting in _waiting.FindAll(w => w.Due <= _now))
            {
                if (_waiting.Remove(waiting))
                    waiting.Done();
            }
        }
    }
}
