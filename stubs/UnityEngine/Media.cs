// Stand-in for the game engine's animation, audio and rendering components (namespace UnityEngine): plain state
// holders. Animation clips and animator states advance with simulated time; a sound that starts prints one line;
// nothing is drawn or heard. AnimatorController is the host's small placeholder for an animator's state machine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Once = 1,
		Loop = 2
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public bool enabled;
		public float time;
		public float speed = 1f;
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Once;

		public float length { get { return clip.length; } }
	}

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		List<AnimationClip> m_Clips = new List<AnimationClip>();
		List<string> m_ClipNames = new List<string>();
		[NonSerialized] Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

		// The host adds the clips it gives a length; a state asked for by another name plays a clip of length 0.
		public void AddClip(AnimationClip clip, string newName)
		{
			m_Clips.Add(clip);
			m_ClipNames.Add(newName);
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_States.TryGetValue(name, out state))
				{
					state = new AnimationState();
					int i = m_ClipNames.IndexOf(name);
					if (i >= 0)
						state.clip = m_Clips[i];
					else if (clip != null && clip.name == name)
						state.clip = clip;
					else
					{
						state.clip = new AnimationClip();
						state.clip.name = name;
					}
					m_States[name] = state;
				}
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in m_States.Values)
					if (s.enabled && s.length > 0f)
						return true;
				return false;
			}
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		// Stops the other states and plays this one on from its time.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState s in m_States.Values)
				s.enabled = false;
			state.enabled = true;
			return true;
		}

		public void Rewind(string name)
		{
			this[name].time = 0f;
		}

		public void Sample()
		{
		}

		public void Stop()
		{
			foreach (AnimationState s in m_States.Values)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public void Stop(string name)
		{
			this[name].enabled = false;
			this[name].time = 0f;
		}

		void Update()
		{
			foreach (AnimationState s in m_States.Values)
			{
				if (!s.enabled)
					continue;
				s.time += Time.deltaTime * s.speed;
				bool ended = s.speed >= 0f ? s.time >= s.length : s.time <= 0f;
				if (!ended)
					continue;
				if (s.wrapMode == WrapMode.Loop && s.length > 0f)
					s.time = ((s.time % s.length) + s.length) % s.length;
				else
				{
					s.enabled = false;
					s.time = 0f;
				}
			}
		}
	}

	// The host's placeholder for an animator's state machine: a start state and transitions, checked in order.
	// A transition leaves `from` (or any other state when from is "any") for `to` once `parameter` (none when
	// null) equals `value` (a bool is 1 or 0) and the state has played `after` seconds. State names are full
	// names, such as "Base Layer.run".
	public class AnimatorController
	{
		public string startState;
		public List<Transition> transitions = new List<Transition>();

		public class Transition
		{
			public string from, parameter, to;
			public float value, after;
		}

		public AnimatorController(string startState)
		{
			this.startState = startState;
		}

		public void Add(string from, string parameter, float value, float after, string to)
		{
			Transition t = new Transition();
			t.from = from;
			t.parameter = parameter;
			t.value = value;
			t.after = after;
			t.to = to;
			transitions.Add(t);
		}
	}

	public struct AnimatorStateInfo
	{
		public int nameHash;
	}

	public class Animator : Behaviour
	{
		public AnimatorController controller;
		public float speed = 1f;
		[NonSerialized] Dictionary<string, float> m_Parameters = new Dictionary<string, float>();
		[NonSerialized] string m_State;
		[NonSerialized] float m_StateTime;

		public void SetBool(string name, bool value) { m_Parameters[name] = value ? 1f : 0f; }
		public void SetFloat(string name, float value) { m_Parameters[name] = value; }
		public void SetInteger(string name, int value) { m_Parameters[name] = value; }

		// Only the base layer is evaluated.
		public void SetLayerWeight(int layerIndex, float weight) { }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorStateInfo info;
			info.nameHash = StringToHash(State());
			return info;
		}

		// FNV-1a over the characters: the same name gives the same number in every run.
		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name)
				h = (h ^ c) * 16777619;
			return (int)h;
		}

		string State()
		{
			if (m_State == null && controller != null)
				m_State = controller.startState;
			return m_State ?? "";
		}

		void Update()
		{
			if (controller == null)
				return;
			string state = State();
			m_StateTime += Time.deltaTime * speed;
			foreach (AnimatorController.Transition t in controller.transitions)
			{
				if (t.from == "any" ? t.to == state : t.from != state)
					continue;
				float value;
				m_Parameters.TryGetValue(t.parameter ?? "", out value);
				if ((t.parameter == null || value == t.value) && m_StateTime >= t.after)
				{
					m_State = t.to;
					m_StateTime = 0f;
					return;
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// Plays nothing: a sound that starts prints "[audio] <object> plays <clip>" unless the source is muted.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public int priority = 128;
		[NonSerialized] public bool isPlaying;
		[NonSerialized] float m_Delay;
		[NonSerialized] float m_Time;
		[NonSerialized] bool m_Paused;

		public void Play()
		{
			PlayDelayed(0f);
		}

		// A paused source goes on from where it stopped.
		public void PlayDelayed(float delay)
		{
			if (clip == null)
				return;
			if (!m_Paused)
				m_Time = 0f;
			m_Paused = false;
			m_Delay = delay;
			isPlaying = true;
			if (delay <= 0f)
				Print(clip);
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip != null)
				Print(clip);
		}

		public void Pause()
		{
			m_Paused = isPlaying;
			isPlaying = false;
		}

		public void Stop()
		{
			m_Paused = false;
			isPlaying = false;
		}

		void Print(AudioClip sound)
		{
			if (!mute)
				Console.WriteLine("[audio] " + name + " plays " + sound.name);
		}

		void Update()
		{
			if (!isPlaying)
				return;
			if (m_Delay > 0f)
			{
				m_Delay -= Time.deltaTime;
				if (m_Delay <= 0f)
					Print(clip);
				return;
			}
			m_Time += Time.deltaTime;
			if (!loop && (clip == null || m_Time >= clip.length))
				isPlaying = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Texture : Object
	{
	}

	public class Shader : Object
	{
		static Dictionary<string, object> s_Globals = new Dictionary<string, object>();

		public static void SetGlobalFloat(string propertyName, float value) { s_Globals[propertyName] = value; }
		public static void SetGlobalTexture(string propertyName, Texture tex) { s_Globals[propertyName] = tex; }
		public static void WarmupAllShaders() { }
	}

	public class Material : Object
	{
		public Shader shader;
		public Color color = Color.white;
		Dictionary<string, object> m_Values = new Dictionary<string, object>();

		Material() : this(new Shader()) { }

		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public void SetFloat(string propertyName, float value) { m_Values[propertyName] = value; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Values[propertyName] = offset; }
	}

	public class Renderer : Component
	{
		public Material[] materials = new Material[0];
	}

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public Color[] colors;
		public Color32[] colors32;
		public Vector2[] uv;
		public Bounds bounds;
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
	}

	public class Projector : Behaviour
	{
		public float farClipPlane = 100f;
	}

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class Camera : Behaviour
	{
		public float fov = 60f;

		// The first enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (Camera c in FindObjectsOfType(typeof(Camera)))
					if (c.enabled && c.tag == "MainCamera")
						return c;
				return null;
			}
		}
	}

	public static class RenderSettings
	{
		public static float fogEndDistance = 300f;
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startDelay;
		public Color startColor = Color.white;
		public bool enableEmission = true;

		public void Play() { }
		public void Stop() { }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public enum PrimitiveType
	{
		Cylinder
	}
}
