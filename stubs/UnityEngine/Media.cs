// Stand-in for the Unity engine's Animator, AudioSource, TextMesh and renderers (UnityEngine), written for this project.
using System.Collections.Generic;

namespace UnityEngine
{
	// Without clips, a played state ends at the next frame and the frame after the animator is back in its empty default state.
	public class Animator : MonoBehaviour
	{
		// Stands in for an animation event at the end of the clip that plays when the object is enabled.
		public string entryEndMessage;
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		readonly HashSet<string> triggers = new HashSet<string>();
		string state = "";
		int playFrame = -10;
		float startTime;

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			playFrame = Time.frameCount;
			startTime = normalizedTime;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int age = Time.frameCount - playFrame;
			return new AnimatorStateInfo(age < 2 ? state : "", age < 1 ? startTime : 1f);
		}
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
		public void SetTrigger(string name) { triggers.Add(name); }
		void OnEnable() { if (entryEndMessage != null) Play("Entry"); }
		void Update()
		{
			if (entryEndMessage != null && state == "Entry" && Time.frameCount > playFrame)
			{
				state = "";
				gameObject.SendMessage(entryEndMessage);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string stateName;
		public float normalizedTime { get; }
		public float length { get { return 0; } }
		internal AnimatorStateInfo(string stateName, float normalizedTime) { this.stateName = stateName; this.normalizedTime = normalizedTime; }
		public bool IsName(string name) { return stateName == name && name != ""; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color = Color.white;
	}
}
