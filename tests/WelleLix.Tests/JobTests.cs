/*
 * Drives the running game through gamepad and keyboard input and checks how the start screen, main
 * menu, vibration dial, solo and two-pad matches, pause, credits carousel, quit screen and sign-in
 * notice respond. Checks read the game's private fields by name through Get, and Put writes them.
 * ActiveUpdate 0 is the menu the game returns to. Tap, TapKey and Hold give input, Frames, Reached
 * and Until advance updates, and Do runs code against the ball and paddles. All tests use one
 * shared game instance.
 */
using System.Collections.Generic;
using Avatar_Jetpack.GameScreens.MenuScreens;
using Microsoft.Xna.Framework;
using Xunit;
using static WelleLix.Tests.GameFixture;

namespace WelleLix.Tests
{
    /// <summary>
    /// The "Game" xUnit collection makes these tests share one fixture and never run in parallel
    /// with RulesTests, which joins the same collection.
    /// </summary>
    [Collection("Game")]
    public class JobTests : GameTest
    {
        public JobTests(GameFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void StartTakesThePadThatPressedItAsPlayerOneAndOpensTheMenu()
        {
            // FirstPlayer records the pad that pressed Start, here PlayerIndex.Two, not
            // PlayerIndex.One.
            Assert.True(game.StartIgnoredBeforeIntroEnds);
            Assert.Equal(PlayerIndex.Two, game.FirstPlayer);
            Assert.True(game.IntroUnloaded);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
        }

        [Fact]
        public void MenuStepsAndWrapsWithThePadAndTheKeyboard()
        {
            // The menu has four entries that wrap both ways: from 0, Down gives 1, two Ups give 0
            // and then wrap to 3, and Down from 3 wraps to 0.
            game.Tap(PlayerOnePad, Down);
            Assert.Equal(1, game.Get<int>("menuSelection"));
            game.Tap(PlayerOnePad, Up);
            game.Tap(PlayerOnePad, Up);
            Assert.Equal(3, game.Get<int>("menuSelection"));
            game.Tap(PlayerOnePad, Down);
            Assert.Equal(0, game.Get<int>("menuSelection"));
            // The keyboard arrows follow the same wrap from 0.
            game.TapKey(KeyDown);
            Assert.Equal(1, game.Get<int>("menuSelection"));
            game.TapKey(KeyUp);
            game.TapKey(KeyUp);
            Assert.Equal(3, game.Get<int>("menuSelection"));
        }

        [Fact]
        public void DialMovesWhileHeldSetsTheLevelAndStopsPastThreeQuartersInTrial()
        {
            // Holding A on the dial does not move it, so currentVib stays 0.
            game.Menu(0, 2);
            game.Hold(PlayerOnePad, A, 200);
            Assert.Equal(0f, game.Get<float>("currentVib"));

            // Each update that Y is held adds 0.005 to currentVib, and Hold returns the number of
            // held updates. So 103 held updates give about 0.515, and level reads 4 at that point.
            int held = game.Hold(PlayerOnePad, Y, 103);
            game.Frames(1);
            Assert.Equal(0.005f * held, game.Get<float>("currentVib"), 0.0005f);
            Assert.Equal(4, game.Get<int>("level"));

            // In trial the dial stops just past 0.75. The upper bound of 0.7551 leaves room for
            // one 0.005 step beyond it.
            game.Hold(PlayerOnePad, Y, 200);
            Assert.InRange(game.Get<float>("currentVib"), 0.75f, 0.7551f);

            // Escape returns to the menu, while Start on the dial moves to ActiveUpdate 7.
            game.TapKey(KeyEscape);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
            game.Reached(0);
            game.Menu(0, 2);
            game.Tap(PlayerOnePad, Start);
            Assert.Equal(7, game.Get<int>("ActiveUpdate"));
        }

        [Fact]
        public void SoloMatchFollowsTheBallScoresAndEndsAtTenPointsOrOnTimeWithTheLeaderWinning()
        {
            // State 7 sits inactive until Enter starts play.
            game.Menu(0, 2);
            game.Tap(PlayerOnePad, Start);
            game.Reached(7);
            Assert.False(game.Get<bool>("Active"));
            game.TapKey(KeyEnter);
            Assert.True(game.Get<bool>("Active"));

            // The right paddle tracks the ball: with the ball at x 600 moving right and the paddle
            // at y 200, it moves 4 pixels per update. The count starts from the Updates value
            // captured here.
            int from = game.Do(() =>
            {
                Ball.pos = new Point(600, 500);
                Ball.h_speed = 3;
                Ball.v_speed = 0;
                Paddle2.pos.Y = 200;
                return game.Updates;
            });
            game.Frames(10);
            Assert.Equal(0, game.Do(() => Paddle2.pos.Y - 200 - 4 * (game.Updates - from)));

            // With score2 at 9, the ball is sent left past Paddle1 at y 120. The right side scores
            // its tenth point and the ball is then found back at (600, 285).
            game.Do(() =>
            {
                game.Put("score2", 9);
                Paddle1.pos.Y = 120;
                Ball.pos = new Point(205, 500);
                Ball.h_speed = -5;
                Ball.v_speed = 0;
            });
            Assert.Equal(new Point(600, 285), game.Do(() => Ball.pos));
            Assert.Equal(10, game.Get<int>("score2"));
            // Ten points for the right side ends the match on the next frame, with gameOver set
            // and play inactive.
            game.Frames(1);
            Assert.True(game.Get<bool>("gameOver"));
            Assert.False(game.Get<bool>("Active"));

            // A first A clears gameOver and resets score2 to 0, and a second A resumes play.
            game.Tap(PlayerOnePad, A);
            game.Frames(1);
            Assert.False(game.Get<bool>("gameOver"));
            Assert.Equal(0, game.Get<int>("score2"));
            game.Tap(PlayerOnePad, A);
            Assert.True(game.Get<bool>("Active"));

            // In the mirror case the ball passes Paddle2 on the right with score at 9, so the left
            // side reaches 10 and Win is set.
            game.Do(() =>
            {
                Ball.pos = new Point(1030, 500);
                Ball.h_speed = 5;
                Ball.v_speed = 0;
                Paddle2.pos.Y = 120;
                game.Put("score", 9);
            });
            game.Frames(2);
            Assert.Equal(10, game.Get<int>("score"));
            Assert.True(game.Get<bool>("Win"));

            game.Tap(PlayerOnePad, A);
            game.Frames(1);
            Assert.False(game.Get<bool>("Win"));
            game.Tap(PlayerOnePad, A);
            // With levelTime at 0 the match ends on time. The leader, ahead 3 to 1, wins, so Win
            // is set and gameOver is not.
            game.Do(() =>
            {
                game.Put("score", 3);
                game.Put("score2", 1);
                game.Put("levelTime", 0);
            });
            game.Frames(2);
            Assert.True(game.Get<bool>("Win"));
            Assert.False(game.Get<bool>("gameOver"));
            // B from the win screen returns to the menu.
            game.Tap(PlayerOnePad, B);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
        }

        [Fact]
        public void PauseStopsPlayUntilBAndAOrEnterLeavesToTheMenu()
        {
            // While paused, five updates of holding Down move neither the ball nor Paddle1.
            game.StartMatch();
            game.Tap(PlayerOnePad, Back);
            Assert.True(game.Get<bool>("Pause"));
            Point ball = game.Do(() => Ball.pos);
            int paddle = game.Do(() => Paddle1.pos.Y);
            game.Hold(PlayerOnePad, Down, 5);
            Assert.Equal(ball, game.Do(() => Ball.pos));
            Assert.Equal(paddle, game.Do(() => Paddle1.pos.Y));

            // B resumes play, and the ball moves within one frame.
            game.Tap(PlayerOnePad, B);
            Assert.False(game.Get<bool>("Pause"));
            game.Frames(1);
            Assert.NotEqual(ball, game.Do(() => Ball.pos));

            // P also pauses the match, and A from the pause leaves to the menu.
            game.TapKey(KeyP);
            Assert.True(game.Get<bool>("Pause"));
            game.Tap(PlayerOnePad, A);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
        }

        [Fact]
        public void DualWaitsForStartOnAnotherPadWhichThenMovesTheRightPaddle()
        {
            // Down then A sets the static numplayers to 2. One more Down leaves menuSelection at
            // 1.
            game.Tap(PlayerOnePad, Down);
            game.Tap(PlayerOnePad, A);
            Assert.Equal(2, Game1.numplayers);
            game.Tap(PlayerOnePad, Down);
            Assert.Equal(1, game.Get<int>("menuSelection"));

            // Start from player one alone does not begin the match: after two frames player2Found
            // is false and the game stays on the menu.
            game.Tap(PlayerOnePad, Start);
            game.Frames(2);
            Assert.False(game.Get<bool>("player2Found"));
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));

