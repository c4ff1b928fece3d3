using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Avatar_Jetpack
{
    /// <summary>
    /// This class is the parent object for all game screens. The base methods do nothing, so a
    /// screen overrides only what it uses.
    /// </summary>
    public class GameScreen
    {
        public bool Quit = false;

        /// <summary>
        /// This builds all of the assets that are going to be used in this game screen.
        /// </summary>
        /// <param name="Content">Pass this from the current screen manager.</param>
        public virtual void LoadContent(ContentManager Content) { }
        /// <summary>
        /// This sets the variables 
        /// </summary>
        public virtual void Update(GameTime gameTime) { }
        /// <summary>
        /// The SpriteBatch comes by ref, so an override can swap the caller's batch.
        /// </summary>
        public virtual void Draw(GameTime gameTime, ref SpriteBatch Sprite) { }
    }
}
