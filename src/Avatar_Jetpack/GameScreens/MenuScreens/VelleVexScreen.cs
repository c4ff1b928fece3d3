/*
 * A marketing screen that draws a background with the box-art carousel on top. On each Update it
 * first refreshes the carousel through SetBoxes, then reads the stick and DPad through
 * Game1.CheckInput. Up and down step through the selected box's images, and left and right change
 * which box is selected. LoadContent has to run before Update or Draw, because it creates the
 * BoxArtManager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Avatar_Jetpack;
namespace Avatar_Jetpack.GameScreens.MenuScreens
{
    /// <summary>
    /// For Displaying Ads for the studio's other Games
    /// </summary>
    public class VelleVexScreen : GameScreen
    {
        BoxArtManager BoxManager;
        Texture2D Background;

        public override void LoadContent(ContentManager Content)
        {
            Background = Content.Load<Texture2D>("Marketing/Marketing Page Background");
            BoxManager = new BoxArtManager(Content);           
        }

        public override void Update(GameTime gameTime)
        {
            BoxManager.SetBoxes();

            // Up steps the box's screenshot backwards; down steps it forwards.
            if (WelleLix.Game1.CheckInput(Buttons.LeftThumbstickUp) || WelleLix.Game1.CheckInput(Buttons.RightThumbstickUp) || WelleLix.Game1.CheckInput(Buttons.DPadUp))
                BoxManager.PreviousScreenShot();

            // Down moves forward through the images, wrapping from the last one back to the first.
            if (WelleLix.Game1.CheckInput(Buttons.LeftThumbstickDown) || WelleLix.Game1.CheckInput(Buttons.RightThumbstickDown) || WelleLix.Game1.CheckInput(Buttons.DPadDown))
                BoxManager.NextScreenShot();

            // Left selects the next index. SetBoxes places higher indices to the left of center,
            // so the box on the left slides in.
            if (WelleLix.Game1.CheckInput(Buttons.LeftThumbstickLeft) || WelleLix.Game1.CheckInput(Buttons.RightThumbstickLeft) || WelleLix.Game1.CheckInput(Buttons.DPadLeft))
                BoxManager.NextBox();

            if (WelleLix.Game1.CheckInput(Buttons.LeftThumbstickRight) || WelleLix.Game1.CheckInput(Buttons.RightThumbstickRight) || WelleLix.Game1.CheckInput(Buttons.DPadRight))
                BoxManager.PreviousBox();
        }

        public override void Draw(GameTime gameTime, ref SpriteBatch Sprite)
        {
            // NonPremultiplied blending applies the byte alpha in the box colors and the image
            // fade as straight alpha.
            Sprite.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
            Sprite.Draw(Background, Vector2.Zero, Color.White);
            BoxManager.Draw(Sprite);
            Sprite.End();            
        }
    }
}
