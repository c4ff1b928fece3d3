/*
 * Holds a cloud sprite's texture, speed and position, placing each new cloud at a fixed x and a
 * random height.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WelleLix
{
    class Cloud
    {

        public Vector2 Pos;
        public float speed;
        public Texture2D texture;

        Random rand = new Random();
        public Cloud(float Speed, Texture2D Texture)
        {
            // Next excludes its upper bound, so the starting y ranges from -100 to 99.
            Pos = new Vector2(1300, rand.Next(-100, 100));
            speed = Speed;
            texture = Texture;
        }

    }
}
