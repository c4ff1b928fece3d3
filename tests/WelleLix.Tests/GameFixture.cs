using System;
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using GT2Anger;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace WelleLix.Tests
{
    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }

    /// <summary>
    /// Starts each test on the main menu, with nothing pressed.
    /// </summary>
    public abstract class GameTest
    {
        protected readonly GameFixture game;

        protected GameTest(GameFixture fixture)
        {
            game = fixture;
            game.Home();
        }

        internal Ball Ball => game.Now<Ball>("ball");
        internal Paddle Paddle1 => game.Now<Paddle>("paddle1");
        internal Paddle Paddle2 => game.Now<Paddle>("paddle2");
    }

    /// <summary>
    /// One Game1 for the whole run, under Run() on a thread of its own, with two SDL virtual pads
    /// (pad 0 is PlayerIndex.One, pad 1 PlayerIndex.Two). Each call of Do runs on the game thread
    /// in the next Draw, one call a frame, so input changes between two frames. The fixture starts
    /// the game as a player does: Start on pad 1 at the title screen, which makes pad 1 player 1.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        public const int A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14;
        public const int KeyEnter = 13, KeyEscape = 27, KeySpace = 32, KeyP = 'p';
        public const int KeyDown = 0x40000051, KeyUp = 0x40000052, KeyLeftShift = 0x400000E1;
        public const int PlayerOnePad = 1, OtherPad = 0;
        static readonly int[] Keys = { KeyEnter, KeyEscape, KeySpace, KeyP, KeyDown, KeyUp, KeyLeftShift };

        public Game1 Game;
        public int Updates, Exits;
        public bool StartIgnoredBeforeIntroEnds, IntroUnloaded;
        public PlayerIndex FirstPlayer;

        readonly IntPtr[] pads = new IntPtr[2];
        readonly ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();
        readonly Thread thread;
        Exception failure;
        bool leaving;

        public GameFixture()
        {
            thread = new Thread(() =>
            {
                try
                {
                    Game = new Game1();
                    Game.IsFixedTimeStep = false;
                    Game.InactiveSleepTime = TimeSpan.Zero;
                    for (int i = 0; i < 2; i++)
                        pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
                    Game.Components.Add(new Driver(this));
                    Game.Run();
                }
                catch (Exception e)
                {
                    failure = e;
                }
            });
            thread.Start();

            Frames(3);
            Pad(PlayerOnePad, Start, true);
            Frames(2);
            StartIgnoredBeforeIntroEnds = Get<int>("ActiveUpdate") == 1;
            Pad(PlayerOnePad, Start, false);
            Until(() => Now<int>("IntroState") == 3);
            Pad(PlayerOnePad, Start, true);
            Until(() => Now<int>("ActiveUpdate") == 0);
            Pad(PlayerOnePad, Start, false);
            Reached(0);
            IntroUnloaded = Get<Texture2D>("InfoBackground").IsDisposed;
            FirstPlayer = Get<PlayerIndex>("firstPlayerIndex");
        }

        public T Do<T>(Func<T> step)
        {
            T result = default(T);
            Exception error = null;
            var done = new ManualResetEventSlim();
            actions.Enqueue(() =>
            {
                try { result = step(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            if (!done.Wait(TimeSpan.FromSeconds(60)))
                throw new TimeoutException("The game ran no frame", failure);
            if (error != null)
                throw new TargetInvocationException(error);
            return result;
        }

        public void Do(Action step)
        {
            Do(() => { step(); return 0; });
        }

        public void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Do(() => { });
        }

        public void Until(Func<bool> condition, int frames = 600)
        {
            for (int i = 0; i < frames; i++)
                if (Do(condition))
                    return;
            throw new TimeoutException("Not reached in " + frames + " frames");
        }

        /// <summary>
        /// Presses or releases a pad button; only on the game thread, inside Do.
        /// </summary>
        public void Button(int pad, int button, bool down)
        {
            SDL_JoystickSetVirtualButton(pads[pad], button, (byte)(down ? 1 : 0));
        }

        public void Pad(int pad, int button, bool down)
        {
            Do(() => Button(pad, button, down));
        }

        public void Tap(int pad, int button)
        {
            Pad(pad, button, true);
            Pad(pad, button, false);
        }

        public void Key(int key, bool down)
        {
            Do(() =>
            {
                var e = new KeyEvent { Type = down ? 0x300u : 0x301u, State = (byte)(down ? 1 : 0), Sym = key };
                return SDL_PushEvent(ref e);
            });
        }

        public void TapKey(int key)
        {
            Key(key, true);
            Key(key, false);
        }

        public static object Field(object owner, string name)
        {
            return FieldInfo(owner, name).GetValue(owner);
        }

        static FieldInfo FieldInfo(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
        }

        /// <summary>
        /// Reads a field of Game1; only on the game thread, inside Do.
        /// </summary>
        public T Now<T>(string name)
        {
            return (T)Field(Game, name);
        }

        public T Get<T>(string name)
        {
            return Do(() => Now<T>(name));
        }

        /// <summary>
        /// Writes a field of Game1; only on the game thread, inside Do.
        /// </summary>
        public void Put(string name, object value)
        {
            FieldInfo(Game, name).SetValue(Game, value);
        }

        /// <summary>
        /// Calls one of Game1's own methods; only on the game thread, inside Do.
        /// </summary>
        public object Invoke(string name, params object[] args)
        {
            return typeof(Game1).GetMethod(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null,
                Array.ConvertAll(args, a => a.GetType()), null).Invoke(Game, args);
        }

        /// <summary>
        /// Holds a pad button for some frames and gives the number of updates that saw it held.
        /// </summary>
        public int Hold(int pad, int button, int frames)
        {
            int from = Do(() => { Button(pad, button, true); return Updates; });
            Frames(frames);
            return Do(() => { Button(pad, button, false); return Updates; }) - from;
        }

        /// <summary>
        /// Lets go of every control and puts the game back on its main menu, top item, one player.
        /// </summary>
        public void Home()
        {
            Do(() =>
            {
                for (int pad = 0; pad < 2; pad++)
                    for (int button = 0; button < 15; button++)
                        Button(pad, button, false);
            });
            foreach (int key in Keys)
                Key(key, false);
            Do(() =>
            {
                foreach (var (name, value) in new (string, object)[] { ("ActiveUpdate", 0), ("QuitScreen", false), ("menuSelection", 0),
                    ("FirstRun", true), ("Pause", false), ("player2Found", false), ("DisplaySignInNotification", false), ("signInCount", 120) })
                    Put(name, value);
                Game1.numplayers = 1;
            });
            Reached(0);
            Frames(2);
        }

        /// <summary>
        /// Steps down the menu to the item and presses A, then waits out the wipe to that screen.
        /// </summary>
        public void Menu(int item, int screen)
        {
            for (int i = 0; i < item; i++)
                Tap(PlayerOnePad, Down);
            Tap(PlayerOnePad, A);
            Reached(screen);
        }

        /// <summary>
        /// Waits until the game runs the screen with its wipe done.
        /// </summary>
        public void Reached(int screen)
        {
            Until(() => Now<int>("ActiveUpdate") == screen && Now<bool>("TransitionDone"));
        }

        /// <summary>
        /// Solo from the menu, Start on the dial, A on the info card: the match is in play.
        /// </summary>
        public void StartMatch()
        {
            Menu(0, 2);
            Tap(PlayerOnePad, Start);
            Reached(7);
            Tap(PlayerOnePad, A);
            Until(() => Now<bool>("Active"));
        }

        public void Dispose()
        {
            actions.Enqueue(() =>
            {
                leaving = true;
                Game.Exit();
            });
            thread.Join(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Runs the queued steps, counts updates, and keeps the game running when it asks to exit,
        /// counting the request, until the fixture itself ends the run.
        /// </summary>
        class Driver : DrawableGameComponent
        {
            static readonly FieldInfo ShouldExit = typeof(Microsoft.Xna.Framework.Game).GetField("_shouldExit", BindingFlags.NonPublic | BindingFlags.Instance);
            readonly GameFixture fixture;

            public Driver(GameFixture fixture)
                : base(fixture.Game)
            {
                this.fixture = fixture;
            }

            public override void Update(GameTime gameTime)
            {
                fixture.Updates++;
                if (!fixture.leaving && (bool)ShouldExit.GetValue(Game))
                {
                    fixture.Exits++;
                    ShouldExit.SetValue(Game, false);
                }
            }

            public override void Draw(GameTime gameTime)
            {
                Action step;
                if (fixture.actions.TryDequeue(out step))
                    step();
            }
        }

        [StructLayout(LayoutKind.Explicit, Size = 56)]
        struct KeyEvent
        {
            [FieldOffset(0)] public uint Type;
            [FieldOffset(12)] public byte State;
            [FieldOffset(20)] public int Sym;
        }

        const string Sdl = "libSDL2-2.0.so.0";

        [DllImport(Sdl)]
        static extern int SDL_JoystickAttachVirtual(int type, int axes, int buttons, int hats);

        [DllImport(Sdl)]
        static extern IntPtr SDL_JoystickOpen(int index);

        [DllImport(Sdl)]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        [DllImport(Sdl)]
        static extern int SDL_PushEvent(ref KeyEvent e);
    }
}
