// Stand-in for UnityEngine (Unity engine): cameras with plain orthographic maths, renderers, particles, animator and audio that keep their state and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		static readonly List<Camera> cameras = new List<Camera>();
		public float orthographicSize = 5f;
		public static Camera main => cameras.Find(c => c.CompareTag("MainCamera")) ?? (cameras.Count > 0 ? cameras[0] : null);
		public float aspect => (float)Screen.width / Screen.height;
		void OnEnable() => cameras.Add(this);
		void OnDisable() => cameras.Remove(this);

		Vector3 Half => new Vector3(orthographicSize * aspect, orthographicSize, 1f);
		public Vector3 ViewportToWorldPoint(Vector3 p) =>
			transform.position + transform.rotation * new Vector3((p.x * 2 - 1) * Half.x, (p.y * 2 - 1) * Half.y, p.z);
		public Vector3 WorldToViewportPoint(Vector3 w)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (w - transform.position);
			return new Vector3((l.x / Half.x + 1) / 2, (l.y / Half.y + 1) / 2, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, p.z));
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 v = WorldToViewportPoint(w);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}
	}

	public class Renderer : Behaviour
	{
		static readonly List<string> layers = new List<string> { "Default" };
		[SerializeField] Material _shared;
		[System.NonSerialized] Material _instance;
		public int sortingOrder;
		public int sortingLayerID;
		public Material material { get => _instance ??= _shared != null ? new Material(_shared) : new Material { name = name }; set => _instance = _shared = value; }
		public string sortingLayerName
		{
			get => sortingLayerID >= 0 && sortingLayerID < layers.Count ? layers[sortingLayerID] : "Default";
			set { if (!layers.Contains(value)) layers.Add(value); sortingLayerID = layers.IndexOf(value); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
	}

	public class ParticleSystem : Behaviour
	{
		bool playing;
		public bool playOnAwake = true;
		public float emissionRate = 10f;
		public bool isPlaying => playing;
		void OnEnable() { if (playOnAwake) playing = true; }
		public void Play() => playing = true;
		public void Stop() => playing = false;
		public void Clear() { }
	}

	// Plays one clip: once enabled for clipLength seconds, the clip's end event calls clipEndEvent on the object's scripts.
	public class Animator : Behaviour
	{
		public float clipLength;
		public string clipEndEvent;
		float played;
		void Update()
		{
			if (string.IsNullOrEmpty(clipEndEvent) || played > clipLength) return;
			played += Time.deltaTime;
			if (played > clipLength) gameObject.SendMessage(clipEndEvent, SendMessageOptions.DontRequireReceiver);
		}
	}

	public class AudioSource : Behaviour
	{
		bool playing;
		public AudioClip clip;
		public bool loop, ignoreListenerVolume, playOnAwake = true;
		public float volume = 1f;
		public bool isPlaying => playing;
		void Awake() { if (playOnAwake && clip != null) playing = true; }
		public void Play() => playing = clip != null;
		public void Pause() => playing = false;
	}

	public static class AudioListener
	{
		public static float volume { get; set; } = 1f;
	}
}
