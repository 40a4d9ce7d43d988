/*
 * Maps the particle entries by name at Start, so the private methods can play or stop a
 * ParticleSystem given its name; names that are not in the map are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public struct AnimationAudioStruct
{
	public string 		name;
	public AudioClip 	clip;
	public float 		volume;
}

[Serializable]
public struct AnimationParticleStruct
{
	public string 			name;
	public ParticleSystem 	particleSystem;
}

public class ParticleAnimationEvent : MonoBehaviour 
{
	public AnimationParticleStruct[] particles;

	private Dictionary<string, AnimationParticleStruct> particlesDict;

	void Start () 
	{
		this.particlesDict = new Dictionary<string, AnimationParticleStruct>();
		foreach (AnimationParticleStruct particle in this.particles) {
			// Dictionary.Add throws on a repeated name, so each name in particles must be
			// distinct.
			this.particlesDict.Add(particle.name, particle);
		}
	}

	private void StartSimulateParticles(string name)
	{
		// If this runs before Start, the dictionary is still null and this lookup throws.
		if( !this.particlesDict.ContainsKey(name)) {
			return;
		}
		this.particlesDict[name].particleSystem.Play();
	}

	private void StopSimulateParticles(string name)
	{
		if ( !this.particlesDict.ContainsKey(name)) {
			return;
		}
		this.particlesDict[name].particleSystem.Stop();
	}
}
