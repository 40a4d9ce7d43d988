/*
 * Plays named clips at their own volumes on mainAudioSource, looking them up in a dictionary built
 * from audioClips at Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BaseAnimationEvent : MonoBehaviour {
	public AnimationAudioStruct[] audioClips;
	private Dictionary<string, AnimationAudioStruct> audioClipsDict;
	public AudioSource mainAudioSource;

	void Start()
	{
		audioClipsDict = new Dictionary<string, AnimationAudioStruct> ();
		foreach (AnimationAudioStruct clip in audioClips) {
			// A duplicate name makes Add throw ArgumentException.
			audioClipsDict.Add (clip.name, clip);
		}
	}

	public void PlayAudioClip(string name)
	{
		if (mainAudioSource == null)
			return;

		// Unknown names and a missing source are ignored silently.
		if (!audioClipsDict.ContainsKey (name))
			return;

		AnimationAudioStruct st = audioClipsDict [name];
		mainAudioSource.PlayOneShot (st.clip, st.volume);
	}
}
