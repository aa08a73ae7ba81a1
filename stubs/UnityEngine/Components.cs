// Stand-in for the Unity engine: the assets and built-in components that the scripts use. Nothing
// is drawn or heard; sounds and animations are recorded so that what played can be read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class TextAsset : Object
	{
		public byte[] bytes { get; set; } = new byte[0];
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public void SetColor(string propertyName, Color value)
		{
			colors[propertyName] = value;
		}

		public Color GetColor(string propertyName)
		{
			return colors.TryGetValue(propertyName, out Color c) ? c : Color.white;
		}
	}

	/// <summary>
	/// Records every clip it is asked to play, a null clip included.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public List<AudioClip> played = new List<AudioClip>();

		public void Play()
		{
			played.Add(clip);
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}

		internal override Component CopyEngineComponent()
		{
			var copy = (AudioSource)base.CopyEngineComponent();
			copy.played = new List<AudioClip>();
			return copy;
		}
	}

	/// <summary>
	/// Like Unity's, the first read of material gives this renderer a copy of its own.
	/// </summary>
	public class Renderer : Component
	{
		Material _material = new Material();
		bool _ownMaterial;

		public bool enabled = true;
		public string sortingLayerName = "Default";

		public Material material
		{
			get
			{
				if (!_ownMaterial)
				{
					_material = new Material(_material);
					_ownMaterial = true;
				}
				return _material;
			}
		}

		internal override Component CopyEngineComponent()
		{
			var copy = (Renderer)base.CopyEngineComponent();
			copy._ownMaterial = false;
			return copy;
		}
	}

	/// <summary>
	/// Moves its object by its velocity each frame, with gravity; there is no collision response.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
	}

	/// <summary>
	/// Records what it is asked to do, such as "Play Ship_Hit".
	/// </summary>
	public class Animation : Behaviour
	{
		public List<string> calls = new List<string>();

		public void Play(string animationName)
		{
			calls.Add("Play " + animationName);
		}

		public void Stop()
		{
			calls.Add("Stop");
		}

		public void PlayQueued(string animationName)
		{
			calls.Add("PlayQueued " + animationName);
		}

		internal override Component CopyEngineComponent()
		{
			var copy = (Animation)base.CopyEngineComponent();
			copy.calls = new List<string>();
			return copy;
		}
	}

	/// <summary>
	/// A box in its object's own frame (center and size); overlapping boxes raise OnTriggerEnter
	/// and then OnTriggerStay on the scripts of both objects.
	/// </summary>
	public class Collider : Component
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first active camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					if (go.tag == "MainCamera" && go.InScene && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c)
						return c;
				}
				return null;
			}
		}
	}

	/// <summary>
	/// Prefabs that the host registered under a path; a path with nothing registered gives a blank
	/// placeholder object of that name, as missing art would.
	/// </summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			if (!assets.TryGetValue(path, out Object asset))
			{
				asset = Engine.Asset(path.Substring(path.LastIndexOf('/') + 1));
				assets[path] = asset;
			}
			return asset;
		}
	}
}
