// A stand-in for the Unity engine (the host of the game), not Unity itself: what shows on a screen
// or plays on a speaker holds its state, readable back, and draws or plays nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public class RenderTexture : Texture { }

	public class Sprite : Object
	{
		/// <summary> Host side: a blank sprite of that name. </summary>
		public static Sprite Create(string name) => new Sprite { name = name };
	}

	public class TextAsset : Object
	{
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
	}

	public class Material : Object
	{
		private readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();
		private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
		private readonly HashSet<string> keywords = new HashSet<string>();
		private static readonly int ID_COLOR = Shader.PropertyToID("_Color");

		public Texture mainTexture;

		public Color color
		{
			get => GetColor(ID_COLOR);
			set => SetColor(ID_COLOR, value);
		}

		public void SetColor(int nameID, Color value) => colors[nameID] = value;
		public Color GetColor(int nameID) => colors.TryGetValue(nameID, out Color value) ? value : Color.white;
		public void SetFloat(int nameID, float value) => floats[nameID] = value;
		public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float value) ? value : 0f;
		public void EnableKeyword(string keyword) => keywords.Add(keyword);
		public void DisableKeyword(string keyword) => keywords.Remove(keyword);
		public bool IsKeywordEnabled(string keyword) => keywords.Contains(keyword);
	}

	public static class Shader
	{
		private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		private static readonly Dictionary<int, Vector4> globalVectors = new Dictionary<int, Vector4>();

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id))
				ids[name] = id = ids.Count + 1;
			return id;
		}

		public static void SetGlobalVector(int nameID, Vector4 value) => globalVectors[nameID] = value;
		public static Vector4 GetGlobalVector(int nameID) => globalVectors.TryGetValue(nameID, out Vector4 value) ? value : default;
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest, Material mat) { }
	}

	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
	}

	public class Camera : Behaviour
	{
		public float[] layerCullDistances = new float[32];
		public bool layerCullSpherical;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		/// <summary> Host side, readable back: how often it was played. </summary>
		public int playCount { get; private set; }

		public void Play()
		{
			isPlaying = true;
			playCount++;
		}

		public void Clear() { }
	}

	public class Animator : Behaviour
	{
		private static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();

		public float speed = 1f;
		/// <summary> Host side, readable back: the triggers set, in order. </summary>
		public readonly List<int> triggers = new List<int>();

		public static int StringToHash(string name)
		{
			if (!hashes.TryGetValue(name, out int hash))
				hashes[name] = hash = name.GetHashCode() & 0x7fffffff;
			return hash;
		}

		public void SetTrigger(int id) => triggers.Add(id);
	}

	public class AudioClip : Object
	{
		/// <summary> Host side: a silent clip of that name. </summary>
		public static AudioClip Create(string name) => new AudioClip { name = name };
	}

	/// <summary> Plays until stopped, as a looping source does. </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;

		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
	}
}

namespace UnityEngine.U2D
{
	public class SpriteAtlas : Object
	{
		private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		/// <summary> Host side: packs a sprite into the atlas. </summary>
		public void Add(Sprite sprite) => sprites[sprite.name] = sprite;

		/// <summary> Null for a name that is not packed, as in Unity. </summary>
		public Sprite GetSprite(string name) => sprites.TryGetValue(name, out Sprite sprite) ? sprite : null;
	}
}
