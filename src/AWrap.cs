/*
 * Plays one AudioClip once on its own GameObject, which survives scene loads, and reports when it
 * can be discarded. The constructor starts playback at once if the clip data is loaded, and Update
 * retries each frame until it is. The owner must call Update every frame and call Destroy once
 * dead is true.
 */
using UnityEngine;

public class AWrap
{
	public bool dead;
	public bool fadeAway;
	GameObject go;
	AudioSource source;
	bool played;
	float volume;
	
	public AWrap(AudioClip clip, float _volume = 1.0f, float pitch = 1, bool ignoreAL = false)
	{
		_volume = Mathf.Clamp01(_volume);
		dead = false;
		go = new GameObject("Audio: " + clip.name);
		GameObject.DontDestroyOnLoad(go);
		
		source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume = _volume;
		source.pitch = pitch;
		source.loop = false;
		source.spatialBlend = 0f;
		
		if (ignoreAL == true)
		{
			source.ignoreListenerPause = true;
		}
		
		if (source.clip.loadState == AudioDataLoadState.Loaded)
		{
			source.Play();
			played = true;
		}
	}
	
	public void Update()
	{
		if (played)
		{
			// Fading drops the volume by 2 per second, so a full-volume sound goes silent in 0.5
			// s.
			if (fadeAway) { source.volume = volume = Mathf.Clamp01(volume - Time.deltaTime * 2.0f); }
			// Stopping counts as finished only while the listener is unpaused, so a sound held by
			// a global pause is kept. Reaching zero volume also ends it.
			dead = (source.isPlaying == false && AudioListener.pause == false) || volume == 0;
		}
		else
		{
			// Until the clip has loaded, dead stays false; once it plays, the branch above takes over.
			if (source.clip.loadState == AudioDataLoadState.Loaded) { source.Play(); played = true; }
			dead = false;
		}
	}
	
	public void Destroy()
	{
		GameObject.Destroy(go);
	}
}
