/*
 * Places a paddle at the given point with speed 6 and the given height.
 */
using Microsoft.Xna.Framework;

namespace GT2Anger
{
    partial class Paddle
    {
        public Paddle(int x, int y, float height)
        {
            pos = new Point(x,y);
            speed = 6;
			Height = height;
        }
    }
}
