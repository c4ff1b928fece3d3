namespace GT2Anger
{
    /// <summary>
    /// Top-left position and per-frame speed in pixels.
    /// </summary>
    partial class Ball
    {
        public Microsoft.Xna.Framework.Point pos;
        public int h_speed, v_speed;

        public float Rotation;
    }
}
