using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Microsoft.Xna.Framework.Input;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StealIth.Tests
{
    /// <summary>
    /// One MainApp for the whole run, made as Program.Main makes it and stepped a frame at a time
    /// on a thread of its own, which owns its GL context. Keys go into MonoGame's keyboard list,
    /// where its SDL platform puts a key that goes down.
    /// </summary>
    static class App
    {
        static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        static readonly List<Keys> keys;
        /// <summary>
        /// MonoGame's SDL platform and its event loop, which the frames call.
        /// </summary>
        public static readonly object Platform;
        static readonly MethodInfo takeEvents;

        static App()
        {
            // The thread is handed the queue, since it may not read this class's fields before
            // this constructor ends.
            BlockingCollection<Action> queue = work;
            new Thread(() => { foreach (Action action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            Do(() => { Program.app = new MainApp(); Program.app.RunOneFrame(); });
            // The gamepad stand-in, plugged in as its startup hook plugs it into the game.
            VirtualPad.Attach();
            keys = (List<Keys>)typeof(Keyboard).GetField("_keys", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Platform = Field<object>(Program.app, "Platform");
            takeEvents = Platform.GetType().GetMethod("SdlRunLoop", BindingFlags.NonPublic | BindingFlags.Instance);
        }

        public static void Do(Action action)
        {
            Exception error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() => { try { action(); } catch (Exception e) { error = e; } done.Set(); });
                done.Wait();
            }
            if (error != null) throw new AggregateException(error);
        }

        public static T Get<T>(Func<T> read)
        {
            T value = default;
            Do(() => value = read());
            return value;
        }

        /// <summary>
        /// Back to the title menu alone, with no key down, as after a start.
        /// </summary>
        public static Menu Restart()
        {
            Do(() =>
            {
                keys.Clear();
                // A test that failed while drawing leaves the batch open.
                try { Program.spriteBatch.End(); } catch (InvalidOperationException) { }
                Program.app.games.Clear();
                Program.game = null;
                Menu menu = new Menu(Program.app, Program.app.Content, Program.graphics, Program.spriteBatch);
                menu.Initialize();
                Program.app.games.Add(menu);
            });
            Frames(2);
            return (Menu)Top;
        }

        public static StealIthGame Top => Get(() => Program.app.games.Last());

        /// <summary>
        /// Each frame is one update of a sixtieth of a second: the time the test itself took is
        /// not made up with extra updates.
        /// </summary>
        public static void Frames(int count) => Do(() =>
        {
            for (int i = 0; i < count; i++)
            {
                // SDL's events first, as the game's run loop takes them: the pad's among them.
                takeEvents.Invoke(Platform, null);
                SetField(Program.app, "_accumulatedElapsedTime", TimeSpan.Zero);
                SetField(Program.app, "_previousTicks", Field<System.Diagnostics.Stopwatch>(Program.app, "_gameTimer").Elapsed.Ticks);
                Program.app.RunOneFrame();
            }
        });

        public static void Seconds(float seconds) => Frames((int)(seconds * 60));

        public static void KeyDown(Keys key) => Do(() => keys.Add(key));

        public static void KeyUp(Keys key) => Do(() => keys.Remove(key));

        public static void Hold(Keys key, int frames)
        {
            KeyDown(key);
            Frames(frames);
            KeyUp(key);
            Frames(2);
        }

        public static void Press(Keys key) => Hold(key, 2);

        /// <summary>
        /// A line for the gamepad stand-in, such as "press a" or "stick left 0 1".
        /// </summary>
        public static void Pad(string line) => VirtualPad.Apply(line);

        public static void PadPress(string button)
        {
            Pad("press " + button);
            Frames(2);
            Pad("release " + button);
            Frames(2);
        }

        /// <summary>
        /// The left stick pushed fully one way for the given frames, then let go.
        /// </summary>
        public static void Stick(int x, int y, int frames)
        {
            Pad("stick left " + x + " " + y);
            Frames(frames);
            Pad("stick left 0 0");
            Frames(1);
        }

        public static T Field<T>(object owner, string name) => (T)FindField(owner, name).GetValue(owner);

        public static void SetField(object owner, string name, object value) => FindField(owner, name).SetValue(owner, value);

        static FieldInfo FindField(object owner, string name)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (field != null) return field;
            }
            throw new MissingFieldException(name);
        }
    }
}
