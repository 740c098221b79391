/*
 * Keeps one held-or-not flag for each arrow key: the key-down handler sets a key's flag and the
 * key-up handler clears it. Callers read the properties whenever they need them, so each flag
 * reflects only the latest event for that key rather than a queue of presses. ClearKeys drops all
 * four flags at once without waiting for key-up events. Keys other than the four arrows never
 * change any flag.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using FarseerGames.FarseerPhysics.Dynamics;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;

namespace SortTheFoobars
{
    public class KeyInputHelper
    {

        private bool _keyLeftPressed;
        /// <summary>
        /// Flags are independent, so Left and Right can both read true while both keys are held.
        /// </summary>
        public bool KeyLeftPressed
        {
            get { return _keyLeftPressed; }
            set { _keyLeftPressed = value; }
        }

        private bool _keyRightPressed;
        public bool KeyRightPressed
        {
            get { return _keyRightPressed; }
            set { _keyRightPressed = value; }
        }

        private bool _keyDownPressed;
        public bool KeyDownPressed
        {
            get { return _keyDownPressed; }
            set { _keyDownPressed = value; }
        }

        private bool _keyUpPressed;
        public bool KeyUpPressed
        {
            get { return _keyUpPressed; }
            set { _keyUpPressed = value; }
        }

        /// <summary>
        /// Goes through the property setters, so the four backing fields end up false in the same
        /// way as after four key-up events.
        /// </summary>
        public void ClearKeys()
        {
            KeyLeftPressed = false;
            KeyRightPressed = false;
            KeyUpPressed = false;
            KeyDownPressed = false;
        }

        /// <summary>
        /// Has the KeyEventHandler signature so it can be subscribed directly to a control's
        /// KeyDown; auto-repeat events while a key is held only set the flag to true again.
        /// </summary>
        public void Page_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Left:
                    KeyLeftPressed = true;
                    break;
                case System.Windows.Input.Key.Right:
                    KeyRightPressed = true;
                    break;
                case System.Windows.Input.Key.Up:
                    KeyUpPressed = true;
                    break;
                case System.Windows.Input.Key.Down:
                    KeyDownPressed = true;
                    break;
                // Any non-arrow key falls through here and leaves every flag as it was.
                default:
                    break;
            }            
        }

        /// <summary>
        /// Clears only the released key's flag; for example, holding Left and Right and then
        /// releasing Right leaves KeyLeftPressed true.
        /// </summary>
        public void Page_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            switch (e.Key)
            {
                case System.Windows.Input.Key.Left:
                    KeyLeftPressed = false;
                    break;
                case System.Windows.Input.Key.Right:
                    KeyRightPressed = false;
                    break;
                case System.Windows.Input.Key.Up:
                    KeyUpPressed = false;
                    break;
                case System.Windows.Input.Key.Down:
                    KeyDownPressed = false;
                    break;
                default:
                    break;
            }            
        }
    }
}
