// Stand-in for the game engine's values and built-in components (UnityEngine): colours, vectors,
// maths, random numbers, and the components that hold what the screen would show. Nothing is
// drawn; the state is kept so the host can show it as text. Texture2D keeps real pixels and
// encodes real PNG bytes.
using System;
using System.Collections.Generic;
using BigGustave;

namespace UnityEngine {
	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a = 1f) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public override string ToString() {
			return string.Format("RGBA({0:0.000}, {1:0.000}, {2:0.000}, {3:0.000})", r, g, b, a);
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString() {
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Rect {
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) {
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf {
		public const float PI = (float)Math.PI;

		public static int FloorToInt(float f) => (int)Math.Floor(f);
		public static float Pow(float f, float p) => (float)Math.Pow(f, p);
		public static float Log(float f) => (float)Math.Log(f);
		public static float Sin(float f) => (float)Math.Sin(f);

		/// <summary>Eases from one value to the other as t goes from 0 to 1 (clamped).</summary>
		public static float SmoothStep(float from, float to, float t) {
			t = Math.Clamp(t, 0f, 1f);
			t = t * t * (3f - 2f * t);
			return from + (to - from) * t;
		}

		/// <summary>Moves toward target at the speed that would close the gap in smoothTime.</summary>
		public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) {
			currentVelocity = (target - current) / smoothTime;
			return current + currentVelocity * Math.Min(Time.deltaTime, smoothTime);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static void InitState(int seed) {
			random = new System.Random(seed);
		}

		/// <summary>The upper bound is excluded.</summary>
		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	/// <summary>Remembers the parameters and states it is given, so the host can show them.</summary>
	public class Animator : Behaviour {
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public readonly List<string> fired = new List<string>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public void SetTrigger(string name) {
			fired.Add(name);
		}

		public void Play(string stateName) {
			fired.Add(stateName);
		}
	}

	public class SpriteRenderer : Behaviour {
		public Color color = new Color(1f, 1f, 1f);
	}

	public class MeshRenderer : Behaviour {
	}

	public class BoxCollider2D : Behaviour {
	}

	public class TextMesh : Component {
		public string text = "";
		public Color color = new Color(1f, 1f, 1f);
	}

	public enum TextureFormat { ARGB32 }

	/// <summary>A pixel store; row 0 is the bottom row of the image.</summary>
	public class Texture2D : Object {
		Color[] pixels;

		public int width { get; }
		public int height { get; }

		public Texture2D(int width, int height, TextureFormat format, bool mipChain) {
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}

		public Color[] GetPixels() {
			return (Color[])pixels.Clone();
		}

		public void SetPixels(Color[] colors) {
			colors.CopyTo(pixels, 0);
		}

		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors) {
			for (int row = 0; row < blockHeight; row++) {
				Array.Copy(colors, row * blockWidth, pixels, (y + row) * width + x, blockWidth);
			}
		}

		/// <summary>Nothing is uploaded to a graphics card here, so the pixels are already current.</summary>
		public void Apply() {
		}

		public byte[] EncodeToPNG() {
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					Color c = pixels[y * width + x];
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, height - 1 - y);
				}
			}
			return png.Save();
		}

		static byte Byte(float channel) {
			return (byte)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, rect = rect };
		}
	}
}
