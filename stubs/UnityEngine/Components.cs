// Unity engine stand-in: rendering, audio, particle and asset types (they hold their values; nothing is drawn or played).

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float fieldOfView = 60, nearClipPlane = 0.3f, orthographicSize = 5;
		public bool orthographic;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0);
		public static Camera main
		{
			get { foreach (Component c in Engine.Live(typeof(Camera), false)) if (((Camera)c).enabled && c.CompareTag("MainCamera")) return (Camera)c; return null; }
		}
		// Viewport point (0..1, 0..1, distance) to a ray from the camera.
		public Ray ViewportPointToRay(Vector3 v)
		{
			float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
			if (orthographic) return new Ray(transform.position + transform.rotation * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0), transform.forward);
			float t = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			// A perspective ray starts at the camera's position here and nearClipPlane is not
			// used, whereas Unity starts the ray on the near clip plane.
			return new Ray(transform.position, transform.rotation * new Vector3(nx * t * aspect, ny * t, 1));
		}
		public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z)); }
		float aspect { get { return (float)Screen.width / Screen.height; } }
	}
	public class Material : Object
	{
		public int renderQueue = 2000;
		internal Material Copy() { return (Material)Object.Instantiate(this); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		Material m_Material;
		public Material sharedMaterial;
		internal void Cloned() { if (m_Material != null) sharedMaterial = m_Material; m_Material = null; }
		public Material material { get { if (m_Material == null) m_Material = sharedMaterial != null ? sharedMaterial.Copy() : new Material(); return m_Material; } set { m_Material = value; } }
	}
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class AudioClip : Object
	{
		public float length;
	}
	public class AudioListener : Behaviour { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		bool m_Playing;
		int m_Frame;
		float m_Start;
		// A non-looping clip ends after its length (a blank clip on the next frame).
		public bool isPlaying { get { return m_Playing && clip != null && (loop || Time.frameCount <= m_Frame || Time.realtimeSinceStartup < m_Start + clip.length); } }
		public void Play() { m_Playing = clip != null; m_Frame = Time.frameCount; m_Start = Time.realtimeSinceStartup; }
		public void Stop() { m_Playing = false; }
	}

	public class TextAsset : Object
	{
		byte[] m_Bytes;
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
	}

	public class ParticleSystemRenderer : Renderer { }
	[RequireComponent(typeof(ParticleSystemRenderer))]
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float time;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// The children argument is ignored here, whereas Unity also plays the child particle
		/// systems when it is true.
		/// </summary>
		public void Play(bool children = true) { isPlaying = true; }
		public void Stop(bool children = true) { isPlaying = false; }
		public void Pause(bool children = true) { isPlaying = false; }
		public void Clear(bool children = true) { time = 0; }
		/// <summary>
		/// Nothing is emitted here, unlike Unity, which emits n particles at once.
		/// </summary>
		public void Emit(int n) { }
	}
}
