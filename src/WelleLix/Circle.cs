/*
 * Holds one circle's drawing data: its position, normal and selected textures, color, rotation and
 * scale. The constructor uses the given Random to choose a direction, a switch time and a small
 * nonzero speed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace WelleLix {
	class Circle {
		public Vector2 Pos;
		public Texture2D Image, SelectedImage;
		public bool PositiveDirection;
		public Color Color;

		public Vector2 Origin;
		public float Rotation, Scale;
		public int TimeToSwitch = 0, timeElapsed = 0;

		public float Speed = 0;
		public Circle(Vector2 pos, Texture2D image, Texture2D selectedImage, Color color, Random rand) {
			Color = color;
			Pos = pos;
			SelectedImage = selectedImage;
			Image = image;
			// Centers the origin, using integer division on the texture size.
			Origin = new Vector2(image.Width / 2, image.Height / 2);
			Rotation = 0;
			Scale = 1;
			if (rand.Next(2) == 0)
				PositiveDirection = true;
			else
				PositiveDirection = false;

			// Gives a switch time between 50 and 349.
			TimeToSwitch = 50 + rand.Next(300);

			// NextDouble is below 1, so Speed falls between .01 and just under .0267. Because of
			// the +.01 it is never 0, so the loop body runs once.
			while (Speed == 0)
				Speed = ((float)rand.NextDouble() / 60f) + .01f;
		}

	}
}
