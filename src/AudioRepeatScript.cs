/*
 * Each call fetches the AudioSource anew; StartLoop sets looping before Play, and StopLoop stops
 * playback but leaves looping on.
 */
using UnityEngine;

// Loops the clip of the object's AudioSource.
[RequireComponent(typeof(AudioSource))]
public class AudioRepeatScript : MonoBehaviour {
	public bool IsPlaying() {
		return GetComponent<AudioSource>().isPlaying;
	}

	public void StartLoop() {
		AudioSource source = GetComponent<AudioSource>();
		source.loop = true;
		source.Play();
	}

	public void StopLoop() {
		GetComponent<AudioSource>().Stop();
	}
}
