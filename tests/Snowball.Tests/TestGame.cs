using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Raldavan.Game;

// One game at a time: MonoGame, GameState and KeyboardHelper are process-wide.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Snowball.Tests
{
    /// <summary>
    /// The real Game1, stepped by the test with the game time it chooses. Keys go in through
    /// MonoGame's own keyboard state, and each game keeps its settings in a new folder.
    /// </summary>
    public sealed class TestGame : Game1
    {
        private TimeSpan _total;

        public ISceneManager Scenes { get { return SceneManager; } }

        public GraphicsDeviceManager GraphicsManager { get { return Graphics; } }

        public static TestGame Start()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateTempSubdirectory().FullName);
            var game = new TestGame();
            // Initializes, loads the content and runs the first frame, which makes MainScene current.
            game.RunOneFrame();
            return game;
        }

        public void Step(double seconds = 1 / 60.0)
        {
            var elapsed = TimeSpan.FromSeconds(seconds);
            _total += elapsed;
            var time = new GameTime(_total, elapsed);
            Update(time);
            Draw(time);
        }

        /// <summary>
        /// MonoGame's Dispose drops its OpenAL controller but leaves the sound system marked as
        /// initialized, so the next game in this process could not play: mark it not initialized.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            var state = typeof(Microsoft.Xna.Framework.Audio.SoundEffect).GetField("_systemState", BindingFlags.NonPublic | BindingFlags.Static);
            state.SetValue(null, Enum.ToObject(state.FieldType, 0));
        }

        /// <summary>Steps until the condition holds, at most for the given game time.</summary>
        public void StepUntil(Func<bool> condition, double seconds = 0.1, double limit = 120)
        {
            for (double t = 0; !condition(); t += seconds)
            {
                Xunit.Assert.True(t < limit, "The condition did not come true in time.");
                Step(seconds);
            }
        }

        /// <summary>From the title: chooses the difficulty and starts the level selected for it.</summary>
        public GameScene StartLevel(ELevelDifficulty difficulty = ELevelDifficulty.Easy)
        {
            for (int i = 0; i < (int)difficulty; i++)
            {
                Press(Keys.Down);
            }
            Press(Keys.Enter);
            Settle();
            Press(Keys.Enter);
            Settle();
            return (GameScene)Scenes.CurrentScene;
        }

        /// <summary>Steps until a queued scene change and its transition are done.</summary>
        public void Settle()
        {
            Step();
            for (int i = 0; i < 20 && Scenes.CurrentScene is ISceneTransition; i++)
            {
                Step(0.1);
            }
        }

        /// <summary>Holds the key down for the given number of frames, then lets it go.</summary>
        public void Press(Keys key, int frames = 1)
        {
            HeldKeys.Add(key);
            for (int i = 0; i < frames; i++)
            {
                Step();
            }
            HeldKeys.Remove(key);
            Step();
        }

        /// <summary>A touch at a point of the window, through MonoGame's own touch panel.</summary>
        public static void Touch(int id, Microsoft.Xna.Framework.Input.Touch.TouchLocationState state, Vector2 position)
        {
            typeof(Microsoft.Xna.Framework.Input.Touch.TouchPanel)
                .GetMethod("AddEvent", BindingFlags.NonPublic | BindingFlags.Static, new[] { typeof(int), state.GetType(), typeof(Vector2) })
                .Invoke(null, new object[] { id, state, position });
        }

        public void Hold(Keys key) { HeldKeys.Add(key); }

        public void Release(Keys key) { HeldKeys.Remove(key); }

        private static List<Keys> HeldKeys
        {
            get { return (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null); }
        }

        /// <summary>Reads a private field of a scene or other object.</summary>
        public static T Field<T>(object target, string name)
        {
            var type = target.GetType();
            FieldInfo field = null;
            while (field == null)
            {
                field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                type = type.BaseType;
            }
            return (T)field.GetValue(target);
        }
    }
}
