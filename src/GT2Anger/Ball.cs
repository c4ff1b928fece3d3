namespace GT2Anger
{
    /// <summary>
    /// Top-left position and per-frame speed in pixels. It starts moving 4 right and 4 down.
    /// </summary>
    class Ball
    {
        public Microsoft.Xna.Framework.Point pos;
        public int h_speed, v_speed;

        public float Rotation;

        public Ball(int x, int y)
        {
            pos.X = x;
            pos.Y = y;
            h_speed = 4;
            v_speed = 4;
        }
    }
}
