/*
 * Holds the data for one controller-button image: position, texture, type number, color and zoom.
 * SoundPlayed starts false.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WelleLix {
	class ControllerButtons {
		public Vector2 Pos;
		public Texture2D Image;
		public int Type;
		public Color Color;
		public bool SoundPlayed;
		public float zoom;

		public ControllerButtons(Vector2 pos, Texture2D image, int type, Color color, float Zoom) {
			Color = color;
			Pos = pos;
			Image = image;
			zoom = Zoom;
			Type = type;
			SoundPlayed = false;
			}
	}
}
