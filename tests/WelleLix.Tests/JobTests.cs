using Microsoft.Xna.Framework;
using Xunit;
using static WelleLix.Tests.GameFixture;

namespace WelleLix.Tests
{
    [Collection("Game")]
    public class JobTests
    {
        readonly GameFixture game;

        public JobTests(GameFixture fixture)
        {
            game = fixture;
            game.Home();
        }

        [Fact]
        public void StartTakesThePadThatPressedItAsPlayerOneAndOpensTheMenu()
        {
            Assert.True(game.StartIgnoredBeforeIntroEnds);
            Assert.Equal(PlayerIndex.Two, game.FirstPlayer);
            Assert.True(game.IntroUnloaded);
            Assert.Equal(0, game.Get<int>("ActiveUpdate"));
        }
    }
}
