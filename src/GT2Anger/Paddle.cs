/*
 * Holds a paddle's top-left position, per-frame move speed and collision height.
 */
namespace GT2Anger
{
    partial class Paddle
    {
        public Microsoft.Xna.Framework.Point pos;
        public int speed;
        public float Height;
    }
}
