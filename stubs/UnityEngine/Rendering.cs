// Stand-in for the Unity engine's rendering parts: Camera, Renderer, Collider, GUITexture, Material, textures, ParticleSystem. Nothing is drawn.
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine {
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0 }

	public class Camera : Behaviour {
		public RenderTexture targetTexture;
		/// <summary>
		/// Always the screen height; Unity gives the camera viewport's height, which follows
		/// targetTexture.
		/// </summary>
		public float pixelHeight { get { return Screen.height; } }
		/// <summary>
		/// Draws nothing, where Unity renders the camera's view into its target texture or the
		/// screen.
		/// </summary>
		public void Render() { }

		public static Camera main {
			get {
				foreach (Camera c in Enabled()) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}
		public static Camera[] allCameras { get { return Enabled().ToArray(); } }

		static List<Camera> Enabled() {
			var list = new List<Camera>();
			foreach (GameObject g in Host.scene)
				if (g.activeInHierarchy)
					foreach (Component c in g.components) if (c is Camera cam && cam.enabled) list.Add(cam);
			return list;
		}
	}

	public class Renderer : Component {
		Material mat;
		public bool enabled { get; set; } = true;
		public Material material {
			get { if (ReferenceEquals(mat, null)) mat = new Material(); return mat; }
			set { mat = value; }
		}
		internal override void Cloned() { if (!ReferenceEquals(mat, null)) mat = (Material)mat.Clone(); }
	}

	public class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class GUITexture : Component {
		public Rect pixelInset;
		public Texture texture;
	}

	public class Material : Object {
		public Texture mainTexture;
	}

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }

		/// <summary>
		/// Copies nothing, where Unity reads the given rectangle of the active render target into
		/// the texture.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }

		// A valid PNG of the texture's size, every pixel blank (RGBA 0).
		public byte[] EncodeToPNG() {
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) {
				var row = new byte[width * 4 + 1];
				for (int y = 0; y < height; y++) zs.Write(row, 0, row.Length);
			}
			var header = new byte[13];
			BigEndian(header, 0, width);
			BigEndian(header, 4, height);
			header[8] = 8;
			header[9] = 6;
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream s, string type, byte[] data) {
			var b = new byte[data.Length + 12];
			BigEndian(b, 0, data.Length);
			Encoding.ASCII.GetBytes(type, 0, 4, b, 4);
			data.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for (int i = 4; i < data.Length + 8; i++) {
				crc ^= b[i];
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			BigEndian(b, data.Length + 8, (int)~crc);
			s.Write(b, 0, b.Length);
		}

		static void BigEndian(byte[] b, int at, int v) {
			b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
		}
	}

	public class RenderTexture : Texture {
		public static RenderTexture active;
		public int depth;
		public RenderTextureFormat format;
		public bool isPowerOfTwo;
		bool created;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) {
			this.width = width; this.height = height; this.depth = depth; this.format = format;
		}
		/// <summary>
		/// Only sets a flag; Unity allocates the texture on the GPU and returns whether that
		/// worked.
		/// </summary>
		public bool Create() { created = true; return created; }
		public void Release() { created = false; }
	}

	// Particles are emitted at emissionRate a second while the object is active and each lives 0.5 s.
	public class ParticleSystem : Component {
		const float lifetime = 0.5f;
		List<float> ages = new List<float>();
		float carry;

		public float emissionRate { get; set; } = 10f;
		public int particleCount { get { return ages.Count; } }
		public void Clear() { ages.Clear(); }

		internal void Simulate(float dt) {
			for (int i = ages.Count - 1; i >= 0; i--) if ((ages[i] += dt) >= lifetime) ages.RemoveAt(i);
			carry += emissionRate * dt;
			for (; carry >= 1f; carry -= 1f) ages.Add(0f);
		}
	}
}
