// Stand-in for Silverlight 2's input types (System.Windows.Input) and its browser bridge
// (System.Windows.Browser), which opens nothing and prints "navigate URI".
using System;

namespace System.Windows.Input
{
    /// <summary>
    /// The arrow keys and the few others that the host can send.
    /// </summary>
    public enum Key
    {
        None,
        Enter,
        Escape,
        Space,
        Left,
        Up,
        Right,
        Down
    }

    public delegate void KeyEventHandler(object sender, KeyEventArgs e);

    public class KeyEventArgs : EventArgs
    {
        internal KeyEventArgs(Key key)
        {
            Key = key;
        }

        public Key Key { get; private set; }
    }

    public delegate void MouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    public class MouseEventArgs : EventArgs
    {
    }

    public class MouseButtonEventArgs : MouseEventArgs
    {
        internal MouseButtonEventArgs()
        {
        }
    }
}

namespace System.Windows.Browser
{
    public static class HtmlPage
    {
        private static readonly HtmlWindow _window = new HtmlWindow();

        public static HtmlWindow Window
        {
            get { return _window; }
        }
    }

    public class HtmlWindow
    {
        internal HtmlWindow()
        {
        }

        public void Navigate(Uri navigateToUri)
        {
            Console.WriteLine("navigate " + navigateToUri);
        }
    }
}
