/*
 * Gives scripts one shared sound player. Instance finds the SoundController on the root
 * /GlobalScripts object on first use and keeps it, and each Play method hands its clip to that
 * object's AudioSource as a one-shot.
 */
using UnityEngine;

/// <summary>
/// Plays the table's sound effects once each on the AudioSource beside it.
/// </summary>
public class SoundController : MonoBehaviour {
	private static SoundController instance;
	public static SoundController Instance {
		get {
			// Unity makes a destroyed component compare equal to null, so after a scene change the
			// lookup runs again.
			if (instance == null) {
				instance = GameObject.Find("/GlobalScripts").GetComponent<SoundController>();
			}
			return instance;
		}
	}

	public AudioClip Ching;
	public AudioClip CardShuffle;
	public AudioClip CardSlam;
	public AudioClip CardSlamWeak;

	public void PlayChing() {
		Play(Ching);
	}

	public void PlayCardShuffle() {
		Play(CardShuffle);
	}

	public void PlayCardSlam() {
		Play(CardSlam);
	}

	public void PlayCardSlamWeak() {
		Play(CardSlamWeak);
	}

	private void Play(AudioClip clip) {
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
