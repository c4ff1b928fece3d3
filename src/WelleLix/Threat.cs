/*
 * Holds a threat's position, textures, mass and speed. Danger is set once in the constructor as
 * Mass times Speed, for example 2 times 3 gives 6, and later changes to either value do not update
 * it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace WelleLix {
	class Threat {
		public Vector2 Position;
		public Color color;
		public Texture2D Texture;
		public float Mass;
		public float Speed;
		public float Danger;
		public Texture2D ThreatImageSelected;
		public bool worst = false;

		public Threat(float mass, float speed, Vector2 position, Texture2D texture, Texture2D textureSelected) {
			ThreatImageSelected = textureSelected;
			Texture = texture;
			color = Color.White;
			worst = false;
			Position = position;
			Mass = mass;
			Speed = speed;
			Danger = Mass * Speed;
		}
	}
}
