// Stand-in for Silverlight 2's Application and its host (System.Windows, System.Windows.Interop):
// the plug-in's part is Stubs.Plugin.
using System;
using System.Windows.Interop;

namespace System.Windows
{
    public class Application
    {
        public Application()
        {
            Current = this;
            Host = new SilverlightHost();
            Resources = new ResourceDictionary();
        }

        public static Application Current { get; private set; }
        public SilverlightHost Host { get; private set; }
        public UIElement RootVisual { get; set; }
        public ResourceDictionary Resources { get; private set; }

        public event StartupEventHandler Startup;
        public event EventHandler Exit;

        /// <summary>
        /// Exceptions from the game's handlers are not swallowed here, so this is never raised.
        /// </summary>
        public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException
        {
            add { }
            remove { }
        }

        /// <summary>
        /// Applies the XAML embedded in the component's assembly under the path after
        /// ";component/" to the component.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            XamlLoader.Load(component, resourceLocator);
        }

        internal void RaiseStartup()
        {
            if (Startup != null)
                Startup(this, new StartupEventArgs());
        }

        internal void RaiseExit()
        {
            if (Exit != null)
                Exit(this, EventArgs.Empty);
        }
    }

    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs
    {
        internal StartupEventArgs()
        {
        }
    }

    public class ApplicationUnhandledExceptionEventArgs : EventArgs
    {
    }
}

namespace System.Windows.Interop
{
    public class SilverlightHost
    {
        public SilverlightHost()
        {
            Content = new Content();
        }

        public Content Content { get; private set; }
    }

    /// <summary>
    /// The plug-in's content area, sized by the host.
    /// </summary>
    public class Content
    {
        public double ActualWidth { get; private set; }
        public double ActualHeight { get; private set; }

        public event EventHandler Resized;

        internal void Resize(double width, double height)
        {
            ActualWidth = width;
            ActualHeight = height;
            if (Resized != null)
                Resized(this, EventArgs.Empty);
        }
    }
}
