/*
 * Tracks keyboard state across frames in static lists. UpdateState, called once per frame, keeps
 * held keys in the pressed list and puts keys that went down since the previous call in the
 * clicked list. A key held over two calls counts as clicked on the first call only.
 */
using Microsoft.Xna.Framework.Input;
using Raldavan.Game.Utils;
using Raldavan.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Raldavan.Game.Input
{
    public static class KeyboardHelper
    {
        public static void UpdateState()
        {
            _clicked.Clear();
            var keys = Keyboard.GetState().GetPressedKeys();
            // Runs backwards so that RemoveAt does not shift entries that are still to be checked.
            for (var i = _pressed.Count - 1; i >= 0; i--)
            {
                if (!ArrayHelper.Contains(keys, _pressed[i]))
                {
                    _pressed.RemoveAt(i);
                }
            }
            foreach (var key in keys)
            {
                if (!_pressed.Contains(key))
                {
                    _clicked.Add(key);
                    _pressed.Add(key);
                }
            }
        }

        /// <summary>
        /// After this, keys that are still held count as clicked on the next UpdateState.
        /// </summary>
        public static void ResetState()
        {
            _pressed.Clear();
            _clicked.Clear();
        }

        public static bool IsClicked(Keys key)
        {
            return _clicked.Contains(key);
        }

        public static bool IsPressed(Keys key)
        {
            return _pressed.Contains(key);
        }

        private static IList<Keys> _pressed = new List<Keys>();
        private static IList<Keys> _clicked = new List<Keys>();
    }
}
