/*
 * Plays a sprite-sheet animation laid out as a grid of frameW columns by frameH rows. The frame
 * size is the sheet size divided by those counts. Activate rewinds to the first frame and clears
 * done and HalfWay. Update then advances one frame, row by row, whenever the elapsed milliseconds
 * pass interval, and rebuilds sourceRect for drawing. After the last frame it returns to frame 0
 * and sets done unless loop is on. Passing Done as true to a constructor leaves the animation idle
 * until Activate is called.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WelleLix {
	class MovieInstance {

		private int currentFrameW = 0;
		private int currentFrameH = 0;
		private int frameCountH = 10;
		private int frameCountW = 6;
		public float interval = 41.6666666666667f; //1/24th of a second
		private float timer;
		public Rectangle sourceRect, destinationRect;
		public Texture2D Sprite;
		public int spriteHeight = 300;
		public int spriteWidth = 450;
		public bool HalfWay = false;
		public bool done = false;
		public bool loop = false;
		
		public MovieInstance(int frameW, int frameH, Rectangle Destination, Texture2D SpriteSheet, bool Done) {
			frameCountH = frameH;
			frameCountW = frameW;
			destinationRect = Destination;
			// Integer division: a 900x3000 sheet split 6 by 10 gives 150x300 frames.
			spriteHeight = SpriteSheet.Height / frameCountH;
			spriteWidth = SpriteSheet.Width / frameCountW;
			Sprite = SpriteSheet;
			done = Done;
		}
		public MovieInstance(int frameW, int frameH, Texture2D SpriteSheet, bool Done) {
			frameCountH = frameH;
			frameCountW = frameW;
			destinationRect = new Rectangle(0, 0, 100, 100);
			spriteHeight = SpriteSheet.Height / frameCountH;
			spriteWidth = SpriteSheet.Width / frameCountW;
			Sprite = SpriteSheet;
			done = Done;
		}

		public void Activate() {
			timer = 0;
			currentFrameH = 0;
			currentFrameW = 0;
			HalfWay = false;
			done = false;
		}

		public void Activate(Rectangle Destination) {
			timer = 0;
			currentFrameH = 0;
			currentFrameW = 0;
			HalfWay = false;
			done = false;
			destinationRect = Destination;
		}

		public void Activate(Vector2 Destination, float Zoom) {
			timer = 0;
			currentFrameH = 0;
			currentFrameW = 0;
			HalfWay = false;
			done = false;
			// The size comes from one frame times Zoom. A 450x300 frame at Zoom .5 becomes
			// 225x150.
			destinationRect = new Rectangle((int)Destination.X, (int)Destination.Y, (int)(spriteWidth * Zoom), (int)(spriteHeight * Zoom));
		}

		public void Update(GameTime gameTime) {
			if (!done) {
				timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;
				if (timer > interval) {
					currentFrameW++;
					if (currentFrameW > frameCountW - 1) {
						currentFrameW = 0;
						currentFrameH++;
						if (currentFrameH > frameCountH - 1) {
							currentFrameH = 0;
							if (!loop)
								done = true;
						}
					}
					// The timer is reset to 0 rather than reduced by interval. At 60 updates per
					// second (about 16.7 ms each) a frame therefore advances every third update,
					// or 50 ms.
					timer = 0;
					// With 10 rows, HalfWay turns true from row 7 onward. The wrap to row 0 does
					// not clear it; only Activate does.
					if (currentFrameH > frameCountH - 4)
						HalfWay = true;
				}
			}
			// This runs even when done, and a finished non-looping animation has rewound to frame
			// 0,0, so the first frame is what gets drawn.
			sourceRect = new Rectangle(currentFrameW * spriteWidth, currentFrameH * spriteHeight, spriteWidth, spriteHeight); //calculates the rect to draw for the sprite sheet
		}
	}
}
