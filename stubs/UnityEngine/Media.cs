// Stand-in for Unity's audio, rendering, particles, animation, camera and textures: each keeps its
// state in Unity's own members, and a sound played is printed as one tagged line.
using System;
using System.Collections.Generic;
using System.IO;
using BigGustave;

namespace UnityEngine {
	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Plays no sound, unlike Unity: it only logs a line and sets isPlaying, which nothing here
		/// clears.
		/// </summary>
		public void Play() {
			isPlaying = true;
			Debug.Log("[Audio] " + name + " plays " + (clip != null ? clip.name : "nothing"));
		}
		public void PlayOneShot(AudioClip clip, float volumeScale) {
			Debug.Log("[Audio] " + name + " plays once " + clip.name + " at volume " + volumeScale);
		}
		/// <summary>
		/// Only logs; Unity plays the clip from a temporary object it creates at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Debug.Log("[Audio] plays " + clip.name + " at " + position);
		}
	}

	public class Renderer : Component {
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class Animator : Behaviour {
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public override string ToString() { return base.ToString() + " {" + string.Join(", ", bools) + "}"; }
	}

	// Orthographic, looking down +z with no rotation; the view's aspect is the screen's.
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		/// <summary>
		/// The first enabled camera on an active object; Unity's Camera.main returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Player.ActiveObjects()) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
		Vector3 Half { get { return new Vector3(orthographicSize * Screen.width / Screen.height, orthographicSize, 1); } }
		public Vector3 WorldToViewportPoint(Vector3 p) {
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (2 * Half.x) + 0.5f, (p.y - c.y) / (2 * Half.y) + 0.5f, p.z - c.z);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (v.x - 0.5f) * 2 * Half.x, c.y + (v.y - 0.5f) * 2 * Half.y, c.z + v.z);
		}
	}

	public class Texture : Object {
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	// Pixels are kept bottom row first, as Unity keeps them.
	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }

		public byte[] EncodeToPNG() {
			PngBuilder png = PngBuilder.Create(width, height, true);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Color c = pixels[(height - 1 - y) * width + x];
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, y);
				}
			MemoryStream stream = new MemoryStream();
			png.Save(stream);
			return stream.ToArray();
		}

		internal void LoadPNG(byte[] data) {
			Png png = Png.Open(data);
			Resize(png.Width, png.Height);
			for (int y = 0; y < height; y++)
				for (int x = 0; x < width; x++) {
					Pixel p = png.GetPixel(x, y);
					pixels[(height - 1 - y) * width + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp(f, 0, 1) * 255); }
	}
}
