/*
 * Plays background music as overlapping voices that alternate between clip1 and clip2. Each LAudio
 * fades in over the first 10% of its length and out over the last 10%. SeemlessLooper starts the
 * next voice once the newest one reaches 80% of its length, so consecutive voices crossfade.
 * Finished voices are destroyed and removed each frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class LAudio
{
	private float pitch = 1;
	public bool dead;
	GameObject go;
	AudioSource source;
	float duration;
	
	public LAudio(AudioClip clip)
	{
		go = new GameObject("Audio: " + clip.name);
		source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.pitch = pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		
		duration = clip.length;
		
		source.volume = GetVolume();
		
		source.Play();
	}
	
	public void Update()
	{
		source.volume = GetVolume();
		dead = !source.isPlaying;
	}
	
	public void Destroy()
	{
		GameObject.Destroy(go);
	}
	
	private float GetVolume()
	{
		if (AudioListener.pause == true) { return 0; }
		
		float fade = 0.1f;
		float end = 1.0f - fade;
		// For a 60 s clip, the volume ramps up over 0 to 6 s and down over 54 to 60 s. While
		// AudioListener.pause is set, the volume is held at 0.
		float percent = source.time / duration;
		if (percent <= fade) { return Mathf.Clamp01(percent / fade); }
		if (percent >= end) { return Mathf.Clamp01(1.0f - (percent - end) / fade); }
		return 1.0f;
	}

	public bool SpawnAnother()
	{
		float fade = 0.2f;
		float end = 1.0f - fade;
		float percent = source.time / duration;
		return (percent >= end);
	}
}

public class SeemlessLooper : MonoBehaviour
{
	public AudioClip clip1;
	public AudioClip clip2;
	
	List<LAudio> lAudios = new List<LAudio>();
	bool flip;
	
	void Start()
	{
		Update();
	}
	
	void Update()
	{
		for (int i = 0; i < lAudios.Count; i ++)
		{
			lAudios[i].Update();
			// Decrementing i after RemoveAt keeps the loop from skipping the voice that moves into
			// the removed index.
			if (lAudios[i].dead) { lAudios[i].Destroy(); lAudios.RemoveAt(i --); }
		}
		
		if (lAudios.Count == 0) { SpawnAnother(); }
		else if (lAudios[lAudios.Count - 1].SpawnAnother()) { SpawnAnother(); }
	}
	
	private void SpawnAnother() 
	{
		flip = !flip;
		lAudios.Add(new LAudio(flip ? clip1 : clip2));
	}
}
