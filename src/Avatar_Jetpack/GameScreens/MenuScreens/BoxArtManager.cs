/*
 * Shows a carousel of box-art panels. BoxArtManager loads one BoxArtObject per LoadBox call, which
 * is eleven here. Each frame, SetBoxes gives every box a target position, color and scale based on
 * its distance from selectedIndex, then calls Update on each box so it eases toward that target.
 * The selected box also cycles through its four images, fading each one in. Draw paints the outer
 * boxes first and the selected one last, so it sits on top. NextBox and PreviousBox keep
 * selectedIndex inside the list.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using WelleLix;

namespace Avatar_Jetpack.GameScreens.MenuScreens
{
    /// <summary>
    /// One panel holding a cover texture and four images kept in screenShots. Position, color and
    /// scale chase their Desired values, which the owner sets through SetDesired.
    /// </summary>
    public class BoxArtObject
    {
        public Rectangle DestRec;
        public Vector2 Position;
        public Color color;

        public float Scale;
        public float DesiredScale;

        public Texture2D texture;

        public Vector2 ScreenShotPos;
        public List<Texture2D> screenShots;

        public Vector2 DesiredPosition;
        public Color DesiredColor;

        public int screenShotIndex = 0;

        public int ChangeScreenCount = 0;
        public byte ScreenAlpha = 0;

        /// <summary>
        /// Each Update moves 10% of the remaining distance. For example, a Position going from 0
        /// toward 100 reads 10, then 19, then 27.1.
        /// </summary>
        float lerpSpeed = .1f;

        public BoxArtObject(Texture2D Texture, Texture2D Screen1, Texture2D Screen2, Texture2D Screen3, Texture2D Screen4)
        {
            ScreenShotPos = new Vector2(352, 185);
            texture = Texture;
            screenShots = new List<Texture2D>();
            screenShots.Add(Screen1);
            screenShots.Add(Screen2);
            screenShots.Add(Screen3);
            screenShots.Add(Screen4);

            screenShotIndex = 0;

            color = Color.White;
            DestRec = new Rectangle(0, 0, 0, 0);
        }

        public void SetDesired(Vector2 Pos, Color color, float Scale)
        {
            DesiredPosition = Pos;
            DesiredColor = color;
            DesiredScale = Scale;
        }

        public void Update()
        {
            Position = Vector2.Lerp(Position, DesiredPosition, lerpSpeed);
            color = Color.Lerp(color, DesiredColor, lerpSpeed);
            Scale = MathHelper.Lerp(Scale, DesiredScale, lerpSpeed);

            // The panel size is the 225x271 base times Scale. At the side scale of .66 that gives
            // 148x178 after truncation.
            DestRec = new Rectangle((int)Position.X, (int)Position.Y, (int)(225*Scale), (int)(271*Scale));
            // ScreenAlpha only ever holds multiples of 5, and 255 is one of them. So it climbs
            // from 0 to exactly 255 in 51 calls without wrapping the byte.
            if(ScreenAlpha < 255)
            { ScreenAlpha += 5; }

            // Starting from 0, the image changes on the 141st Update, once the counter passes 140.
            ChangeScreenCount++;
            if(ChangeScreenCount > 140)
            {
                ChangeScreenCount = 0;
                NextScreenShot();
            }
        }

        public void NextScreenShot()
        {
            // Stepping past the last image wraps back to index 0.
            if (screenShotIndex < screenShots.Count-1)
            { screenShotIndex++; }
            else
            {
                screenShotIndex = 0 ;
            }
            ScreenAlpha = 0;
            // Index 3 is the fourth image, loaded with the "D" suffix. Starting its counter at
            // -300 keeps it on screen for 441 Updates instead of 141.
            if (screenShotIndex == 3)
                ChangeScreenCount = -300;
            else
                ChangeScreenCount = 0;
        }

        public void PreviousScreenShot()
        {
            if (screenShotIndex > 0)
            { screenShotIndex--; }
            else
            {
                screenShotIndex = screenShots.Count-1;
            }
            ScreenAlpha = 0;
            if (screenShotIndex == 3)
                ChangeScreenCount = -300;
            else
                ChangeScreenCount = 0;
        }

        public void Draw(SpriteBatch sprite)
        {
            sprite.Draw(texture, DestRec, color);
        }

        public void DrawSelected(SpriteBatch sprite)
        {
            Draw(sprite);
            // The current image is drawn at the fixed ScreenShotPos over the cover, and its alpha
            // rises as Update runs.
            sprite.Draw(screenShots[screenShotIndex], ScreenShotPos, new Color(Color.White, ScreenAlpha));
        }
    }

    public class BoxArtManager
    {
        List<BoxArtObject> Boxes;
        ContentManager content;
        /// <summary>
        /// Starts on index 5, the middle of the eleven boxes loaded in the constructor.
        /// </summary>
        int selectedIndex = 5;
        Vector2 CenterPos = new Vector2(580, 500);
        string filePath = "Marketing/";
        /// <summary>
        /// The offsets are subtracted, so a negative BoxOffset puts each step away from the center
        /// 10 pixels lower. For example, distance 2 gives Y = 500 + 20.
        /// </summary>
        int BoxOffset = -10;
        int BoxXOffset = 100;
        byte CenterAlpha = 255;
        int AlphaOffset = 30;
        
        float SelectedScale = 1f;

        public BoxArtManager(ContentManager Content)      
        {
            content = Content;
            Boxes = new List<BoxArtObject>();
            
            LoadBox("GSABR");
            LoadBox("AHF");
            LoadBox("TAHR");
            LoadBox("CITG");
            LoadBox("HSZM");
            LoadBox("JPW");
            LoadBox("AB");
            LoadBox("SA");
            LoadBox("AM1");
            LoadBox("AM2");
            LoadBox("AM4");
        }

        public void LoadBox(string Path)
        {
            // Each name needs five content assets: the name itself, then the name with SS1, SS2,
            // SS3 and D. The D asset becomes screenshot index 3.
            Boxes.Add(new BoxArtObject(content.Load<Texture2D>(filePath+Path), 
                                       content.Load<Texture2D>(filePath + Path + "SS1"),
                                       content.Load<Texture2D>(filePath + Path + "SS2"),
                                       content.Load<Texture2D>(filePath + Path + "SS3"),
                                       content.Load<Texture2D>(filePath + Path + "D")));
        }

        public void SetBoxes()
        {
            Color c = Color.White;
            Vector2 pos = Vector2.Zero;
            // Boxes after the selected one step left by BoxXOffset per index. The next loop places
            // the earlier boxes to the right.
            for (int i = Boxes.Count - 1; i > selectedIndex; i--)
            {
                pos.Y = CenterPos.Y - ((i-selectedIndex) * BoxOffset);
                pos.X = CenterPos.X - ((i - selectedIndex) * BoxXOffset);
                // Alpha drops by 30 per step and is clamped at 0. Distance 1 gives 225, distance 5
                // gives 105, and distance 10 would give -45, which becomes 0.
                c.A = (byte)System.Math.Max(0, CenterAlpha - ((i - selectedIndex) * AlphaOffset));
                Boxes[i].SetDesired(pos, c,.66f);
            }

            for (int i = 0; i < selectedIndex; i++)
            {
                pos.Y = CenterPos.Y - ((selectedIndex - i) * BoxOffset);
                pos.X = CenterPos.X + ((selectedIndex - i) * BoxXOffset);
                c.A = (byte)System.Math.Max(0, CenterAlpha - ((selectedIndex - i) * AlphaOffset));
                Boxes[i].SetDesired(pos, c, .66f);
            }

            pos.Y = CenterPos.Y;
            // The selected box sits on the center row, 60 pixels left of CenterPos, at full scale
            // and opaque white.
            pos.X = CenterPos.X -60;
            Boxes[selectedIndex].SetDesired(pos, Color.White, SelectedScale);

            // Every box eases only here, so SetBoxes has to run each frame for any movement or
            // fading to happen.
            for (int i = 0; i < Boxes.Count; i++)
            {
                Boxes[i].Update();
            }
        }

        public void Draw(SpriteBatch sprite)
        {
            // Both loops draw from the farthest box inward, so nearer boxes overlap farther ones.
            for (int i = Boxes.Count - 1; i > selectedIndex; i--)
            {
                Boxes[i].Draw(sprite);
            }

            for (int i = 0; i < selectedIndex; i++)
            {
                Boxes[i].Draw(sprite);
            }

            Boxes[selectedIndex].DrawSelected(sprite);
        }

        public void PreviousScreenShot()
        {
            Boxes[selectedIndex].PreviousScreenShot();
        }

        public void NextScreenShot()
        {
            Boxes[selectedIndex].NextScreenShot();
        }

        public void NextBox()
        {
            if (selectedIndex < Boxes.Count - 1)
            {
                selectedIndex++;
                // Setting the index to 3 makes NextScreenShot wrap to 0. The newly selected box
                // then starts on its first image at zero alpha with a fresh counter.
                Boxes[selectedIndex].screenShotIndex = 3;
                Boxes[selectedIndex].NextScreenShot();
            }
        }

        public void PreviousBox()
        {
            if (selectedIndex > 0)
            {
                selectedIndex--;
                Boxes[selectedIndex].screenShotIndex = 3;
                Boxes[selectedIndex].NextScreenShot();
            }
        }
    }
}
