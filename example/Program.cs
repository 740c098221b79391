// The host's part: in a browser, Silverlight's plug-in loads App. None runs here, so this console
// program starts App through the stand-in's plug-in and feeds it the commands read from standard
// input, one a line, until the input ends.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SortTheFoobars;
using Stubs;

namespace Example
{
    /// <summary>
    /// Drives the game from standard input. Main starts App through Plugin at 640 by 480 and reads
    /// one command per line. Run maps each line to a Plugin call (click, key down or up, wait,
    /// resize) or to Show, which prints the elements that Plugin.Walk yields. Anything unrecognised
    /// prints "unknown command", and the end of input calls Plugin.Exit.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Plugin.Start<App>(640, 480);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // RemoveEmptyEntries lets runs of spaces separate words, and a line of only spaces
                // gives no words, so it is skipped.
                string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0)
                    Run(words, line);
            }
            Plugin.Exit();
        }

        private static void Run(string[] words, string line)
        {
            double width, height;
            Key key;
            // Dispatches on the command and the word count together, so "click ok" matches
            // "click/2", while "click" alone or "show x" match no case and reach the
            // unknown-command message.
            switch (words[0] + "/" + words.Length)
            {
                case "show/1":
                    Show();
                    return;
                case "click/2":
                    if (!Plugin.Click(words[1]))
                        Console.WriteLine("no visible element named " + words[1]);
                    return;
                case "down/2":
                case "up/2":
                    // Key names must match the enum's names in case, such as Left or Space.
                    if (!Enum.TryParse(words[1], out key))
                        Console.WriteLine("unknown key " + words[1]);
                    else if (words[0] == "down")
                        Plugin.KeyDown(key);
                    else
                        Plugin.KeyUp(key);
                    return;
                case "wait/2":
                    // Text that does not parse leaves the switch by break and is reported as an
                    // unknown command.
                    if (Number(words[1], out width))
                    {
                        Plugin.Run(width);
                        return;
                    }
                    break;
                case "size/3":
                    if (Number(words[1], out width) && Number(words[2], out height))
                    {
                        Plugin.Resize(width, height);
                        return;
                    }
                    break;
            }
            Console.WriteLine("unknown command: " + line);
        }

        private static bool Number(string text, out double value)
        {
            // Invariant culture makes "0.5" parse the same on any machine; Float also accepts a
            // sign and an exponent such as "1e3", but not thousands separators.
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>
        /// Prints the visible user controls and named elements as the tree holds them.
        /// </summary>
        private static void Show()
        {
            foreach (KeyValuePair<FrameworkElement, int> item in Plugin.Walk())
            {
                FrameworkElement element = item.Key;
                // Only named elements and user controls are printed; each printed line is indented
                // two spaces per level of the depth that Walk gives.
                if (element.Name == null && !(element is UserControl))
                    continue;
                string text = new string(' ', 2 * item.Value) + element.GetType().Name;
                if (element.Name != null)
                    text += " " + element.Name;
                object left = element.ReadLocalValue(Canvas.LeftProperty);
                object top = element.ReadLocalValue(Canvas.TopProperty);
                // The position is printed when either coordinate was set on the element itself. A
                // coordinate that was not set shows its default through GetValue, and both are
                // rounded to whole pixels.
                if (left != DependencyProperty.UnsetValue || top != DependencyProperty.UnsetValue)
                    text += string.Format(CultureInfo.InvariantCulture, " at {0:0},{1:0}",
                        element.GetValue(Canvas.LeftProperty), element.GetValue(Canvas.TopProperty));
                TransformGroup group = element.RenderTransform as TransformGroup;
                // The angle comes from the first RotateTransform inside a TransformGroup, or from
                // the render transform itself when that is a rotation; any other transform prints
                // no angle.
                RotateTransform rotate = group != null ? group.Children.OfType<RotateTransform>().FirstOrDefault() : element.RenderTransform as RotateTransform;
                if (rotate != null)
                    text += string.Format(CultureInfo.InvariantCulture, " angle {0:0}", rotate.Angle);
                if (element is TextBlock)
                    text += " \"" + ((TextBlock)element).Text + "\"";
                Console.WriteLine(text);
            }
        }
    }
}
