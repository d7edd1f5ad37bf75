using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	private static AudioManager _instance;
	
	/* Audio Dictionary */
	private Dictionary<string, AudioClip> audioClips; // Holds all sound buffers so fast lookup is possible
	
	/* BGM */
	string currentBgm;
	float currentBgmVolume;
	AudioSource currentBgmSource;
	GameObject currentBgmGameObject;
	
	/* Volume */
	public float bgmVolume;
	public float sfxVolume;
	public float fadeVolume;
	/* ---- */
	
	private void Awake() {
		// Only the first instance registers and persists; later copies stay as ordinary scene
		// objects.
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad (this);
		}
	}

	public static AudioManager Instance {
		get {
			if (_instance == null) {
				// Covers access before Awake has run by searching the scene.
				_instance = FindObjectOfType<AudioManager>();
				if (_instance != null) {
					DontDestroyOnLoad(_instance.gameObject);
				}
			}
			return _instance;
		}
	}
		
	/******* Internal functions *******/
	
	// Initialize the above variables
	public void Init() {
		// Both volumes start at 0, so PlaySfx stays silent until SetSfxVolume is called. This must
		// run before loadAudioClip, which needs the dictionary.
		bgmVolume = 0f;
		sfxVolume = 0f;
		audioClips = new Dictionary<string, AudioClip>();
	}
	
	// Checks for an AudioClip sound key name in our dictionary and
	// either loads it to return or returns a existing one
	public AudioClip loadAudioClip(string fileLocation) {
		// A failed load is cached as null too, so that path is not retried.
		if (!audioClips.ContainsKey(fileLocation)) {
			AudioClip tmpBuffer = Resources.Load (fileLocation) as AudioClip;
			audioClips.Add(fileLocation, tmpBuffer);
		}
		
		return audioClips[fileLocation];
	}
	
	/******* External functions *******/
	
	// Set Sfx Volume with a float
	public void SetSfxVolume(float newVolume) {
		if (newVolume > 1f) {
			newVolume = 1f;
		} else if (newVolume < 0f) {
			newVolume = 0f;			
		}
		sfxVolume = newVolume;
	}
	
	// Set Bgm Volume with a float
	public void SetBgmVolume(float newVolume) {
		if (newVolume > 1f) {
			newVolume = 1f;
		}
		if (newVolume < 0f) {
			newVolume = 0f;			
		}
		
		bgmVolume = newVolume;
		if (currentBgmSource != null) {
			currentBgmSource.volume = newVolume * currentBgmVolume;
		}
	}
	
	// Set Fade Volume with a float
	public void SetFadeVolume(float newFadeVolume) {
		if (newFadeVolume > 1f) {
			newFadeVolume = 1f;
		}
		if (newFadeVolume < 0f) {
			newFadeVolume = 0f;
		}
		
		fadeVolume = newFadeVolume;
		if (currentBgmSource != null) {
			// Volume is master times track times fade, e.g. 0.5 * 0.8 * 0.5 = 0.2.
			currentBgmSource.volume = bgmVolume * currentBgmVolume * newFadeVolume;
		}
	}
	
	// Plays sfx paths defined by the path key names
	public void PlaySfx(string sfx, bool loop = false) {
		if(sfx == null || sfx == string.Empty){
			Debug.Log("Warning: Tried to load empty sfx file");
			return;
		}
		
		// At zero volume no holder object is created at all.
		if (sfxVolume <= 0f) {
			return;
		}
		
		GameObject tempAudioHolder = new GameObject("Audio");
		AudioSource tempSfx = tempAudioHolder.AddComponent<AudioSource>();
		try {
			tempSfx.clip = loadAudioClip("Sounds/" + sfx);
		} catch (System.NullReferenceException e) {
			Debug.LogError("Asset not loaded" + e.ToString());
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}
		// Effects play at a fifth of sfxVolume, e.g. 1.0 gives 0.2.
		tempSfx.volume = sfxVolume * 0.2f;
		if(!loop) {
			tempSfx.PlayOneShot(tempSfx.clip);
			// One-shot holders destroy themselves after the clip length (at once without a clip);
			// looping ones are not destroyed here.
			Destroy (tempAudioHolder, tempSfx.clip != null ? tempSfx.clip.length : 0f);
		}
		else {
			tempSfx.Play();
		}
	}
	
	// Play bgm at defined path with a volume of 'currentBgmVolume'
	public void PlayBgm(string bgm, float currentBgmVolume, bool loop = false) {
		if(bgm == null || bgm== string.Empty){
			Debug.Log("Warning: Tried to load empty bgm file");
			return;
		}

		// Asking for the current track again does nothing, even with a different volume.
		if (currentBgm == bgm) {
			return;
		}
		currentBgm = bgm;
		this.currentBgmVolume = currentBgmVolume;
		
		if(currentBgmSource == null){
			currentBgmGameObject = new GameObject("Audio");
			currentBgmSource = currentBgmGameObject.AddComponent<AudioSource>();
		} else {
			currentBgmSource.Stop();
		}

		try {
			currentBgmSource.clip = loadAudioClip("Sounds/" + bgm);
		} catch (System.NullReferenceException e) {
			Debug.LogError("Asset not loaded" + e.ToString());
		} catch (System.Exception e) {
			Debug.LogError(e.ToString());
		}

		currentBgmSource.volume = bgmVolume * currentBgmVolume;
		if(!loop) {
			currentBgmSource.PlayOneShot(currentBgmSource.clip);
			// Once this holder is destroyed Unity reports currentBgmSource as null, so the next
			// PlayBgm creates a fresh one.
			Destroy (currentBgmGameObject, currentBgmSource.clip != null ? currentBgmSource.clip.length : 0f);
		}
		else {
			currentBgmSource.loop = true;
			currentBgmSource.Play();
		}
	}

	public void FadeInBgm(string bgm, float currentBgmVolume){
		if (currentBgm == bgm) {
			return;
		}

		// Fade starts from 0 so the track rises in. The player setting is 0 to 100, scaled to at
		// most 0.2, e.g. 50 gives 0.1.
		fadeVolume = 0f;
		SetBgmVolume(0.2f * GameState.instance.me.bgmVolume / 100f);
		PlayBgm (bgm, currentBgmVolume, true);
		// Started by name so fadeOutBgm can stop it with StopCoroutine(string).
		StartCoroutine ("fadeInMusic");	

	}

	IEnumerator fadeInMusic(){
		// Steps of 0.02 every 0.1 s reach full volume in about 5 s.
		while (fadeVolume < 1f) {
			SetFadeVolume(fadeVolume + 0.02f);
			yield return new WaitForSeconds (0.1f);
		}
	}

	public void FadeOutBgm(){
		// A faded-out track counts as stopped, so fading the same track in plays it again.
		currentBgm = null;
		StartCoroutine (fadeOutBgm ());
	}

	IEnumerator fadeOutBgm(){
		StopCoroutine("fadeInMusic");
		while (fadeVolume > 0f) {
			// Steps of 0.15 reach silence in 7 steps, about 0.7 s; SetFadeVolume clamps at 0 so
			// the loop ends.
			SetFadeVolume(fadeVolume - 0.15f);
			yield return new WaitForSeconds (0.1f);
		}
	}
}
