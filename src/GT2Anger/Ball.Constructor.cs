/*
 * Places a ball at the given point with a random horizontal speed of 3 to 6 and a vertical speed
 * of 2, each given a random sign.
 */
using System;
using Microsoft.Xna.Framework;

namespace GT2Anger
{
    partial class Ball
    {
        public Ball(int x, int y)
        {
			Rotation = 1;
            pos = new Point(x, y);
            Random gen = new Random();
            h_speed = gen.Next(3, 7);
            if (gen.Next(0, 2) == 0)
                h_speed *= -1;

            gen = new Random();
            // The upper bound of Next is exclusive, so the vertical magnitude is always 2.
            v_speed = gen.Next(2, 3);
            if (gen.Next(0, 2) == 0)
                v_speed *= -1;
        }
    }
}
