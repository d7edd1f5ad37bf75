// Stand-in for the Unity engine's Animator, AudioSource, TextMesh and renderers (UnityEngine), written for this project.

namespace UnityEngine
{
	// Without clips, a played state ends at the next frame and the frame after the animator is back in its empty default state.
	public class Animator : MonoBehaviour
	{
		// Stands in for an animation event at the end of the clip that plays when the object is enabled.
		public string entryEndMessage;
		string state = "";
		int playFrame = -10;

		public void Play(string stateName) { Play(stateName, 0, 0); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			playFrame = Time.frameCount;
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return new AnimatorStateInfo(Time.frameCount - playFrame < 2 ? state : "");
		}
		// Without clips a parameter changes nothing.
		public void SetBool(string name, bool value) { }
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
		internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }
		public bool IsName(string name) { return stateName == name && name != ""; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume = 1;
		public bool loop;
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class Renderer : Component
	{
		public Material material = new Material();
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}
}