            // Start from a second pad moves to state 2 and stores that pad, PlayerIndex.One, as
            // secondPlayerIndex.
            game.Tap(OtherPad, Start);
            Assert.Equal(2, game.Get<int>("ActiveUpdate"));
            Assert.Equal(PlayerIndex.One, game.Get<PlayerIndex>("secondPlayerIndex"));
            game.Reached(2);
            game.Tap(OtherPad, Start);
            game.Reached(7);
            game.Tap(OtherPad, A);
            Assert.True(game.Get<bool>("Active"));

            // Holding Down on the other pad for one update moves Paddle2 by exactly its speed,
            // from y 300 to 300 plus speed.
            int speed = game.Do(() =>
            {
                Paddle2.pos.Y = 300;
                game.Button(OtherPad, Down, true);
                return Paddle2.speed;
            });
            game.Pad(OtherPad, Down, false);
            Assert.Equal(300 + speed, game.Do(() => Paddle2.pos.Y));
        }

        [Fact]
        public void CreditsCarouselStepsStopsAtTheEndsAndGoesBackWithSpace()
        {
            // The carousel's selectedIndex and Boxes are private fields of the credits screen's
            // BoxManager, read through Field.
            game.Menu(2, 4);
            object manager = Field(game.Get<VelleVexScreen>("velleVexScreen"), "BoxManager");
            int Selected() => game.Do(() => (int)Field(manager, "selectedIndex"));
            List<BoxArtObject> Boxes() => (List<BoxArtObject>)Field(manager, "Boxes");
            BoxArtObject Box() => Boxes()[(int)Field(manager, "selectedIndex")];

            // Left raises the index and Right lowers it. Twelve Lefts stop at 10 with box 0 faded
            // to alpha 0, and twelve Rights stop at 0 with box 10 faded.
            int start = Selected();
            game.Tap(PlayerOnePad, Left);
            Assert.Equal(start + 1, Selected());
            game.Tap(PlayerOnePad, Right);
            Assert.Equal(start, Selected());
            for (int i = 0; i < 12; i++)
                game.Tap(PlayerOnePad, Left);
            Assert.Equal(10, Selected());
            Assert.Equal(0, game.Do(() => Boxes()[0].DesiredColor.A));
            for (int i = 0; i < 12; i++)
                game.Tap(PlayerOnePad, Right);
            Assert.Equal(0, Selected());
            Assert.Equal(0, game.Do(() => Boxes()[10].DesiredColor.A));

            // Up steps the selected box's screenshot index back from 0 and wraps to 3, and Down
            // steps it forward to 0. Left alone, it reaches 1 within 200 updates.
            Assert.Equal(0, game.Do(() => Box().screenShotIndex));
            game.Tap(PlayerOnePad, Up);
            Assert.Equal(3, game.Do(() => Box().screenShotIndex));
            game.Tap(PlayerOnePad, Down);
            Assert.Equal(0, game.Do(() => Box().screenShotIndex));
            game.Until(() => Box().screenShotIndex == 1, 200);

            // Space returns to the menu.
            game.TapKey(KeySpace);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
        }

