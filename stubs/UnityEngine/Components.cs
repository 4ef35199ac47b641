// Unity engine stand-in: rendering, audio, animation and asset types (they hold their values; nothing is drawn or played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5, depth, aspectOverride;
		public bool orthographic;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect { get { return aspectOverride > 0 ? aspectOverride : (float)Screen.width / Screen.height; } set { aspectOverride = value; } }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		public static Camera main
		{
			get { foreach (Component c in Engine.Live(typeof(Camera), false)) if (((Camera)c).enabled && c.CompareTag("MainCamera")) return (Camera)c; return null; }
		}
		public static Camera current { get { return main; } }
		public static Camera[] allCameras { get { return Array.ConvertAll(Object.FindObjectsOfType(typeof(Camera)), c => (Camera)c); } }
		// Viewport point (0..1, 0..1, distance) to a ray from the camera.
		public Ray ViewportPointToRay(Vector3 v)
		{
			float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
			if (orthographic) return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			return new Ray(transform.position, transform.rotation * new Vector3(nx * t * aspect, ny * t, 1));
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		public Vector3 ViewportToWorldPoint(Vector3 v) { return ViewportPointToRay(v).GetPoint(orthographic ? v.z : v.z / Vector3.Dot(ViewportPointToRay(v).direction, transform.forward)); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			if (orthographic) return new Vector3(l.x / (orthographicSize * aspect) * 0.5f + 0.5f, l.y / orthographicSize * 0.5f + 0.5f, l.z);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), z = l.z == 0 ? 1e-5f : l.z;
			return new Vector3(l.x / (z * t * aspect) * 0.5f + 0.5f, l.y / (z * t) * 0.5f + 0.5f, l.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 w) { return ViewportToScreenPoint(WorldToViewportPoint(w)); }
		public void Render() { }
	}
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Shader : Object
	{
		public static Shader Find(string n) { return new Shader { name = n }; }
	}
	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; color = m.color; mainTexture = m.mainTexture; renderQueue = m.renderQueue; name = m.name; }
		public Material() { }
		public void SetColor(string n, Color c) { if (n == "_Color") color = c; m_Props[n] = c; }
		public Color GetColor(string n) { object v; return n == "_Color" ? color : m_Props.TryGetValue(n, out v) ? (Color)v : Color.white; }
		public void SetFloat(string n, float f) { m_Props[n] = f; }
		public float GetFloat(string n) { object v; return m_Props.TryGetValue(n, out v) ? (float)v : 0; }
		public void SetTexture(string n, Texture t) { if (n == "_MainTex") mainTexture = t; m_Props[n] = t; }
		public bool HasProperty(string n) { return true; }
	}
	public class Texture : Object
	{
		public int width = 1, height = 1;
		public FilterMode filterMode;
		public TextureWrapMode wrapMode;
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp }
	public class Texture2D : Texture
	{
		public Texture2D(int w, int h) { width = w; height = h; }
		public void SetPixel(int x, int y, Color c) { }
		public Color GetPixel(int x, int y) { return Color.white; }
		public void Apply() { }
	}
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder, sortingLayerID;
		public string sortingLayerName = "Default";
		public bool castShadows, receiveShadows;
		Material m_Material;
		public Material sharedMaterial;
		public Material material { get { if (m_Material == null) m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return m_Material; } set { m_Material = value; } }
		public Material[] materials { get { return new Material[] { material }; } set { material = value.Length > 0 ? value[0] : null; } }
		public Material[] sharedMaterials { get { return new Material[] { sharedMaterial }; } set { sharedMaterial = value.Length > 0 ? value[0] : null; } }
		internal void Cloned() { if (m_Material != null) sharedMaterial = m_Material; m_Material = null; }
		public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}
	public class MeshRenderer : Renderer { }

	public class AudioClip : Object
	{
		public float length;
		public int samples, channels = 1, frequency = 44100;
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		public static bool pause;
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1, time, minDistance = 1, maxDistance = 500, panStereo, spatialBlend;
		public bool loop, mute, playOnAwake = true, ignoreListenerPause, ignoreListenerVolume;
		public int priority = 128;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; time = 0; }
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c, float v = 1) { }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v = 1) { }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
		public TextAsset() { m_Bytes = new byte[0]; }
		public TextAsset(byte[] b) { m_Bytes = b; }
		public byte[] bytes { get { return m_Bytes; } }
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return System.Text.Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public class ParticleSystemRenderer : Renderer { }
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float time, startDelay, startLifetime = 5, startSpeed = 5, startSize = 1, emissionRate = 10, playbackSpeed = 1, duration = 5, startRotation;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public bool isStopped { get { return !isPlaying && !isPaused; } }
		public int particleCount { get; private set; }
		public void Play(bool children = true) { isPlaying = true; isPaused = false; }
		public void Stop(bool children = true) { isPlaying = isPaused = false; }
		public void Pause(bool children = true) { isPlaying = false; isPaused = true; }
		public void Clear(bool children = true) { particleCount = 0; time = 0; }
		public void Emit(int n) { particleCount += n; }
		public void Simulate(float t, bool children = true, bool restart = true) { time = t; }
		public bool IsAlive(bool children = true) { return isPlaying || particleCount > 0; }
	}
}
