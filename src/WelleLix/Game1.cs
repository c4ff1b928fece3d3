/*
 * Runs a Pong variant as one XNA game class, switching between an intro, a menu, a level dial,
 * credits and a match according to ActiveUpdate. Every frame, Update first copies both pads and
 * the keyboard into the last and current fields that the static CheckInput compares, then calls
 * the active screen, and that screen both updates and draws, since Draw adds nothing beyond the
 * base call. Screen changes set ActiveUpdate and call ActivateTransition, which plays an explosion
 * sheet; from its halfway point the new screen is drawn beneath it, and once the sheet finishes
 * the new screen runs alone. In a match, random anger effects whose rate rises with the dial's
 * level disturb a paddle, the score gap sets cloud density, and a slow sky colour and sun-moon
 * cycle runs behind play.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using GT2Anger;
using Avatar_Jetpack.GameScreens.MenuScreens;

namespace WelleLix
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Shared by ball speeds, anger rolls, cloud spawning, the dial's arrow jitter and the
        /// choice of transition sound; RandomNumber and RandomNumber2 only pick a new cloud's speed
        /// and texture.
        /// </summary>
        System.Random rand = new System.Random();

        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        Texture2D t_paddle1, t_paddle2, t_ball, t_background;
        Paddle paddle1, paddle2;
        Ball ball;
        /// <summary>
        /// Pending ball flips queued by anger effects 4 and 6. CheckCollisions applies and clears
        /// each one on the next frame the ball travels in the direction it is checked under, and
        /// resetPaddle clears all four at once.
        /// </summary>
        bool switchVspeed1 = false, switchHspeed1 = false, switchVspeed2 = false, switchHspeed2 = false;
        /// <summary>
        /// Only skip drawing a paddle; CheckCollisions ignores these flags, so a hidden paddle
        /// still returns the ball.
        /// </summary>
        bool showPaddle2 = true, showPaddle1 = true;
        bool evolved = false;

        SpriteFont spriteFont;

        /// <summary>
        /// Static so the static CheckInput can read them. Update copies current into last before
        /// reading new state, so a press registers on only the one frame it first appears.
        /// </summary>
        public static GamePadState currentState, currentState2;
        public static GamePadState lastState, lastState2;
        private const int AngerOffset = 0;

        /// <summary>
        /// Compared pairwise for key edges, e.g. Enter counts only when it is down now and was up
        /// on the previous frame.
        /// </summary>
        KeyboardState currentKState, lastKState;
        
        int arcadeMenuSelection = 0;

        #region textures and sounds
        //Varibales
        Texture2D LoadingScreen, BlackBackground, InfoBackground, ZXBAnimation, HowToPlay, BackText;
        Texture2D BackBackText, NormalModeU, NormalModeS, ContinuousModeU, ContinuousModeS, VarDiffU, VarDiffS;
        bool Cont = false, VarDiff = false;
        Texture2D Glass, ColorBackground, WhiteBackground, CreditScreen, background, background2;
        Texture2D[] LevelInfo = new Texture2D[11];
        Texture2D[] LevelSprite = new Texture2D[10];
        Texture2D MenuBackground, MenuBackBackground, ButtonInfo, ScoreBackBoard;
        Texture2D GameOverTexture, SuccessBar, SuccessMeter, WinTexture, ActiveSpriteSheet;
        Texture2D PauseMenu, SignInNotification;

        int[] Seed = new int[12];

        /// <summary>
        /// Screen selector read by Update: 0 menu, 1 intro, 2 level dial, 4 credits, 7 match; 3
        /// does nothing. Starting at 1 opens the game on the intro.
        /// </summary>
        int ActiveUpdate = 1;
        /// <summary>
        /// Index into MenuItems; UpdateMenu wraps it at both ends.
        /// </summary>
        int menuSelection = 0;
        int Difficulty = 3;
        int activeState = 14, activeState2 = 14;

        float timeElapsed = 0.0f;
        /// <summary>
        /// Match frames left; set to 18000 at match start and counted down by UpdateTime, which
        /// ends the match once it drops below zero.
        /// </summary>
        int levelTime = 0;

        /// <summary>
        /// False until A or Enter dismisses the controls panel at the start of a match; until then
        /// the simulation does not run.
        /// </summary>
        bool InfoDone = false;

        MovieInstance LoadingMovie;
        System.Random RandomNumber = new System.Random();
        System.Random RandomNumber2 = new System.Random();

        bool ObjectDisplayed = false, DisplayExplosion = false;

        SoundEffect LogoFX, Hit, Miss, MenuMove, MenuSelect;

        /// <summary>
        /// Gates both the match simulation and the drawing of paddles and ball; pausing clears it,
        /// and DrawButtons clears it when a result is reached.
        /// </summary>
        bool DisplayScore = false, Active = false;

        /// <summary>
        /// When false, DrawButtons shows the score line; UpdateGame sets it false at each match
        /// start.
        /// </summary>
        bool DisplayCountDown = true;
        int countDownCount = 3, countDownTimer = 20, countDownTimerCount = 20;
        /// <summary>
        /// score is player 1's points (left paddle), score2 the right paddle's; reaching 10 ends
        /// the match.
        /// </summary>
        int score, score2;
        int speed = 0;
        /// <summary>
        /// Match level 0 to 8 taken from the level dial; DetermineAnger uses it for the rate and
        /// range of anger effects. Matches call ResetGame(false), so the dial value is kept rather
        /// than reset to 1.
        /// </summary>
        int level = 1, speedCount = 0, freqSeed = 150;

        /// <summary>
        /// Result flags, set by UpdateScore at 10 points or by UpdateTime at time-out and cleared
        /// by the next match reset.
        /// </summary>
        bool gameOver = false, Win = false;
        int successNum = 0, successNum2 = 0;

        bool Bunch = false;
        int bunchTotal = 0, bunchCount = 0;
        int addCount = 0, addCountValue = 40;

        //Logo
        Song IntroTheme, MenuTheme, CreditTheme;

        //Animation Data
        Texture2D spriteSheet;
        private int currentFrameW = 0, currentFrameH = 0;
        private int frameCountH = 10, frameCountW = 6;
        private Rectangle destinationRect = new Rectangle(280, 100, 900, 600);
        private float timer = 0f, interval = 66.666666666f;
        private int spriteHeight = 300, spriteWidth = 450;
        private Rectangle sourceRect;
        float comboZoom = 1.0f, comboZoom2 = 1.0f;
        bool ComboChanged = false, ComboChanged2 = false;

        /// <summary>
        /// Sky colour channels in 0..1, stepped 0.001 at a time by UpdateColor.
        /// </summary>
        float R = 0, G = 0, B = 0;
        bool colorUp = true;
        /// <summary>
        /// VariableColor is the match screen's clear colour, rebuilt from R, G and B by
        /// UpdateColor.
        /// </summary>
        Color VariableColor = Color.White, InverseColor = Color.Black;

        Texture2D FuseSprite;

        List<MovieInstance> TextEffects = new List<MovieInstance>();

        /// <summary>
        /// While true the menu ignores navigation and shows the quit prompt, and DrawMenu reads Y
        /// to exit or B to cancel.
        /// </summary>
        bool QuitScreen = false;

        /// <summary>
        /// signInCount is the number of frames left for the sign-in notice; it is restored to 120
        /// when the notice ends.
        /// </summary>
        int signInCount = 120, offset = 30, starCount = 0;

        Texture2D QuitScreenImage;

        Color ButtonColor = Color.White;

        int backPosX = 0, backPosY = 100;

        Texture2D uberPower;

        /// <summary>
        /// Volume for the menu move and select sounds.
        /// </summary>
        float MenuVolume = 0.7f;

        int switchNum = 0;

        Song[] LevelSongs = new Song[11];

        Texture2D CampaignU, CampaignS, ArcadeU, FullOnly, ArcadeS, Player1U, Player1S;
        Texture2D Player2U, Player2S, BuyU, BuyS, CreditU, CreditS, ExitU, ExitS;

        GamerServicesComponent GamerServices;

        float SBZoom = 0.0f, SBZoomValue = 0.0f;
        bool ZoomUp = false;

        int failCount = 0, failCount2 = 0;

        Texture2D[] LevelImages = new Texture2D[11];
        int levelSelected = 1;

        SoundEffect CloseDoor, DoorClosed;

        /// <summary>
        /// Set when Back, Start or P is pressed during play, or when the system guide opens. B
        /// resumes; A, or Enter while held, leaves for the menu.
        /// </summary>
        bool Pause = false;
        /// <summary>
        /// Set once Start (or a held Enter) is seen on the intro; the pad that pressed it becomes
        /// firstPlayerIndex.
        /// </summary>
        bool player1Found = false;

        /// <summary>
        /// Intro phase: 1 shows the background for 101 frames, 3 waits for Start; 0 and 2 do
        /// nothing.
        /// </summary>
        int IntroState = 1;

        float imageZoom = 0.0f;
        Vector2 logoPos = new Vector2(800, 400);

        bool introThemeStarted = false;

        /// <summary>
        /// Blink for the Press Start prompts: visibility flips each time startShowingCount drops
        /// below zero, then the count restarts at startShowingCountValue. The first phase therefore
        /// lasts 11 frames and later ones 21. The intro and FindPlayer2 share these fields.
        /// </summary>
        bool startShowing = true;
        int startShowingCount = 10;
        int startShowingCountValue = 20;
        
        #endregion

        Song ActiveSong;

        Texture2D FirstBackground, logo, LoadingText;
        Rectangle sourceRect2;
        int currentFrameW2 = 0, currentFrameH2 = 0;
        int frameCountH2 = 9, frameCountW2 = 11;
        Rectangle destinationRect2 = new Rectangle(370, 70, 540, 660);
        float interval2 = 33.3333333333f;
        int spriteHeight2 = 440, spriteWidth2 = 360;

        bool done = false;

        Texture2D PressStart2;

        Texture2D Transition1, Transition2;

        int wait = 0;

        bool LogoFXPlayed = false;
        /// <summary>
        /// Frames the intro background has been shown; the intro moves on once this passes 100.
        /// </summary>
        int doneCount = 0;

        /// <summary>
        /// IntroContent holds only the intro background, so it can be unloaded on its own once a
        /// player is found; both managers share the game's service provider.
        /// </summary>
        ContentManager ActiveContent, IntroContent;

        bool introLoad = false;
        bool Loading = false;
        bool player2Found = false;
        bool LoadingLevel = false;

        Vector2 Pos1 = new Vector2(-640, 0), Pos2 = new Vector2(640, 0);

        /// <summary>
        /// TransitionDone is false while the explosion sheet plays; CloseTransition becomes true at
        /// its halfway point, from which the incoming screen is drawn beneath it.
        /// </summary>
        bool TransitionDone = true, CloseTransition = false;

        SoundEffect ExplosionSound, ExplosionSound2;

        bool soundFired = false, soundFired2 = false;

        /// <summary>
        /// Screen positions of the sun and moon; ResetColor places both at (400, 800) and
        /// UpdatePlanets moves them.
        /// </summary>
        Vector2 SunPos;
        Vector2 MoonPos;

        Texture2D MountainBackground, Moon, Ball1, Sun;

        bool starpower = false, starpower2 = false;

        Color StarColor = Color.Blue, ColorOrange = new Color(1f, 0.41f, 0f);
        int colorCount = 0, starpowerCount = 900;

        /// <summary>
        /// Explosion sprite sheet for screen changes; its done and HalfWay flags drive
        /// TransitionDone and CloseTransition in DrawTransition.
        /// </summary>
        MovieInstance TransitionMovie;

        Texture2D Arrow, TrialLSBackground, LSBackground;

        int displayScore = 0, displayScore2 = 0;

        bool LastHit = true;

        double totalHit = 0, totalHit2 = 0, totalButtons = 0, totalButtons2 = 0;

        Texture2D LeftTrigger, LeftBumper, LeftStick, DPadLeft, DPadUp, DPadRight, DPadDown, RightStick, RightTrigger, RightBumper, XButton, YButton, AButton, BButton;
        Texture2D FW1, FW2, FW3, FW4;
        Texture2D TextH1, TextH2, TextH3, TextH4, TextH5, TextH6, TextS1, TextS2, TextS3, TextS4, TextS5, TextS6;

        List<ControllerButtons> ButtonIcons = new List<ControllerButtons>();
        List<ControllerButtons> ButtonIcons2 = new List<ControllerButtons>();

        int newItemCount = 0, newItemCountValue = 150, combo = 1, comboCount = 0, items = 0;
        int newItemCount2 = 0, newItemCountValue2 = 150, combo2 = 1, comboCount2 = 0, items2 = 0;

        int menuCount = 0;

        /// <summary>
        /// True while the next match entry must reset; the menu sets it on every frame, and
        /// UpdateGame clears it after running the reset.
        /// </summary>
        bool FirstRun = true;

        bool menuThemePlaying = false;

        SoundEffect OO;
        /// <summary>
        /// Looped hum of the level dial; its pitch follows the dial, and the menu and the match
        /// reset stop it.
        /// </summary>
        SoundEffectInstance OOinst;
        /// <summary>
        /// Dial value from 0 to 1, used for both pad motor strengths and, times π, as the arrow
        /// angle.
        /// </summary>
        float currentVib = 0;
        /// <summary>
        /// Arrow angle, currentVib times π, so the arrow sweeps a half turn across the dial's
        /// range.
        /// </summary>
        float ArrowRotation = 0;
        /// <summary>
        /// Random sign, +1 or -1, chosen on each dial frame for the arrow's jitter.
        /// </summary>
        int minusVal;
        /// <summary>
        /// Pitch for OOinst, from -1 to 1; it is computed at the end of one dial frame and applied
        /// at the start of the next.
        /// </summary>
        float OOpitch;
        /// <summary>
        /// Credits screen, updated and drawn through UpdateCredits.
        /// </summary>
        VelleVexScreen velleVexScreen;

        /// <summary>
        /// Pad indexes claimed with Start on the intro and in FindPlayer2; pad input is read
        /// through these rather than fixed indexes.
        /// </summary>
        PlayerIndex firstPlayerIndex = PlayerIndex.One;
        PlayerIndex secondPlayerIndex = PlayerIndex.Two;
        /// <summary>
        /// Read again in UpdatePaddles for held-direction movement, separately from the edge-tested
        /// currentState.
        /// </summary>
        public static GamePadState gamePadState;
        public static GamePadState gamePadState2;

        /// <summary>
        /// Picked by UpdateBackground from skyColor according to the score gap.
        /// </summary>
        Color SkyColorSelection = Color.White;
        
        /// <summary>
        /// Cloud cap and spawn odds (a 1 in cloudSeed chance per frame), both set by
        /// UpdateBackground from the score gap.
        /// </summary>
        int maxClouds = 5;
        int cloudSeed = 10;

        /// <summary>
        /// Rocking angle of the head drawn behind play, swung by UpdateLincolnHead.
        /// </summary>
        float LincolnHeadRotation;
        Texture2D LincolnHead;
        /// <summary>
        /// Planet motion per frame for UpdatePlanets: 0 still, 1 rising up and to the right, 2
        /// sinking down and to the right.
        /// </summary>
        int sunState = 0, moonState = 0;
        /// <summary>
        /// Static so the static CheckInput knows whether to test the second pad; 2 also gives the
        /// right paddle and its own anger rolls to player 2.
        /// </summary>
        public static int numplayers = 1;

        /// <summary>
        /// Frames since ResetColor; UpdateColor maps it to sun and moon phases.
        /// </summary>
        int solarCount = 0;

        /// <summary>
        /// Sky palette from dark to light, filled in Initialize and indexed by UpdateBackground.
        /// </summary>
        Color[] skyColor = new Color[7];

        /// <summary>
        /// The five cloud textures; UpdateClouds picks one with Next(5), so it needs exactly five
        /// entries.
        /// </summary>
        List<Texture2D> CloudTxt = new List<Texture2D>();
        
        bool loadingFinished = false;

        int numLevels = 10;

        int waitCount = 30;
        int transSpeed = 15;

        bool DisplaySignInNotification = false;

        bool TransitionFirstRun = true;

        /// <summary>
        /// Live clouds, added by UpdateClouds and removed once they are past the left edge.
        /// </summary>
        List<Cloud> Clouds = new List<Cloud>();

        /// <summary>
        /// Swing direction of the head for UpdateLincolnHead.
        /// </summary>
        bool RotateRight = false;

        bool menuUp = false;

        /// <summary>
        /// Makes the menu theme start once per menu visit; selecting an item sets it again so the
        /// theme restarts on return.
        /// </summary>
        bool MenuFirstRun = true;

        /// <summary>
        /// Menu labels filled by LoadMenu, whose order must match UpdateMenu's selection switch: 0
        /// solo, 1 player-count toggle, 2 credits, 3 quit.
        /// </summary>
        List<string> MenuItems = new List<string>();
        
        #region Sound

        /// <summary>
        /// Paddle hit sounds: Pong1 for the left paddle, Pong2 for the right.
        /// </summary>
        SoundEffect Pong1, Pong2;
        /// <summary>
        /// Point sounds played by UpdateScore.
        /// </summary>
        SoundEffect HitFX, MissFX;

        #endregion

        #region Music

        /// <summary>
        /// Match music, started on repeat at each match start.
        /// </summary>
        Song GenericTechnoSong;

        #endregion

        /// <summary>
        /// Requests a 1280x800 back buffer, which the fixed layout assumes, with full-screen
        /// rectangles of that size and centring on (640, 400). The two extra content managers are
        /// built before Content.RootDirectory is set, so each is given the Content root directly.
        /// The GamerServicesComponent is registered for the Guide and Gamer calls in the trial and
        /// purchase paths.
        /// </summary>
        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferHeight = 800;
            graphics.PreferredBackBufferWidth = 1280;
            IntroContent = new ContentManager(Content.ServiceProvider, "Content");
            ActiveContent = new ContentManager(Content.ServiceProvider, "Content");
            Content.RootDirectory = "Content";
            GamerServices = new GamerServicesComponent(this);
            Components.Add(GamerServices);
        }

        /// <summary>
        /// Frames left on a player's timed anger effect. UpdateGame() resets the paddle when the
        /// count reaches exactly zero, then keeps counting past zero, so each reset happens once.
        /// Untimed effects leave it as it is, so a countdown left from an earlier effect can still
        /// end a newer one.
        /// </summary>
        int angerCount = 0, angerCount2 = 0;
        /// <summary>
        /// Speed of the computer-controlled right paddle, one pixel per frame slower than a human
        /// paddle's 5.
        /// </summary>
        int Paddle2Speed = 4;

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            // Ordered dark to light so that UpdateBackground can index it by score gap.
            skyColor[0] = Color.Black;
            skyColor[1] = Color.DarkGray;
            skyColor[2] = Color.Gray;
            skyColor[3] = Color.Blue;
            skyColor[4] = Color.CornflowerBlue;
            skyColor[5] = Color.SkyBlue;
            skyColor[6] = Color.LightBlue;
            

            // base.Initialize also calls LoadContent, so the palette is filled before any content
            // code runs.
            base.Initialize();
        }

        int colorCount1 = 0;
       

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Loaded through IntroContent so UpdateIntro can unload it once a player has pressed
            // Start.
            InfoBackground = IntroContent.Load<Texture2D>("IntroBackground");
            
            GenericTechnoSong = Content.Load<Song>("GenericTechnoSong");

            // Create a new SpriteBatch, which can be used to draw textures.
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Font for the menu labels, scores and text prompts.
            spriteFont = Content.Load<SpriteFont>("Mael");
            // Loads up front the assets that the later screens use; LoadMenu then fills in the
            // menu labels.
            UberLoadingFunction();
            
            
            LoadMenu();
        }

        private void UberLoadingFunction()
        {
            OO = Content.Load<SoundEffect>("OO");
            MenuTheme = Content.Load<Song>("AngerHappy");
            
            // A single looped instance lets the dial's hum be started, re-pitched every frame and
            // stopped, which one-shot Play calls do not allow.
            OOinst = OO.CreateInstance();
            OOinst.IsLooped = true;

            

            LincolnHead = Content.Load<Texture2D>("Lincoln Head");

            HitFX = Content.Load<SoundEffect>("Hit");
            MissFX = Content.Load<SoundEffect>("Miss");

            ExplosionSound = Content.Load<SoundEffect>("JExplosion");
            ExplosionSound2 = Content.Load<SoundEffect>("DExplosion");

            Texture2D ExplosionTexture = Content.Load<Texture2D>("ExplosionTexture");
            // Built once and reused for every screen change; ActivateTransition restarts it each
            // time.
            TransitionMovie = new MovieInstance(10, 12, ExplosionTexture, true);

            Arrow = Content.Load<Texture2D>("Arrow");
            TrialLSBackground = Content.Load<Texture2D>("TrialLSBackground");
            LSBackground = Content.Load<Texture2D>("LSBackground");
            SignInNotification = Content.Load<Texture2D>("SignIn");

            PressStart2 = Content.Load<Texture2D>("PlayerStart2");

            QuitScreenImage = Content.Load<Texture2D>("Quit");

            PauseMenu = Content.Load<Texture2D>("PauseMenu");

            MenuBackBackground = Content.Load<Texture2D>("MenuBackBackground");

            CreditScreen = Content.Load<Texture2D>("CreditsScreen");

            MenuSelect = Content.Load<SoundEffect>("MenuSelect");

            GameOverTexture = Content.Load<Texture2D>("GameOver");
            WinTexture = Content.Load<Texture2D>("Win");

            ButtonInfo = Content.Load<Texture2D>("InfoButton");

            Hit = Content.Load<SoundEffect>("Click");
            Miss = Content.Load<SoundEffect>("Miss");

            MountainBackground = Content.Load<Texture2D>("MountainBackground");
            MenuMove = Content.Load<SoundEffect>("Menu");
            
            t_paddle1 = Content.Load<Texture2D>("paddle_JDP");
            t_paddle2 = Content.Load<Texture2D>("paddle");
            t_ball = Content.Load<Texture2D>("ball1");

            Sun = Content.Load<Texture2D>("sun");
            CloudTxt.Add(Content.Load<Texture2D>("cloud1"));
            CloudTxt.Add(Content.Load<Texture2D>("cloud2"));
            CloudTxt.Add(Content.Load<Texture2D>("cloud3"));
            CloudTxt.Add(Content.Load<Texture2D>("cloud4"));
            CloudTxt.Add(Content.Load<Texture2D>("cloud5"));
            
            Moon = Content.Load<Texture2D>("moon");

            Pong1 = Content.Load<SoundEffect>("pong");
            Pong2 = Content.Load<SoundEffect>("pong2");

            velleVexScreen = new VelleVexScreen();
            // The credits screen loads its own assets through the shared manager.
            velleVexScreen.LoadContent(Content);

            
        }
        
        protected override void UnloadContent()
        {
            // Unloads only the main manager; UpdateIntro unloads IntroContent earlier.
            Content.Unload();
        }

        protected override void Update(GameTime gameTime)
        {
           
            // Order matters: last must take the old current before current is refreshed, otherwise
            // no press would ever register as new.
            lastState = currentState;
            lastState2 = currentState2;
            currentState = GamePad.GetState(firstPlayerIndex);
            currentState2 = GamePad.GetState(secondPlayerIndex);
            lastKState = currentKState;
            currentKState = Keyboard.GetState();

            // A branch may change ActiveUpdate; the new screen then runs from the next frame.
            switch (ActiveUpdate)
            {
                
                case 0:
                    if (TransitionDone)
                    {
                        UpdateMenu();
                    }
                    else
                    {
                        // Before the halfway point only the explosion is drawn; after it the menu
                        // is drawn first so the explosion covers it.
                        if (CloseTransition)
                        {
                            DrawMenu();
                        }
                        DrawTransition(gameTime);
                    }
                    break;
                case 1:

                    UpdateIntro(gameTime);
                    break;
                case 2:
                    if (TransitionDone)
                    {
                        UpdateArcadeScreen();
                    }
                    else
                    {
                        // From the halfway point the dial's full update runs beneath the
                        // transition, so its input is already live.
                        if (CloseTransition)
                        {
                            UpdateArcadeScreen();
                        }
                        DrawTransition(gameTime);
                    }
                   
                    break;
                // No screen uses 3, so nothing is drawn.
                case 3:
                    break;
                case 4:
                    if (TransitionDone)
                    {
                        UpdateCredits(gameTime);
                    }
                    else
                    {
                        if (CloseTransition)
                        {
                            UpdateCredits(gameTime);
                        }
                        DrawTransition(gameTime);
                    }
                    break;
                // The match screen does its own transition drawing inside UpdateGame(gameTime).
                case 7:
                    UpdateGame(gameTime);
                    break;
            }
            

            base.Update(gameTime);
        }

        /// <summary>
        /// All screen rendering happens in the Update paths; this only runs the base component
        /// drawing.
        /// </summary>
        protected override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);
        }

        /// <summary>
        /// Runs on every menu frame. It stops the dial's hum and vibration, starts the menu theme
        /// once per visit, and forces FirstRun so the next match starts fresh. Directions are
        /// edge-tested, so holding one moves a single step per press. It ends with DrawMenu, which
        /// also handles the quit prompt and the search for a second player.
        /// </summary>
        public void UpdateMenu()
        {
            GamePad.SetVibration(firstPlayerIndex, 0, 0);
            if (OOinst.State != SoundState.Stopped)
            {
                OOinst.Stop();
            }
            arcadeMenuSelection = 0;

            if (MenuFirstRun)
            {
                MenuFirstRun = false;
                MediaPlayer.Stop();
                MediaPlayer.Play(MenuTheme);
            }
            
            Cont = false;
            VarDiff = false;
            FirstRun = true;
            Active = false;

            // A 5-frame cooldown after each move; only the thumbstick checks it, not the D-pad or
            // arrow keys.
            menuCount--;

            if (!QuitScreen)
            {

                // In two-player mode navigation is blocked until the second pad has pressed Start.
                if ((menuCount <= 0 && CheckInput(Buttons.LeftThumbstickDown)) || CheckInput(Buttons.DPadDown) || (currentKState.IsKeyDown(Keys.Down) && lastKState.IsKeyUp(Keys.Down)))
                {
                    if (numplayers == 1 || player2Found)
                    {
                        menuUp = true;

                        MenuMove.Play(MenuVolume, 0.0f, 0.0f);
                        menuCount = 5;

                        // Down wraps from the last item back to 0.
                        if (menuSelection < MenuItems.Count - 1)
                        {
                            menuSelection++;
                        }
                        else
                        {
                            menuSelection = 0;
                        }
                    }
                }

                // In trial mode X opens the purchase flow, or raises the sign-in notice if no Live
                // gamer is on the pad.
                if (Guide.IsTrialMode)
                {
                    if (CheckInput(Buttons.X))
                    {
                        BuyScreen(firstPlayerIndex);
                    }
                }

                if ((menuCount <= 0 && CheckInput(Buttons.LeftThumbstickUp)) || CheckInput(Buttons.DPadUp) || (currentKState.IsKeyDown(Keys.Up) && lastKState.IsKeyUp(Keys.Up)))
                {
                    if (numplayers == 1 || player2Found)
                    {

                        menuUp = false;

                        MenuMove.Play(MenuVolume, 0.0f, 0.0f);
                        menuCount = 5;

                        // Up wraps from 0 to the last item.
                        if (menuSelection > 0)
                        {
                            menuSelection--;
                        }
                        else
                        {
                            menuSelection = MenuItems.Count - 1;
                        }
                    }
                }

                if ((currentKState.IsKeyDown(Keys.Enter) && lastKState.IsKeyUp(Keys.Enter)) || (CheckInput(Buttons.A)))
                {
                    // Set so the menu theme restarts when the menu is shown again.
                    MenuFirstRun = true;

                    MediaPlayer.Stop();
                    MenuSelect.Play(MenuVolume, 0.0f, 0.0f);
                    switch (menuSelection)
                    {
                        // Solo always forces one player, even after the toggle chose two.
                        case 0:
                            ActiveUpdate = 2;
                            ActivateTransition();
                           

                            numplayers = 1;
                            player2Found = false;

                            break;
                        // Switches between one and two players. With two, DrawMenu starts calling
                        // FindPlayer2, and a Start press on another pad takes both players to the
                        // dial.
                        case 1:
                            player2Found = false;

                            if (numplayers == 1)
                            {
                                numplayers = 2;
                            }
                            else
                            {
                                numplayers = 1;
                            }

                            break;
                        case 2:
                            ActiveUpdate = 4;
                            ActivateTransition();

                            break;
                        case 3:
                            // Only shows the prompt; DrawMenu reads the answer.
                            QuitScreen = true;
                            break;
                    }
                }
            }

            DrawMenu();
        }

        private void LoadMenu()
        {
            MenuItems.Add("Han-Style        (Solo)");
            MenuItems.Add("2                (Dual)");
            MenuItems.Add("Who?");
            MenuItems.Add("Pansy-ass Quitters");
        }

        /// <summary>
        /// Each label is drawn twice: a white copy offset by one pixel beneath a coloured one,
        /// yellow for the selection and dark red otherwise. Rows start at y 400 and are 60 pixels
        /// apart (40 × scale 1.5), e.g. item 3 at y 580.
        /// </summary>
        public void DrawMenu()
        {
            spriteBatch.Begin();

            graphics.GraphicsDevice.Clear(Color.Black);

            spriteBatch.Draw(MenuBackBackground, new Rectangle(0, 0, 1280, 800), Color.White);

            float X = 256;
            float Y = 400;

            float scale = 1.5f;
            int Space = (int)(40 * scale);

            for (int i = 0; i < MenuItems.Count; i++)
            {
                if (i == menuSelection)
                {
                    spriteBatch.DrawString(spriteFont, MenuItems[i], new Vector2(X + 1, Y + 1 + (Space * i)), Color.White, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(spriteFont, MenuItems[i], new Vector2(X, Y + (Space * i)), Color.Yellow, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, MenuItems[i], new Vector2(X + 1, Y + 1 + (Space * i)), Color.White, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(spriteFont, MenuItems[i], new Vector2(X, Y + (Space * i)), Color.DarkRed, 0.0f, Vector2.Zero, scale, SpriteEffects.None, 0.0f);
                }
            }

            if (QuitScreen)
            {
                // Centred on (640, 400), the middle of the 1280x800 buffer.
                spriteBatch.Draw(QuitScreenImage, new Vector2((640 - QuitScreenImage.Width / 2), (400 - QuitScreenImage.Height / 2)), Color.White);
            }

            spriteBatch.End();

            // Called after End because FindPlayer2 opens its own batch.
            if (numplayers == 2 && !player2Found)
            {
                FindPlayer2();
            }

            // Y exits the game at once; B only closes the prompt and leaves the selection on the
            // quit item.
            if (QuitScreen)
            {
                if (CheckInput(Buttons.Y))
                {
                    this.Exit();
                }

                if (CheckInput(Buttons.B))
                {
                    QuitScreen = false;
                }
            }
        }

        /// <summary>
        /// Level dial. Holding Y or Up turns the arrow and raises pad vibration and the hum's
        /// pitch; A or Down lowers them. The dial value sets the match level, Start or Enter begins
        /// the match, and Back or Escape returns to the menu. Nothing here resets currentVib, so
        /// the dial keeps its setting between visits.
        /// </summary>
        public void UpdateArcadeScreen()
        {
            MediaPlayer.Stop();
            
            if (OOinst.State != SoundState.Playing)
            {
                OOinst.Play();
            }
            OOinst.Pitch = OOpitch;

            // Random sign for this frame's jitter, which grows with the dial up to currentVib/15
            // radians, e.g. about 0.067 at full.
            if (rand.Next(2) == 0)
            {
                minusVal = -1;
            }
            else
            {
                minusVal = 1;
            }
            // Non-premultiplied blending for these textures. The arrow drawn below pivots about
            // (249, 27.5) in its texture and sits at about (625, 560), 48.6% and 70% of the
            // buffer.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);

            GraphicsDevice.Clear(Color.Black);

            if (Microsoft.Xna.Framework.GamerServices.Guide.IsTrialMode)
            {
                spriteBatch.Draw(TrialLSBackground, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            }
            else
            {
                spriteBatch.Draw(LSBackground, new Rectangle(0, 0, graphics.PreferredBackBufferWidth, graphics.PreferredBackBufferHeight), Color.White);
            }

            //Arrow

            spriteBatch.Draw(Arrow, new Vector2((graphics.PreferredBackBufferWidth * 0.486f) + 3, graphics.PreferredBackBufferHeight * 0.70f), null, Color.White, ArrowRotation + (float)(rand.NextDouble() * (currentVib / 15) * minusVal), new Vector2(249, 27.5f), 1.0f, SpriteEffects.None, 0.0f);

            // Raised by BuyScreen when no signed-in Live gamer matches the pad; shown for 120
            // frames, after which the count is restored for the next time.
            if (DisplaySignInNotification)
            {
                signInCount--;

                if (signInCount > 0)
                {
                    spriteBatch.Draw(SignInNotification, new Vector2((640 - SignInNotification.Width / 2), (400 - SignInNotification.Height / 2)), Color.White);
                }
                else
                {
                    DisplaySignInNotification = false;
                    signInCount = 120;
                }
            }

            spriteBatch.End();
            // The motors follow the dial value as it stood at the start of the frame; the angle is
            // derived from it before input changes it.
            GamePad.SetVibration(firstPlayerIndex, currentVib, currentVib);
            ArrowRotation = (currentVib) * (float)Math.PI;

            // Holding raises the dial by 0.005 a frame, so a full turn from 0 takes 200 frames. In
            // trial mode it stops rising near 0.75, which keeps levels 7 and 8 out of reach.
            if (currentState.IsButtonDown(Buttons.Y) || currentKState.IsKeyDown(Keys.Up))
            {
                if (currentVib <= 0.995f)
                {
                    if (!Guide.IsTrialMode || currentVib < 0.75f)
                    {
                        currentVib += 0.005f;
                    }
                }
                else
                {
                    currentVib = 1;
                    ArrowRotation = ((float)Math.PI);
                }
            }

            if (Guide.IsTrialMode)
            {
                if (currentState.Buttons.X == ButtonState.Pressed && lastState.Buttons.X == ButtonState.Released)
                {
                    BuyScreen(firstPlayerIndex);
                }
            }

            // Lowering mirrors raising; below 0.005 the value snaps to 0.
            if (currentState.IsButtonDown(Buttons.A) || currentKState.IsKeyDown(Keys.Down))
            {
                if (currentVib >= 0.005f)
                {
                    currentVib -= 0.005f;
                }
                else
                {
                    currentVib = 0;
                    ArrowRotation = 0;
                }
            }

            // Maps the angle onto the hum's pitch range: 0 gives -1 and a half turn gives 1, e.g.
            // a dial of 0.5 gives 0.
            OOpitch = ( -1 ) + (float)(ArrowRotation/ Math.PI *2);
            

            // The level is the dial in eighths, truncated: 0.5 gives 4 and 1 gives 8, so matches
            // run at levels 0 to 8.
            level = (int)(ArrowRotation / Math.PI * 8);


            // The match starts at the level computed on this frame.
            if (CheckInput(Buttons.Start) || (currentKState.IsKeyDown(Keys.Enter) && lastKState.IsKeyUp(Keys.Enter)))
            {
                ActiveUpdate = 7;
                ActivateTransition();
            }

            if (CheckInput(Buttons.Back) || (currentKState.IsKeyDown(Keys.Escape) && lastKState.IsKeyUp(Keys.Escape)))
            {
                ActiveUpdate = 0;
                ActivateTransition();
            }
        }

        /// <summary>
        /// Credits screen, run each frame; A or B (edge-tested), or a held Space, stops the music
        /// and returns to the menu.
        /// </summary>
        public void UpdateCredits(GameTime gameTime)
        {
            velleVexScreen.Update(gameTime);
            if (CheckInput(Buttons.B) || CheckInput(Buttons.A) || Keyboard.GetState().IsKeyDown(Keys.Space))
            {
                ActiveUpdate = 0;
                MediaPlayer.Stop();
                ActivateTransition();
            }

            DrawCredits(gameTime);
        }

        public void DrawCredits(GameTime gameTime)
        {
            velleVexScreen.Draw(gameTime, ref spriteBatch);
        }
        
        /// <summary>
        /// Match screen driver. A FirstRun block resets the match, then input decides between the
        /// controls panel, the end-of-match choices, the pause menu and normal play, and finally
        /// the scene is drawn, beneath the transition while one plays. The menu, the restart
        /// choices and leaving all set FirstRun, so each entry runs the reset again.
        /// </summary>
        public void UpdateGame(GameTime gameTime)
        {
            if (FirstRun)
            {
                Active = false;
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Volume = 0.5f;

                score = 0;
                // 18000 frames of play, counted down once per simulated frame; that is five
                // minutes at XNA's default 60 updates a second.
                levelTime = 18000;
                score2 = 0;
                // Keeps the dial's level and builds new paddles and ball; the scores were already
                // zeroed just above.
                ResetGame(false);
                // ResetColor below overwrites these zeros, starting the sky at yellow.
                R = 0;
                G = 0;
                B = 0;

                gameOver = false;
                Win = false;

                // The computer paddle moves at Paddle2Speed and a human one at 5.
                if (numplayers == 1)
                {
                    paddle2.speed = Paddle2Speed;
                }
                else
                {
                    paddle2.speed = 5;
                }
                paddle1.speed = 5;
                FirstRun = false;
                MediaPlayer.Stop();
                MediaPlayer.Play(GenericTechnoSong);

                InfoDone = false;
                // False so the score line shows from the start.
                DisplayCountDown = false;

                displayScore = 0;
                ResetColor();
                Pause = false;
                // Stops vibration on all four pads, including whichever one the dial used.
                GamePad.SetVibration(PlayerIndex.One, 0, 0);
                GamePad.SetVibration(PlayerIndex.Two, 0, 0);
                GamePad.SetVibration(PlayerIndex.Three, 0, 0);
                GamePad.SetVibration(PlayerIndex.Four, 0, 0);

                if (OOinst.State != SoundState.Stopped)
                {
                    OOinst.Stop();
                }
            }

            // Until the controls panel is dismissed, and only once the transition has finished,
            // the match waits for A or Enter.
            if (!InfoDone && TransitionDone)
            {
                if (CheckInput(Buttons.A) || (currentKState.IsKeyDown(Keys.Enter) && lastKState.IsKeyUp(Keys.Enter)))
                {
                    InfoDone = true;
                    Active = true;
                }
            }
            else
            {
                if (InfoDone)
                {
                    // After a loss, B or Enter leaves for the menu and A or Left Shift restarts;
                    // the restart relies on the FirstRun block to clear gameOver.
                    if (gameOver)
                    {
                        if (CheckInput(Buttons.B) || (currentKState.IsKeyDown(Keys.Enter) && lastKState.IsKeyUp(Keys.Enter)))
                        {
                            gameOver = true;

                            FirstRun = true;
                            ActiveUpdate = 0;
                            ActivateTransition();
                        }
                        else
                        {
                            if (CheckInput(Buttons.A) || (currentKState.IsKeyDown(Keys.LeftShift) && lastKState.IsKeyUp(Keys.LeftShift)))
                            {
                                FirstRun = true;
                            }
                        }
                    }

                    // A win offers the same two choices.
                    if (Win)
                    {
                        if (CheckInput(Buttons.B) || (currentKState.IsKeyDown(Keys.Enter) && lastKState.IsKeyUp(Keys.Enter)))
                        {
                            FirstRun = true;

                            ActiveUpdate = 0;
                            ActivateTransition();
                        }
                        else
                        {
                            if (CheckInput(Buttons.A) || (currentKState.IsKeyDown(Keys.LeftShift) && lastKState.IsKeyUp(Keys.LeftShift)))
                            {
                                FirstRun = true;
                                Win = false;
                            }
                        }
                    }

                    if (OOinst.State != SoundState.Stopped)
                    {
                        OOinst.Stop();
                    }

                    // Pause menu: B resumes play and music; A, or Enter while held, leaves for the
                    // menu.
                    if (Pause)
                    {
                        if (CheckInput(Buttons.B))
                        {
                            Active = true;
                            Pause = false;
                            MediaPlayer.Resume();
                        }

                        if (CheckInput(Buttons.A) || currentKState.IsKeyDown(Keys.Enter))
                        {
                            Pause = false;
                            ActiveUpdate = 0;
                            FirstRun = true;
                            MediaPlayer.Stop();
                            ActivateTransition();
                        }
                    }

                    if (Active)
                    {
                        if (!Pause)
                        {
                            // The check sits inside the unpaused branch, so the frame that pauses
                            // still runs one simulation step below.
                            if (Guide.IsVisible || CheckInput(Buttons.Back) || CheckInput(Buttons.Start) || (currentKState.IsKeyDown(Keys.P) && lastKState.IsKeyUp(Keys.P)))
                            {
                                if (Active)
                                {
                                    MediaPlayer.Pause();
                                    Pause = true;
                                    Active = false;
                                }
                            }

                            // Paddles, ball, collisions, anger effects and the clock all advance
                            // here, once per active frame.
                            UpdateGame();
                        }
                    }
                }
            }

            // Drawing follows the same transition pattern as Update. DrawButtons runs even while
            // paused or after the match ends, and because it also advances the sky cycle, that
            // cycle keeps moving then.
            if (!LoadingLevel && TransitionDone)
            {
                DrawButtons(DisplayCountDown, score, gameTime);
            }
            else
            {
                if (!LoadingLevel && !TransitionDone)
                {
                    if (CloseTransition)
                    {
                        DrawButtons(DisplayCountDown, score, gameTime);
                    }
                    DrawTransition(gameTime);
                }
                else
                {
                    if (!TransitionDone)
                    {
                        DrawTransition(gameTime);
                    }
                }
            }

        }

        /// <summary>
        /// Counts the match clock down. When it passes zero the leader wins, and a tie counts as a
        /// loss for player 1. The DrawButtons call later in the same frame then clears Active,
        /// which stops the clock.
        /// </summary>
        private void UpdateTime()
        {
            levelTime--;
            if (levelTime < 0)
            {
                if (score > score2)
                {
                    Win = true;
                }
                else
                {
                    gameOver = true;
                }
            }
        }

        /// <summary>
        /// One simulation step. Collisions run after both paddles and the ball have moved, so a hit
        /// is judged on this frame's positions. Anger countdowns end timed effects at exactly zero,
        /// DetermineAnger may then start a new effect, and the clock ticks last.
        /// </summary>
        private void UpdateGame()
        {
            UpdatePaddles();
            UpdateBall();
            UpdateLincolnHead();
            CheckCollisions();
            UpdateClouds();
            angerCount--;
            if (angerCount == 0)
            {
                resetPaddle(1);
            }
            angerCount2--;
            if (angerCount2 == 0)
            {
                resetPaddle(2);
            }
            DetermineAnger();
            UpdateTime();
        }

        KeyboardState kState;

        /// <summary>
        /// Moves paddle 1 from both the arrow keys and the first pad, which add together when both
        /// are held. Paddle 2 follows the second pad, or in solo play a tracker that steps toward
        /// the ball. A negative speed from anger effect 1 reverses each of these moves. Escape
        /// during play exits the game at once.
        /// </summary>
        private void UpdatePaddles()
        {
            //KEYBOARD
            kState = Keyboard.GetState();

            Keys[] pressedKeys;
            pressedKeys = kState.GetPressedKeys();

            // Every held key is applied, so Up and Down held together cancel out.
            foreach (Keys k in pressedKeys)
            {
                if (k == Keys.Up)
                {
                    paddle1.pos.Y -= paddle1.speed;
                }

                if (k == Keys.Down)
                {
                    paddle1.pos.Y += paddle1.speed;
                }

                if (k == Keys.Escape) this.Exit();
            }

            gamePadState = GamePad.GetState(firstPlayerIndex);

            // On the pad, up takes priority over down.
            if (gamePadState.DPad.Up == ButtonState.Pressed || gamePadState.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                paddle1.pos.Y -= paddle1.speed;
            }
            else
            {
                if (gamePadState.DPad.Down == ButtonState.Pressed || gamePadState.IsButtonDown(Buttons.LeftThumbstickDown))
                {
                    paddle1.pos.Y += paddle1.speed;
                }
            }

            // In two-player games paddle 2 follows the second pad, with the same up-first
            // priority.
            if (numplayers == 2)
            {
                gamePadState2 = GamePad.GetState(secondPlayerIndex);

                if (gamePadState2.DPad.Up == ButtonState.Pressed || gamePadState2.IsButtonDown(Buttons.LeftThumbstickUp))
                {
                    paddle2.pos.Y -= paddle2.speed;
                }
                else
                {
                    if (gamePadState2.DPad.Down == ButtonState.Pressed || gamePadState2.IsButtonDown(Buttons.LeftThumbstickDown))
                    {
                        paddle2.pos.Y += paddle2.speed;
                    }
                }
            }

            // Compares the paddle's centre with the ball's top edge and steps speed pixels toward
            // it; it stays put only when they are exactly level.
            if (numplayers == 1)
            {
                if (paddle2.pos.Y + paddle2.Height / 2 > ball.pos.Y)
                {
                    paddle2.pos.Y -= paddle2.speed;
                }
                else
                {
                    if (paddle2.pos.Y + paddle2.Height / 2 < ball.pos.Y)
                    {
                        paddle2.pos.Y += paddle2.speed;
                    }
                }
            }

            // Keeps paddles out of the 120-pixel bands at the top and bottom; with the 800-pixel
            // viewport, a paddle's top stays between 120 and 680 minus its height.
            if (paddle1.pos.Y <= 120) paddle1.pos.Y = 120;
            if (paddle2.pos.Y <= 120) paddle2.pos.Y = 120;
            if (paddle1.pos.Y + paddle1.Height >= this.GraphicsDevice.Viewport.Height - 120) paddle1.pos.Y = this.GraphicsDevice.Viewport.Height - (int)paddle1.Height - 120;
            if (paddle2.pos.Y + paddle2.Height >= this.GraphicsDevice.Viewport.Height - 120) paddle2.pos.Y = this.GraphicsDevice.Viewport.Height - (int)paddle2.Height - 120;
        }

        /// <summary>
        /// Moves the ball by its speeds and bounces it off the same bands. Reaching the bottom
        /// limit puts it 2 pixels above that limit, reaching 121 puts it at 122, and in both cases
        /// the vertical speed flips. The left and right sides are handled by CheckCollisions.
        /// </summary>
        private void UpdateBall()
        {
            ball.pos.X += ball.h_speed;
            ball.pos.Y += ball.v_speed;

            if (ball.pos.Y >= this.GraphicsDevice.Viewport.Height - 120 - t_ball.Height)
            {
                ball.pos.Y = this.GraphicsDevice.Viewport.Height - 122 - t_ball.Height;
                ball.v_speed *= -1;
            }

            if (ball.pos.Y <= 121)
            {
                ball.pos.Y = 122;
                ball.v_speed *= -1;
            }

            // Spin used for drawing: 0.03 radians a frame, back to 0 after about 210 frames (2π /
            // 0.03).
            if (ball.Rotation < Math.PI * 2)
            {
                ball.Rotation += 0.03f;
            }
            else
            {
                ball.Rotation = 0;
            }
        }

        /// <summary>
        /// Rocks the head by easing 7% of the way toward ±π/4 each frame. It swings right until the
        /// angle reaches π/8, then left until it is at or below 0, so it covers about 0 to 22.5
        /// degrees. From 0 the first step is about 0.055 radians.
        /// </summary>
        private void UpdateLincolnHead()
        {
            if (RotateRight)
            {
                if (LincolnHeadRotation < MathHelper.PiOver4/2)
                {
                    LincolnHeadRotation = MathHelper.Lerp(LincolnHeadRotation, MathHelper.PiOver4, 0.07f);
                }
                else
                {
                    RotateRight = false;
                }
            }
            else
            {
                if (LincolnHeadRotation > 0)
                {
                    LincolnHeadRotation = MathHelper.Lerp(LincolnHeadRotation, -MathHelper.PiOver4, 0.07f);
                }
                else
                {
                    RotateRight = true;
                }
            }
        }

        /// <summary>
        /// Turns the score gap into cloud settings. From level scores upward, a wider lead for
        /// player 1 raises the cap and the spawn odds, up to 40 clouds at 1 in 10 for a lead of 9.
        /// A gap beyond ±9 matches no case and leaves the previous settings.
        /// </summary>
        private void UpdateBackground()
        {
            switch(score-score2)
            {
                // With cloudSeed 1, rand.Next(1) is always 0, so no cloud can spawn, matching the
                // cap of 0.
                case -9:
                    maxClouds = 0;
                    cloudSeed = 1;
                    break;
                case -8:
                    maxClouds = 1;
                    cloudSeed = 100;
                    break;
                case -7:
                    maxClouds = 1;
                    cloudSeed = 200;
                    break;
                case -6:
                    maxClouds = 2;
                    cloudSeed = 150;
                    break;
                case -5:
                    maxClouds = 3;
                    cloudSeed = 80;
                    break;
                case -4:
                    maxClouds = 4;
                    cloudSeed = 80;
                    break;
                case -3:
                    maxClouds = 4;
                    cloudSeed = 200;
                    break;
                case -2:
                    maxClouds = 3;
                    cloudSeed = 200;
                    break;
                case -1:
                    maxClouds = 2;
                    cloudSeed = 200;
                    break;
                case 0:
                    maxClouds = 3;
                    cloudSeed = 200;
                    break;
                case 1:
                    maxClouds = 4;
                    cloudSeed = 200;
                    break;
                case 2:
                    maxClouds = 5;
                    cloudSeed = 80;
                    break;
                case 3:
                    maxClouds = 6;
                    cloudSeed = 40;
                    break;
                case 4:
                    maxClouds = 20;
                    cloudSeed = 40;
                    break;
                case 5:
                    maxClouds = 23;
                    cloudSeed = 25;
                    break;
                case 6:
                    maxClouds = 26;
                    cloudSeed = 20;
                    break;
                case 7:
                    maxClouds = 30;
                    cloudSeed = 20;
                    break;
                case 8:
                    maxClouds = 35;
                    cloudSeed = 10;
                    break;
                case 9:
                    maxClouds = 40;
                    cloudSeed = 10;
                    break;
            }

            // The index is score2 - score + 4, clamped to 0..6. Level scores give index 4
            // (CornflowerBlue), 3-0 gives 1 (DarkGray) and 0-2 gives 6 (LightBlue).
            SkyColorSelection = skyColor[Math.Max(0, Math.Min(score2 - score + 4, 6))];
        }

        /// <summary>
        /// Below the cap, a cloud spawns when rand.Next(cloudSeed) returns 2, a 1 in cloudSeed
        /// chance, e.g. 1 in 200 per frame at level scores. A new cloud gets a speed of 1 to 3 and
        /// one of the five textures. Clouds drift left by their speed and are dropped once wholly
        /// past the left edge; lowering the cap removes none early.
        /// </summary>
        private void UpdateClouds()
        {
            if (Clouds.Count < maxClouds)
            {
                if (rand.Next(cloudSeed) == 2)
                {
                    Clouds.Add(new Cloud(RandomNumber.Next(1, 4), CloudTxt[RandomNumber2.Next(5)]));
                }
            }

            for (int i = 0; i < Clouds.Count; i++)
            {
                Clouds[i].Pos.X -= Clouds[i].speed;

                if (Clouds[i].Pos.X < -Clouds[i].texture.Width)
                {
                    Clouds.RemoveAt(i);
                }
            }
        }
        
        /// <summary>
        /// Tests only the side the ball is heading toward, with a zero horizontal speed counting as
        /// heading right. Once the ball's leading edge crosses the paddle's inner face, vertical
        /// overlap means a return with new speeds; otherwise the other player scores and the rally
        /// restarts.
        /// </summary>
        private void CheckCollisions()
        {

            if (ball.h_speed < 0)
            {
                // Heading left: the ball's left edge passes paddle 1's right face, found from the
                // texture width.
                if (ball.pos.X < paddle1.pos.X + t_paddle1.Width)
                {
                    // The overlap test counts touching at either end as a hit.
                    if (ball.pos.Y + t_ball.Height >= paddle1.pos.Y && ball.pos.Y <= paddle1.pos.Y + paddle1.Height)
                    {
                        Pong1.Play(0.8f, 0, 0);
                        UpdateBallSpeed();
                    }
                    else
                    {
                        UpdateScore(2);
                        ResetGame(false);
                    }
                }
                // Pending flips are checked on every frame, not only on hits. While the ball heads
                // left, player 1's vertical flip and player 2's horizontal flip apply, and each
                // flag is used once.
                if (switchVspeed1)
                {
                    ball.v_speed *= -1;
                    switchVspeed1 = false;
                }

                if(switchHspeed2)
                {
                    ball.h_speed *= -1;
                    switchHspeed2 = false;
                }
            }
            else
            {
                // Heading right: the ball's right edge against paddle 2's left face.
                if (ball.pos.X + t_ball.Width > paddle2.pos.X)
                {
                    if (ball.pos.Y + t_ball.Height >= paddle2.pos.Y && ball.pos.Y <= paddle2.pos.Y + paddle2.Height)
                    {
                        UpdateBallSpeed();
                        Pong2.Play(0.8f, 0, 0);
                    }
                    else
                    {
                        UpdateScore(1);
                        ResetGame(false);
                    }
                }
                // While the ball heads right, player 1's horizontal flip and player 2's vertical
                // flip apply.
                if (switchHspeed1)
                {
                    ball.h_speed *= -1;
                    switchHspeed1 = false;
                }
                if(switchVspeed2)
                {
                    ball.v_speed *= -1;
                    switchVspeed2 = false;
                }
            }
        }

        /// <summary>
        /// On a return, reverses both directions and picks new magnitudes from 3 to 8, since Next's
        /// upper bound is exclusive. For example, h_speed -5 and v_speed 4 become an h_speed in
        /// 3..8 and a v_speed in -8..-3. A vertical speed of 0 counts as non-negative and becomes
        /// upward.
        /// </summary>
        private void UpdateBallSpeed()
        {
            if (ball.h_speed < 0)
            {
                ball.h_speed = rand.Next(3, 9);
            }
            else ball.h_speed = rand.Next(-8, -2);
            if (ball.v_speed < 0) ball.v_speed = rand.Next(3, 9);
            else ball.v_speed = rand.Next(-8, -2);
        }

        /// <summary>
        /// On each frame, player 1 (and player 2 in a two-player match) has a 1 in (150 - 12 ×
        /// level) chance of an anger roll, e.g. 1 in 150 at level 0 and 1 in 54 at level 8. The
        /// effect is drawn from 0 to level + 1, so level 0 reaches only effects 0 and 1, while
        /// level 5 and above can reach all six. A 0, or anything from 7 up, only resets the paddle.
        /// </summary>
        private void DetermineAnger()
        {
            int evilStateCount = level + 2;
            if (rand.Next(150 - (level * 12)) == 2)
            {
                UpdateAnger(rand.Next(evilStateCount), 1);
            }

            if (numplayers == 2)
            {
                if (rand.Next(150 - (level * 12)) == 2)
                {
                    UpdateAnger(rand.Next(evilStateCount), 2);
                }
            }
        }

        /// <summary>
        /// Starts one anger effect for a player after resetPaddle has restored the base state. 1
        /// inverts the paddle's controls for 100 frames, 2 hides it for 180, 3 triples its speed
        /// with no timer, 4 and 6 queue a vertical or horizontal ball flip, and 5 slows it to 2 for
        /// 100 frames. An untimed effect lasts until the next roll, the next point, or a countdown
        /// left from an earlier effect.
        /// </summary>
        private void UpdateAnger(int evilState, int player)
        {
            resetPaddle(player);

            switch (evilState)
            {
                case 1:
                    if (player == 1)
                    {
                        paddle1.speed *= -1;
                        angerCount = 100;
                    }
                    else
                    {
                        paddle2.speed *= -1;
                        angerCount2 = 100;
                    }

                    break;
                case 2:
                    if (player == 1)
                    {
                        showPaddle1 = false;
                        angerCount = 180;
                    }
                    else
                    {
                        showPaddle2 = false;
                        angerCount2 = 180;
                    }
                    break;
                case 3:
                    if (player == 1)
                    {
                        paddle1.speed *= 3;
                    }
                    else
                    {
                        paddle2.speed *= 3;
                    }
                    break;
                case 4:
                    if (player == 1)
                    {
                        switchVspeed1 = true;
                    }
                    else
                    {
                        switchVspeed2 = true;
                    }
                    break;
                case 5:
                    if (player == 1)
                    {
                        paddle1.speed = 2;
                        angerCount = 100;
                    }
                    else
                    {
                        paddle2.speed = 2;
                        angerCount2 = 100;
                    }
                    break;
                case 6:
                    if (player == 1)
                    {
                        switchHspeed1 = true;
                    }
                    else
                    {
                        switchHspeed2 = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// Restores a player's base speed (5, or Paddle2Speed for the computer paddle) and makes
        /// the paddle visible. It clears all four pending ball flips whichever player is reset, so
        /// one player's new effect cancels the other's queued flip.
        /// </summary>
        private void resetPaddle(int player)
        {
            switchVspeed1 = false;
            switchHspeed1 = false;
            switchVspeed2 = false;
            switchHspeed2 = false;
            if (player == 1)
            {
                paddle1.speed = 5;
                showPaddle1 = true;
            }
            if (player == 2)
            {
                if (numplayers == 2)
                {
                    paddle2.speed = 5;
                }
                else
                {
                    paddle2.speed = Paddle2Speed;
                }
                showPaddle2 = true;
            }
        }

        /// <summary>
        /// Called at match start and after every point. It refreshes cloud and sky settings from
        /// the current score, builds new paddle and ball objects from fixed constructor arguments,
        /// restores paddle speeds, and clears anger effects through UpdateAnger(0, ...). Only
        /// totalReset also zeroes the scores, the level and the colour cycle.
        /// </summary>
        private void ResetGame(bool totalReset)
        {
            if (totalReset)
            {
                ResetColor();

                score = 0;
                score2 = 0;

                level = 1;
            }
            UpdateBackground();

            paddle1 = new Paddle(200, 200, t_paddle1.Height);
            paddle2 = new Paddle(1050, 200, t_paddle2.Height);
            paddle1.speed = 5;
            if (numplayers == 1)
            {
                paddle2.speed = Paddle2Speed;
            }
            else
            {
                paddle2.speed = 5;
            }
            UpdateAnger(0, 1);
            UpdateAnger(0, 2);

            ball = new Ball(600, 285);
        }

        /// <summary>
        /// Runs before ResetGame, so the UpdateBackground call here sees the gap from before the
        /// point; the call inside ResetGame then applies the new gap. A point for player 1 plays
        /// the hit sound; a point for player 2 plays it only in two-player games and the miss sound
        /// otherwise. Reaching exactly 10 sets Win or gameOver.
        /// </summary>
        private void UpdateScore(int player)
        {
            UpdateBackground();
            if (player == 1)
            {
                score++;
                HitFX.Play();
            }
            else
            {
                if (player == 2)
                {
                    if (numplayers == 2)
                    {
                        HitFX.Play();
                    }
                    else
                    {
                        MissFX.Play();
                    }
                    score2++;
                }
            }

            if (score == 10)
            {
                Win = true;
            }

            if (score2 == 10)
            {
                gameOver = true;
            }
        }

        /// <summary>
        /// Draws paddles and ball inside the batch DrawButtons has open; a hidden paddle is skipped
        /// only here. The ball is rotated about its centre by ball.Rotation.
        /// </summary>
        public void DrawGame()
        {
            if (evolved)
            {
                spriteBatch.Begin(SpriteSortMode.Texture, BlendState.Additive);
                spriteBatch.Draw(t_background, new Rectangle(0, 0, t_background.Width, t_background.Height), Color.White);
                spriteBatch.End();
            }

            if (showPaddle1)
            {
                spriteBatch.Draw(t_paddle1, new Rectangle(paddle1.pos.X, paddle1.pos.Y, t_paddle1.Width, t_paddle1.Height), Color.White);
            }

            if (showPaddle2)
            {
                spriteBatch.Draw(t_paddle2, new Rectangle(paddle2.pos.X, paddle2.pos.Y, t_paddle2.Width, t_paddle2.Height), Color.White);
            }

            spriteBatch.Draw(t_ball, new Rectangle(ball.pos.X, ball.pos.Y, t_ball.Width, t_ball.Height), null, Color.White, ball.Rotation, new Vector2(t_ball.Width/2,t_ball.Height/2), SpriteEffects.None, 0);
        }

        /// <summary>
        /// Renders the match scene in one batch, back to front: sky clear, moon, spinning sun,
        /// mountains, rocking head, clouds, then paddles and ball while Active, followed by
        /// overlays for the controls panel, score, result and pause. It also advances the sky and
        /// planet cycle once per call. Finding gameOver or Win clears Active, which is what halts
        /// the simulation at the end of a match.
        /// </summary>
        public void DrawButtons(bool drawCountDown, int score, GameTime gameTime)
        {
            spriteBatch.Begin();

            // UpdateColor rebuilds VariableColor after this clear, so the sky shown lags the cycle
            // by one frame.
            GraphicsDevice.Clear(VariableColor);

            spriteBatch.Draw(Moon, MoonPos, null, Color.White, 0, Vector2.Zero, 1.0f, SpriteEffects.None, 0.0f);
            spriteBatch.Draw(Sun, SunPos, null, Color.White, ball.Rotation, new Vector2(Sun.Width / 2, Sun.Height / 2), 1.0f, SpriteEffects.None, 0.0f);

            spriteBatch.Draw(MountainBackground, new Rectangle(0, 0, 1280, 800), Color.White);

            // The pivot is at the bottom centre, so the head rocks from its base.
            spriteBatch.Draw(LincolnHead, new Vector2(635, 420), null, Color.White, LincolnHeadRotation, new Vector2(LincolnHead.Width / 2, LincolnHead.Height), 1.0f, SpriteEffects.None, 0.0f);

            UpdateColor();

            foreach (Cloud C in Clouds)
            {
                spriteBatch.Draw(C.texture, C.Pos, Color.White);
            }
            

            if (Active)
            {
                DrawGame();
            }

            if (!InfoDone)
            {
                spriteBatch.Draw(ButtonInfo, new Vector2((640 - ButtonInfo.Width / 2), (400 - ButtonInfo.Height / 2)), Color.White);
            }

            // The score parameter hides the field; callers pass the field, so player 1's points
            // are shown.
            if (!drawCountDown)
            {
                float X = 555;
                float Y = 120;
                spriteBatch.DrawString(spriteFont, score.ToString(), new Vector2(X, Y), Color.Red, 0.0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(spriteFont, "-", new Vector2(X + 40f, Y), Color.Red, 0.0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f);
                spriteBatch.DrawString(spriteFont, score2.ToString(), new Vector2(X + 90, Y), Color.Red, 0.0f, Vector2.Zero, 1.5f, SpriteEffects.None, 0.0f);
            }
            
            

            if (gameOver)
            {
                Active = false;
                // Solo play shows the game-over image; a two-player game names player 2 as the
                // winner in text.
                if (numplayers == 1)
                {
                    Vector2 GameOverPos = new Vector2((640 - GameOverTexture.Width / 2), (400 - GameOverTexture.Height / 2));
                    spriteBatch.Draw(GameOverTexture, GameOverPos, Color.White);
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, "Player 2", new Vector2(100, 100), Color.Red, 0.0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(spriteFont, "Doesn't Suck", new Vector2(300, 300), Color.Red, 0.0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0.0f);
                }
                
            }

            if (Win)
            {
                Active = false;
                if (numplayers == 1)
                {
                    Vector2 WinPos = new Vector2((640 - WinTexture.Width / 2), (400 - WinTexture.Height / 2));
                    spriteBatch.Draw(WinTexture, WinPos, Color.White);
                }
                else
                {
                    spriteBatch.DrawString(spriteFont, "Player 1", new Vector2(100, 100), Color.Red, 0.0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0.0f);
                    spriteBatch.DrawString(spriteFont, "Doesn't Suck", new Vector2(300, 300), Color.Red, 0.0f, Vector2.Zero, 3.5f, SpriteEffects.None, 0.0f);
                }
            }

            if (Pause)
            {
                spriteBatch.Draw(PauseMenu, new Vector2((640 - PauseMenu.Width /2), (400 - PauseMenu.Height /2)), Color.White);
            }

            spriteBatch.End();
        }

        /// <summary>
        /// Edge test shared by all screens. A button counts only on the frame it goes from released
        /// to pressed, a trigger when it rises past 0.1, and a stick direction when the axis leaves
        /// exactly 0 in that direction. In two-player mode the second pad is tested as well, so
        /// either player can trigger it. Buttons not listed return false.
        /// </summary>
        public static bool CheckInput(Buttons Button)
        {
            switch (Button)
            {
                case Buttons.A:
                    if (Game1.currentState.Buttons.A == ButtonState.Pressed && Game1.lastState.Buttons.A == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Y:
                    if (Game1.currentState.Buttons.Y == ButtonState.Pressed && Game1.lastState.Buttons.Y == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.X:
                    if (Game1.currentState.Buttons.X == ButtonState.Pressed && Game1.lastState.Buttons.X == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.B:
                    if (Game1.currentState.Buttons.B == ButtonState.Pressed && Game1.lastState.Buttons.B == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Back:
                    if (Game1.currentState.Buttons.Back == ButtonState.Pressed && Game1.lastState.Buttons.Back == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.Start:
                    if (Game1.currentState.Buttons.Start == ButtonState.Pressed && Game1.lastState.Buttons.Start == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadDown:
                    if (Game1.currentState.DPad.Down == ButtonState.Pressed && Game1.lastState.DPad.Down == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadLeft:
                    if (Game1.currentState.DPad.Left == ButtonState.Pressed && Game1.lastState.DPad.Left == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadRight:
                    if (Game1.currentState.DPad.Right == ButtonState.Pressed && Game1.lastState.DPad.Right == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.DPadUp:
                    if (Game1.currentState.DPad.Up == ButtonState.Pressed && Game1.lastState.DPad.Up == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftShoulder:
                    if (Game1.currentState.Buttons.LeftShoulder == ButtonState.Pressed && Game1.lastState.Buttons.LeftShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftStick:
                    if (Game1.currentState.Buttons.LeftStick == ButtonState.Pressed && Game1.lastState.Buttons.LeftStick == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftTrigger:
                    if (Game1.currentState.Triggers.Left > 0.1f && Game1.lastState.Triggers.Left < 0.1f)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightTrigger:
                    if (Game1.currentState.Triggers.Right > 0.1f && Game1.lastState.Triggers.Right < 0.1f)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightShoulder:
                    if (Game1.currentState.Buttons.RightShoulder == ButtonState.Pressed && Game1.lastState.Buttons.RightShoulder == ButtonState.Released)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickDown:
                    if (Game1.currentState.ThumbSticks.Left.Y < 0 && Game1.lastState.ThumbSticks.Left.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickUp:
                    if (Game1.currentState.ThumbSticks.Left.Y > 0 && Game1.lastState.ThumbSticks.Left.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickLeft:
                    if (Game1.currentState.ThumbSticks.Left.X < 0 && Game1.lastState.ThumbSticks.Left.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.LeftThumbstickRight:
                    if (Game1.currentState.ThumbSticks.Left.X > 0 && Game1.lastState.ThumbSticks.Left.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickDown:
                    if (Game1.currentState.ThumbSticks.Right.Y < 0 && Game1.lastState.ThumbSticks.Right.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickUp:
                    if (Game1.currentState.ThumbSticks.Right.Y > 0 && Game1.lastState.ThumbSticks.Right.Y == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickLeft:
                    if (Game1.currentState.ThumbSticks.Right.X < 0 && Game1.lastState.ThumbSticks.Right.X == 0)
                    {
                        return true;
                    }
                    break;
                case Buttons.RightThumbstickRight:
                    if (Game1.currentState.ThumbSticks.Right.X > 0 && Game1.lastState.ThumbSticks.Right.X == 0)
                    {
                        return true;
                    }
                    break;
            }



            // Reached only when the first pad did not match.
            if (numplayers == 2)
            {
                switch (Button)
                {
                    case Buttons.A:
                        if (Game1.currentState2.Buttons.A == ButtonState.Pressed && Game1.lastState2.Buttons.A == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Y:
                        if (Game1.currentState2.Buttons.Y == ButtonState.Pressed && Game1.lastState2.Buttons.Y == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.X:
                        if (Game1.currentState2.Buttons.X == ButtonState.Pressed && Game1.lastState2.Buttons.X == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.B:
                        if (Game1.currentState2.Buttons.B == ButtonState.Pressed && Game1.lastState2.Buttons.B == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Back:
                        if (Game1.currentState2.Buttons.Back == ButtonState.Pressed && Game1.lastState2.Buttons.Back == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.Start:
                        if (Game1.currentState2.Buttons.Start == ButtonState.Pressed && Game1.lastState2.Buttons.Start == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadDown:
                        if (Game1.currentState2.DPad.Down == ButtonState.Pressed && Game1.lastState2.DPad.Down == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadLeft:
                        if (Game1.currentState2.DPad.Left == ButtonState.Pressed && Game1.lastState2.DPad.Left == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadRight:
                        if (Game1.currentState2.DPad.Right == ButtonState.Pressed && Game1.lastState2.DPad.Right == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.DPadUp:
                        if (Game1.currentState2.DPad.Up == ButtonState.Pressed && Game1.lastState2.DPad.Up == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftShoulder:
                        if (Game1.currentState2.Buttons.LeftShoulder == ButtonState.Pressed && Game1.lastState2.Buttons.LeftShoulder == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftStick:
                        if (Game1.currentState2.Buttons.LeftStick == ButtonState.Pressed && Game1.lastState2.Buttons.LeftStick == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftTrigger:
                        if (Game1.currentState2.Triggers.Left > 0.1f && Game1.lastState2.Triggers.Left < 0.1f)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightTrigger:
                        if (Game1.currentState2.Triggers.Right > 0.1f && Game1.lastState2.Triggers.Right < 0.1f)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightShoulder:
                        if (Game1.currentState2.Buttons.RightShoulder == ButtonState.Pressed && Game1.lastState2.Buttons.RightShoulder == ButtonState.Released)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickDown:
                        if (Game1.currentState2.ThumbSticks.Left.Y < 0 && Game1.lastState2.ThumbSticks.Left.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickUp:
                        if (Game1.currentState2.ThumbSticks.Left.Y > 0 && Game1.lastState2.ThumbSticks.Left.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickLeft:
                        if (Game1.currentState2.ThumbSticks.Left.X < 0 && Game1.lastState2.ThumbSticks.Left.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.LeftThumbstickRight:
                        if (Game1.currentState2.ThumbSticks.Left.X > 0 && Game1.lastState2.ThumbSticks.Left.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickDown:
                        if (Game1.currentState2.ThumbSticks.Right.Y < 0 && Game1.lastState2.ThumbSticks.Right.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickUp:
                        if (Game1.currentState2.ThumbSticks.Right.Y > 0 && Game1.lastState2.ThumbSticks.Right.Y == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickLeft:
                        if (Game1.currentState2.ThumbSticks.Right.X < 0 && Game1.lastState2.ThumbSticks.Right.X == 0)
                        {
                            return true;
                        }
                        break;
                    case Buttons.RightThumbstickRight:
                        if (Game1.currentState2.ThumbSticks.Right.X > 0 && Game1.lastState2.ThumbSticks.Right.X == 0)
                        {
                            return true;
                        }
                        break;
                }
            }

            return false;
        }

        /// <summary>
        /// Intro screen. After 101 frames of background it blinks Press Start and waits for Start
        /// on any of the four pads, or a held Enter, which claims pad One. The claimed pad becomes
        /// player 1 and the game moves to the menu with a transition. The frame that claims the
        /// player also draws the first transition frame and unloads IntroContent.
        /// </summary>
        public void UpdateIntro(GameTime gameTime)
        {
            spriteBatch.Begin(SpriteSortMode.Immediate, BlendState.NonPremultiplied);

            switch (IntroState)
            {
                case 0:
                    break;
                case 1:
                    spriteBatch.Draw(InfoBackground, new Vector2(0, 0), Color.White);
                    doneCount++;
                    if (doneCount > 100)
                    {
                        IntroState = 3;
                    }
                    break;
                case 2:
                    break;
                case 3:
                    spriteBatch.Draw(InfoBackground, Vector2.Zero, Color.White);
                    startShowingCount--;
                    if (startShowingCount < 0)
                    {
                        if (startShowing)
                        {
                            startShowing = false;
                        }
                        else
                        {
                            startShowing = true;
                        }
                        startShowingCount = startShowingCountValue;
                    }
                    if (startShowing)
                    {
                        Vector2 PSPos = new Vector2(730, 320);
                        spriteBatch.DrawString(spriteFont, "Press Start", PSPos, Color.Red);
                    }
                    if (!player1Found)
                    {
                        // Pads are checked in order, so the lowest index holding Start wins;
                        // setting i to 4 ends the loop.
                        for (int i = 0; i <= 3; i++)
                        {
                            if (GamePad.GetState((PlayerIndex)i).Buttons.Start == ButtonState.Pressed || Keyboard.GetState().IsKeyDown(Keys.Enter))
                            {
                                firstPlayerIndex = (PlayerIndex)i;
                                player1Found = true;
                                ActiveUpdate = 0;
                                ActivateTransition();
                                i = 4;
                            }
                        }
                    }
                    break;
            }

            spriteBatch.End();

            if(!TransitionDone)
            {
                DrawTransition(gameTime);
            }

            // After ActiveUpdate becomes 0, UpdateIntro is no longer called, so this unload runs
            // once; only the intro draws the background it frees.
            if (player1Found && ActiveUpdate == 0)
            {
                IntroContent.Unload();
                GC.Collect();
            }
        }

        /// <summary>
        /// Waits for Start on a pad other than player 1's, claims that pad as player 2 and moves to
        /// the level dial; keyboard input is not accepted here. It shares the blink counter with
        /// the intro prompt.
        /// </summary>
        public void FindPlayer2()
        {
            spriteBatch.Begin();

            if (!player2Found)
            {
                for (int i = 0; i <= 3; i++)
                {
                    if (GamePad.GetState((PlayerIndex)i).Buttons.Start == ButtonState.Pressed && i != (int)firstPlayerIndex)
                    {
                        secondPlayerIndex = (PlayerIndex)i;
                        player2Found = true;
                        ActiveUpdate = 2;
                        ActivateTransition();
                        
                        i = 4;
                    }
                }
            }

            startShowingCount--;
            if (startShowingCount < 0)
            {
                if (startShowing)
                {
                    startShowing = false;
                }
                else
                {
                    startShowing = true;
                }
                startShowingCount = startShowingCountValue;
            }
            if (startShowing)
            {
                Vector2 PSPos = new Vector2(502, 275);
                spriteBatch.Draw(PressStart2, PSPos, Color.White);
            }
            spriteBatch.End();
        }

        /// <summary>
        /// Cycles the sky colour 0.001 per frame: R, then G, then B up to 1, then down again in the
        /// same order. After the cycle it restarts from yellow. solarCount phases move
        /// the sun and moon across about 6000 frames.
        /// </summary>
        public void UpdateColor()
        {
            // Each channel takes about 1000 frames per sweep. From ResetColor's yellow (1, 1, 0)
            // only B rises, reaching white. Then R, G and B fall in turn through cyan and blue to
            // black, about 4000 frames in all before the snap back to yellow.
            if (colorUp)
            {
                if (R < 1)
                {
                    R += 0.001f;
                }
                else
                {
                    if (G < 1)
                    {
                        G += 0.001f;
                    }
                    else
                    {
                        if (B < 1)
                        {
                            B += 0.001f;
                        }
                        else
                        {
                            colorUp = false;
                        }
                    }
                }
            }
            else
            {
                if (R > 0)
                {
                    R -= 0.001f;
                }
                else
                {
                    if (G > 0)
                    {
                        G -= 0.001f;
                    }
                    else
                    {
                        if (B > 0)
                        {
                            B -= 0.001f;
                        }
                        else
                        {
                            colorUp = true;
                            R = 1;
                            G = 1;
                            B = 0;
                        }
                    }
                }
            }

            // UpdatePlanets runs before the phase is chosen, so each frame moves the planets by
            // the previous frame's phase.
            solarCount++;
            VariableColor = new Color(R, G, B);

            UpdatePlanets();

            // The sun rises until 1500, sets from 3000 while the moon rises, and the moon sinks
            // from 5000. The exact counts 1500, 3000, 4500 and 5000 match no branch and keep the
            // previous phase, as does every count from 6000, so the moon keeps sinking until
            // ResetColor. In 1500 rising frames the sun goes from (400, 800) to about (700, 200).
            if (solarCount < 1500)
            {
                sunState = 1;
                moonState = 0;
            }
            else
            {
                if(solarCount > 1500 && solarCount < 3000)
                {
                    sunState = 0;
                    moonState = 0;
                }
                else
                {
                    if(solarCount > 3000 && solarCount < 4500)
                    {
                        sunState = 2;
                        moonState = 1;
                    }
                    else
                    {
                        if(solarCount > 4500 && solarCount < 5000)
                        {
                            sunState = 0;
                            moonState = 0;
                        }
                        else
                        {
                            if(solarCount > 5000 && solarCount < 6000)
                            {
                                sunState = 0;
                                moonState = 2;
                            }
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Restarts the cycle at yellow with the sun and moon both placed at (400, 800), the bottom
        /// edge of the 800-pixel buffer.
        /// </summary>
        public void ResetColor()
        {
            solarCount = 0;
            MoonPos = new Vector2(400, 800);
            SunPos = new Vector2(400, 800);

            R = 1;
            G = 1;
            B = 0;

            colorUp = true;
        }

        /// <summary>
        /// Moves each body 0.4 pixels vertically and 0.2 pixels right per frame in its phase; phase
        /// 0 leaves it still.
        /// </summary>
        public void UpdatePlanets()
        {
            if (sunState == 1)
            {
                SunPos.Y -= 0.4f;
                SunPos.X += 0.2f;
            }
            else
            {
                if (sunState == 2)
                {
                    SunPos.Y += 0.4f;
                    SunPos.X += 0.2f;
                }
            }

            if (moonState == 1)
            {
                MoonPos.Y -= 0.4f;
                MoonPos.X += 0.2f;
            }
            else
            {
                if (moonState == 2)
                {
                    MoonPos.Y += 0.4f;
                    MoonPos.X += 0.2f;
                }
            }


        }

        /// <summary>
        /// Starts the screen-change effect. Each caller sets ActiveUpdate just before, and the new
        /// screen's branch then drives DrawTransition. The sheet runs at 1000/96, about 10.4 ms per
        /// frame, over the whole 1280x800 screen, with one of the two explosion sounds chosen at
        /// random.
        /// </summary>
        public void ActivateTransition()
        {
            TransitionDone = false;
            CloseTransition = false;
            if (rand.Next(2) == 1)
            {
                ExplosionSound.Play(0.8f, 0.0f, 0.0f);
            }
            else
            {
                ExplosionSound2.Play(0.8f, 0.0f, 0.0f);
            }

            TransitionFirstRun = true;

            TransitionMovie.interval = 1000f / 96;

            TransitionMovie.Activate(new Rectangle(0, 0, 1280, 800));
        }


        /// <summary>
        /// Advances and draws the sheet in its own batch, on top of whatever this frame has already
        /// drawn. HalfWay raises CloseTransition, so the caller starts drawing the new screen
        /// beneath it. Once the sheet is done, TransitionDone is set and nothing of it is drawn.
        /// </summary>
        public void DrawTransition(GameTime gameTime)
        {
            
            spriteBatch.Begin();
            if (!TransitionMovie.done)
            {
                TransitionMovie.Update(gameTime);

                if (TransitionMovie.HalfWay)
                {
                    CloseTransition = true;                  
                }
                spriteBatch.Draw(TransitionMovie.Sprite, TransitionMovie.destinationRect, TransitionMovie.sourceRect, Color.White);
            }
            else
            {
                TransitionDone = true;
            }
            
            spriteBatch.End();
        }

        /// <summary>
        /// Opens the marketplace for the given pad only when a gamer signed in to Live is on that
        /// pad and the guide is closed. With no such gamer it raises DisplaySignInNotification,
        /// which the level dial shows for 120 frames.
        /// </summary>
        public void BuyScreen(PlayerIndex player)
        {
            bool loggedIn = false;

            for (int i = 0; i < Gamer.SignedInGamers.Count; i++)
            {
                if (Gamer.SignedInGamers[i].PlayerIndex == player)
                {
                    if (Gamer.SignedInGamers[i].IsSignedInToLive)
                    {
                        loggedIn = true;
                    }
                }
            }

            if (loggedIn)
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowMarketplace(player);
                }
            }
            else
            {
                DisplaySignInNotification = true;
            }
        }
    }

}