        [Fact]
        public void QuitScreenClosesWithBAndYExitsTheGame()
        {
            // B closes the quit screen and A opens it again.
            game.Menu(3, 0);
            Assert.True(game.Get<bool>("QuitScreen"));
            game.Tap(PlayerOnePad, B);
            Assert.False(game.Get<bool>("QuitScreen"));
            game.Tap(PlayerOnePad, A);
            Assert.True(game.Get<bool>("QuitScreen"));

            // Y raises the game's exit count by one after a frame.
            int exits = game.Exits;
            game.Tap(PlayerOnePad, Y);
            game.Frames(1);
            Assert.Equal(exits + 1, game.Exits);
        }

        [Fact]
        public void BuyInTrialWithNobodySignedInShowsTheSignInNoticeOnTheDial()
        {
            // With nobody signed in, X on the menu shows the notice at once.
            game.Tap(PlayerOnePad, X);
            Assert.True(game.Get<bool>("DisplaySignInNotification"));
            game.Menu(0, 2);
            game.Until(() => !game.Now<bool>("DisplaySignInNotification"));

            // On the dial, pressing X shows the notice again. Counted from the update of the
            // press, it clears after exactly 121 updates.
            int from = game.Do(() =>
            {
                game.Button(PlayerOnePad, X, true);
                return game.Updates;
            });
            game.Pad(PlayerOnePad, X, false);
            Assert.True(game.Get<bool>("DisplaySignInNotification"));
            int cleared = 0;
            game.Until(() =>
            {
                cleared = game.Updates - from;
                return !game.Now<bool>("DisplaySignInNotification");
            });
            Assert.Equal(121, cleared);
        }

        [Fact]
        public void EscapeDuringPlayExitsTheGame()
        {
            // Escape during a match exits the game rather than returning to the menu as it does on
            // the dial.
            game.StartMatch();
            int exits = game.Exits;
            game.TapKey(KeyEscape);
            game.Frames(1);
            Assert.True(game.Exits > exits);
        }
    }
}
