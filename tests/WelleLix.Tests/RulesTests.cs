/*
 * Calls the game's private rule methods by name inside game.Do and checks their effect on paddles,
 * ball and fields. It covers anger effects and their timers, pending speed flips and paddle
 * bounces, and the score-driven background. MovieInstance and BoxArtObject are tested on their
 * own, through sprite-sheet stepping and the credits screenshot timer. These tests share the
 * "Game" collection and its single game instance with JobTests.
 */
using System;
using System.Collections.Generic;
using Avatar_Jetpack.GameScreens.MenuScreens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace WelleLix.Tests
{
    [Collection("Game")]
    public class RulesTests : GameTest
    {
        public RulesTests(GameFixture fixture)
            : base(fixture)
        {
        }

        [Fact]
        public void AngerClearsTheLastEffectThenChangesAPaddleOrQueuesAFlip()
        {
            // UpdateAnger takes an effect number and a player, and each new effect first undoes
            // the last. Effect 1 sets speed to -5 with a 100-update count. Effect 2 restores 5,
            // hides the paddle and sets the count to 180. Effect 3 shows the paddle with speed 15.
            // Effect 4 restores 5 and queues a vertical flip. Effect 5 drops that flip and sets
            // speed 2. Effect 6 queues a horizontal flip.
            game.Do(() =>
            {
                game.Invoke("ResetGame", false);
                game.Invoke("UpdateAnger", 1, 1);
                Assert.Equal(-5, Paddle1.speed);
                Assert.Equal(100, game.Now<int>("angerCount"));
                game.Invoke("UpdateAnger", 2, 1);
                Assert.Equal(5, Paddle1.speed);
                Assert.False(game.Now<bool>("showPaddle1"));
                Assert.Equal(180, game.Now<int>("angerCount"));
                game.Invoke("UpdateAnger", 3, 1);
                Assert.True(game.Now<bool>("showPaddle1"));
                Assert.Equal(15, Paddle1.speed);
                game.Invoke("UpdateAnger", 4, 1);
                Assert.Equal(5, Paddle1.speed);
                Assert.True(game.Now<bool>("switchVspeed1"));
                game.Invoke("UpdateAnger", 5, 1);
                Assert.False(game.Now<bool>("switchVspeed1"));
                Assert.Equal(2, Paddle1.speed);
                game.Invoke("UpdateAnger", 6, 1);
                Assert.True(game.Now<bool>("switchHspeed1"));
                // A player 2 effect still clears player one's pending horizontal flip, then gives
                // Paddle2 speed -4 and sets angerCount2 to 100.
                game.Invoke("UpdateAnger", 1, 2);
                Assert.False(game.Now<bool>("switchHspeed1"));
                Assert.Equal(-4, Paddle2.speed);
                Assert.Equal(100, game.Now<int>("angerCount2"));
            });
        }

        [Fact]
        public void TimedAngerWearsOffWhenItsCountReachesZero()
        {
            game.Do(() =>
            {
                // A seeded rand, level 1, zero scores and no clouds keep UpdateGame repeatable.
                game.Put("rand", new Random(7));
                game.Put("level", 1);
                game.Put("score", 0);
                game.Put("score2", 0);
                game.Now<List<Cloud>>("Clouds").Clear();
                game.Invoke("ResetGame", false);
                game.Invoke("UpdateAnger", 5, 1);
                // Effect 5 sets speed 2. With angerCount at 2, the speed still reads 2 after one
                // UpdateGame and is back to 5 after the second.
                game.Put("angerCount", 2);
                game.Invoke("UpdateGame");
                Assert.Equal(2, Paddle1.speed);
                game.Invoke("UpdateGame");
                Assert.Equal(5, Paddle1.speed);
            });
        }

        [Fact]
        public void PendingFlipsApplyOnTheirOwnLegAndAPaddleSendsTheBallBack()
        {
            game.Do(() =>
            {
                game.Invoke("ResetGame", false);
                Ball.pos = new Point(600, 300);
                Ball.h_speed = -4;
                Ball.v_speed = 3;
                // All four flips are pending. With the ball moving left, the call applies
                // switchVspeed1 and switchHspeed2, flipping the speeds from (-4, 3) to (4, -3).
                foreach (string flip in new[] { "switchVspeed1", "switchHspeed1", "switchVspeed2", "switchHspeed2" })
                    game.Put(flip, true);

                game.Invoke("CheckCollisions");
                Assert.Equal(4, Ball.h_speed);
                Assert.Equal(-3, Ball.v_speed);
                Assert.False(game.Now<bool>("switchVspeed1") || game.Now<bool>("switchHspeed2"));
                Assert.True(game.Now<bool>("switchHspeed1") && game.Now<bool>("switchVspeed2"));

                // Now moving right, the ball takes the other two flips back to (-4, 3), and every
                // applied flag is cleared.
                game.Invoke("CheckCollisions");
                Assert.Equal(-4, Ball.h_speed);
                Assert.Equal(3, Ball.v_speed);
                Assert.False(game.Now<bool>("switchHspeed1") || game.Now<bool>("switchVspeed2"));

                // The ball at (215, 320) meets Paddle1 at y 300. It goes back right at 3 to 8 and
                // up at 3 to 8, and score2 is unchanged.
                int score2 = game.Now<int>("score2");
                Paddle1.pos.Y = 300;
                Ball.pos = new Point(215, 320);
                game.Invoke("CheckCollisions");
                Assert.InRange(Ball.h_speed, 3, 8);
                Assert.InRange(Ball.v_speed, -8, -3);
                Assert.Equal(score2, game.Now<int>("score2"));
            });
        }

        [Fact]
        public void ScoreDifferenceSetsCloudsAndSkyAndKeepsThemPastNine()
        {
            game.Do(() =>
            {
                void Check(int score, int score2, int maxClouds, int cloudSeed, Color sky)
                {
                    game.Put("score", score);
                    game.Put("score2", score2);
                    game.Invoke("UpdateBackground");
                    Assert.Equal(maxClouds, game.Now<int>("maxClouds"));
                    Assert.Equal(cloudSeed, game.Now<int>("cloudSeed"));
                    Assert.Equal(sky, game.Now<Color>("SkyColorSelection"));
                }

                // For 0 to 0 the result is 3 clouds, seed 200 and CornflowerBlue. The left side 4
                // ahead gives 20 clouds, seed 40 and Black, and the right side 3 ahead gives 4
                // clouds and LightBlue. Differences of 9 or 10 give 0 clouds and seed 1 with the
                // leader's colour.
                Check(0, 0, 3, 200, Color.CornflowerBlue);
                Check(5, 1, 20, 40, Color.Black);
                Check(2, 5, 4, 200, Color.LightBlue);
                Check(1, 10, 0, 1, Color.LightBlue);
                Check(10, 0, 0, 1, Color.Black);
            });
        }

        [Fact]
        public void MovieStepsOneFrameAnUpdateRowByRowThenStopsOrLoops()
        {
            game.Do(() =>
            {
                // A 100 by 100 sheet split into 2 columns and 5 rows gives 50 by 20 frames.
                using (var sheet = new Texture2D(game.Game.GraphicsDevice, 100, 100))
                {
                    var movie = new MovieInstance(2, 5, sheet, false);
                    var frame = new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(500));
                    // A 10 ms update does not step. Each 500 ms update moves one frame, left to
                    // right then down a row, so three steps reach (50, 20).
                    movie.Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(10)));
                    Assert.Equal(new Rectangle(0, 0, 50, 20), movie.sourceRect);
                    movie.Update(frame);
                    Assert.Equal(new Rectangle(50, 0, 50, 20), movie.sourceRect);
                    movie.Update(frame);
                    movie.Update(frame);
                    Assert.Equal(new Rectangle(50, 20, 50, 20), movie.sourceRect);
                    // HalfWay turns true on the fourth 500 ms update. Nine updates are not done,
                    // the tenth sets done, and the next shows (0, 0).
                    Assert.False(movie.HalfWay);
                    movie.Update(frame);
                    Assert.True(movie.HalfWay);
                    for (int i = 0; i < 5; i++)
                        movie.Update(frame);
                    Assert.False(movie.done);
                    movie.Update(frame);
                    Assert.True(movie.done);
                    movie.Update(frame);
                    Assert.Equal(new Rectangle(0, 0, 50, 20), movie.sourceRect);

                    // With loop set, Activate resets HalfWay. Eleven steps wrap past the last
                    // frame to (50, 0) without setting done.
                    movie.loop = true;
                    movie.Activate();
                    Assert.False(movie.HalfWay);
                    for (int i = 0; i < 11; i++)
                        movie.Update(frame);
                    Assert.False(movie.done);
                    Assert.Equal(new Rectangle(50, 0, 50, 20), movie.sourceRect);
                }
            });
        }

        [Fact]
        public void ScreenshotAdvancesAfter141UpdatesAndTheFourthStays441()
        {
            // Null arguments suffice because only Update and the screenshot fields are used.
            var box = new BoxArtObject(null, null, null, null, null);
            // Each of the first three screenshots shows at alpha 255 for 140 updates. The 141st
            // update moves to the next index with alpha 0.
            for (int shot = 1; shot <= 3; shot++)
            {
                for (int i = 0; i < 140; i++)
                    box.Update();
                Assert.Equal(shot - 1, box.screenShotIndex);
                Assert.Equal(255, box.ScreenAlpha);
                box.Update();
                Assert.Equal(shot, box.screenShotIndex);
                Assert.Equal(0, box.ScreenAlpha);
            }
            // The fourth screenshot, index 3, stays 440 updates, and the 441st wraps to 0.
            for (int i = 0; i < 440; i++)
                box.Update();
            Assert.Equal(3, box.screenShotIndex);
            box.Update();
            Assert.Equal(0, box.screenShotIndex);
        }
    }
}
