// Stand-in for the Unity engine: sound, animation, materials, meshes, lights, textures and particles as plain data that callers read back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		float _end;
		public bool isPlaying { get { return Time.time < _end; } }
		/// <summary>
		/// Sets clip, which Unity's PlayOneShot leaves unchanged, and ignores pitch, so the sound
		/// lasts clip.length seconds.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
			this.clip = clip;
			if (clip != null) _end = Math.Max(_end, Time.time + clip.length);
		}
		public void Stop() { _end = 0; }
	}

	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public class AnimationState
	{
		public AnimationClip clip;
		public float speed = 1, weight, time;
		public bool enabled;
		public WrapMode wrapMode;
		internal AnimationState Clone() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
		public AnimationState this[string name] { get { return _states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName) { _states[newName] = new AnimationState { clip = clip }; }
		public void Play(string animation) { CrossFade(animation); }
		/// <summary>
		/// Switches at once with no fade, and no clip time ever advances, where Unity fades and
		/// plays the clip.
		/// </summary>
		public void CrossFade(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			foreach (AnimationState o in _states.Values) o.enabled = false;
			s.enabled = true;
			s.weight = 1;
		}
		/// <summary>
		/// fadeLength is ignored and the weight is set at once; Unity reaches targetWeight over
		/// that time.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState s = this[animation];
			if (s == null) return;
			s.weight = targetWeight;
			s.enabled = targetWeight > 0;
		}
		public void Stop() { foreach (AnimationState s in _states.Values) { s.enabled = false; s.time = 0; } }
		public void Rewind(string animation) { AnimationState s = this[animation]; if (s != null) s.time = 0; }
	}

	public class Texture : Object { }
	public class Texture2D : Texture
	{
		public Texture2D(string name = null) { this.name = name; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader of that name; Unity returns null when no shader has it.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> _colors = new Dictionary<string, Color>();
		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source) { shader = source.shader; name = source.name + " (Instance)"; _colors = new Dictionary<string, Color>(source._colors); }
		public void SetColor(string propertyName, Color color) { _colors[propertyName] = color; }
		public Color GetColor(string propertyName) { return _colors.TryGetValue(propertyName, out Color c) ? c : Color.black; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material _material;
		[NonSerialized] bool _own;
		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get { if (!_own && _material != null) _material = new Material(_material); _own = true; return _material; }
			set { _material = value; _own = true; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class LightmapData
	{
		public Texture2D lightmapFar;
	}

	public static class LightmapSettings
	{
		public static LightmapData[] lightmaps = new LightmapData[0];
	}

	public class ParticleSystem : Component
	{
		public int particleCount;
		public void Emit(int count) { particleCount += count; }
	}
}
