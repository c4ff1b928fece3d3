// Stand-in for Microsoft.Xna.Framework.GamerServices (Xbox LIVE sign-in and marketplace),
// which MonoGame does not serve. It holds only what the game calls: nobody is signed in, the
// game stays in trial mode (unpaid), no guide is shown and the marketplace opens nothing.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game)
            : base(game)
        {
        }
    }

    public static class Guide
    {
        /// <summary>
        /// True (unpaid) unless a test sets it.
        /// </summary>
        public static bool IsTrialMode { get; set; } = true;

        public static bool IsVisible
        {
            get { return false; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
        }
    }

    public class Gamer
    {
        /// <summary>
        /// Empty unless a test adds a gamer.
        /// </summary>
        public static readonly List<SignedInGamer> SignedInGamers = new List<SignedInGamer>();
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex;
        public bool IsSignedInToLive;
    }
}
