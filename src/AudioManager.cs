using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the music and sound effects from Resources/Audio. One object is kept across scene loads;
/// a later copy removes itself.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager> {
	[SerializeField] private AudioSource bgmSource;
	[SerializeField] private AudioSource seSource;
	[SerializeField] private bool isFadeOut;
	[SerializeField] private float fadeOutSpeed;

	void Awake () {
		if (this != Instance) {
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad (gameObject);
	}

	void Update () {
		if (isFadeOut) {
			bgmSource.volume -= fadeOutSpeed * Time.deltaTime;
			if (bgmSource.volume <= 0) {
				bgmSource.Stop ();
				isFadeOut = false;
			}
		}
	}

	/// <summary>
	/// The BGM already playing goes on; another one replaces it.
	/// </summary>
	public void PlayBGM (string name, float fadeSpeedRate) {
		if (bgmSource.isPlaying && !isFadeOut && bgmSource.clip.name == name) {
			return;
		}
		isFadeOut = false;
		bgmSource.clip = Resources.Load<AudioClip> ("Audio/BGM/" + name);
		bgmSource.loop = true;
		bgmSource.volume = 1f;
		bgmSource.Play ();
	}

	public void FadeOutBGM (float fadeSpeedRate) {
		isFadeOut = bgmSource.isPlaying;
		fadeOutSpeed = fadeSpeedRate;
	}

	/// <summary>
	/// Silent while PlayerPrefs "SEMute" is 1.
	/// </summary>
	public void PlaySE (string name, float delay) {
		if (PlayerPrefs.GetInt ("SEMute") == 1) {
			return;
		}
		StartCoroutine (PlaySEAfter (name, delay));
	}

	private IEnumerator PlaySEAfter (string name, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}
		seSource.PlayOneShot (Resources.Load<AudioClip> ("Audio/SE/" + name));
	}
}
