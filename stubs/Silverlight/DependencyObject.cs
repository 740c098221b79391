// Stand-in for the Silverlight 2 runtime (System.Windows) that the game is written against. It
// draws nothing: it holds what the game sets, finds what its XAML names, and runs storyboards and
// media on the host's clock (see Stubs.Plugin).
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;

namespace System.Windows
{
    public class DependencyProperty
    {
        /// <summary>
        /// What ReadLocalValue gives for a property that was never set.
        /// </summary>
        public static readonly object UnsetValue = new object();

        internal readonly object DefaultValue;

        /// <summary>
        /// Silverlight makes properties through DependencyProperty.Register with a name, a type and
        /// an owner type; this stub keeps only a default value.
        /// </summary>
        internal DependencyProperty(object defaultValue)
        {
            DefaultValue = defaultValue;
        }
    }

    public class DependencyObject
    {
        private readonly Dictionary<DependencyProperty, object> _values = new Dictionary<DependencyProperty, object>();

        public void SetValue(DependencyProperty dp, object value)
        {
            // This stub stores any value without checking it against the property's type, unlike
            // Silverlight, which throws an ArgumentException for a value of the wrong type.
            _values[dp] = value;
        }

        public object GetValue(DependencyProperty dp)
        {
            object value = ReadLocalValue(dp);
            return value == DependencyProperty.UnsetValue ? dp.DefaultValue : value;
        }

        public object ReadLocalValue(DependencyProperty dp)
        {
            object value;
            return _values.TryGetValue(dp, out value) ? value : DependencyProperty.UnsetValue;
        }
    }

    public enum Visibility
    {
        Visible,
        Collapsed
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get; set; }
        public Transform RenderTransform { get; set; }

        public event KeyEventHandler KeyDown;
        public event KeyEventHandler KeyUp;
        public event MouseButtonEventHandler MouseLeftButtonDown;

        internal void RaiseKeyDown(KeyEventArgs e)
        {
            if (KeyDown != null)
                KeyDown(this, e);
        }

        internal void RaiseKeyUp(KeyEventArgs e)
        {
            if (KeyUp != null)
                KeyUp(this, e);
        }

        internal void RaiseMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            if (MouseLeftButtonDown != null)
                MouseLeftButtonDown(this, e);
        }
    }

    public class FrameworkElement : UIElement
    {
        /// <summary>
        /// The names of the XAML this element was loaded with, shared by all its elements.
        /// </summary>
        internal Dictionary<string, object> NameScope;

        public FrameworkElement()
        {
            Width = double.NaN;
            Height = double.NaN;
            Resources = new ResourceDictionary();
        }

        public double Width { get; set; }
        public double Height { get; set; }
        public string Name { get; set; }
        public ResourceDictionary Resources { get; private set; }

        public object FindName(string name)
        {
            object found = null;
            if (NameScope != null)
                NameScope.TryGetValue(name, out found);
            return found;
        }
    }

    public class ResourceDictionary : Dictionary<object, object>
    {
    }

    public struct Point
    {
        public Point(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }
        public double Y { get; set; }
    }

    public struct Rect
    {
        public Rect(Point point1, Point point2)
            : this()
        {
            X = Math.Min(point1.X, point2.X);
            Y = Math.Min(point1.Y, point2.Y);
            Width = Math.Abs(point2.X - point1.X);
            Height = Math.Abs(point2.Y - point1.Y);
        }

        public double X { get; private set; }
        public double Y { get; private set; }
        public double Width { get; private set; }
        public double Height { get; private set; }
    }
}
