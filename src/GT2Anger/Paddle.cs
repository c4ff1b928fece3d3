namespace GT2Anger
{
    /// <summary>
    /// Top-left position, speed per frame (negative means reversed controls) and height used for
    /// hit tests and clamping.
    /// </summary>
    class Paddle
    {
        public Microsoft.Xna.Framework.Point pos;
        public int speed;
        public float Height;

        public Paddle(int x, int y, float height)
        {
            pos.X = x;
            pos.Y = y;
            this.Height = height;
        }
    }
}
