/*
 * Keeps a list of AWrap sound entries that the scene's SoundManager updates each frame, destroying
 * and removing them once dead. It also keeps a background-music AudioSource in step with the
 * global AudioListener pause flag. The static Play method relies on Awake having set Instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
	public AudioClip ClipButtonClick1;
	public AudioClip ClipButtonClick2;
	
	public AudioClip ClipGameComplete;
	public AudioClip ClipMatch;
	public AudioClip ClipNewHighscore;
	public AudioClip ClipPickup;
	public AudioClip ClipPlaced;
	public AudioClip ClipUndo;
	public AudioClip ClipBadMove;
	
    public AudioClip ClipCameraSnap;
	
	AudioSource BGMSource;
	
	public static SoundManager Instance;

	public List<AWrap> aWraps = new List<AWrap>();
	
    /// <summary>
    /// Drops the clip while audio is paused or before any instance has run Awake.
    /// </summary>
    public static void Play(AudioClip clip)
    {
        if (AudioListener.pause)
        {
            return;
        }

        if (Instance != null)
        {
            AWrap aWrap = new AWrap(clip, 1.0f, 1.0f, false);
            Instance.aWraps.Add(aWrap);
        }
    }
    

    public void Awake()
    {
        Instance = this;
        BGMSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Consumed at the start of the next Update, which then sets fadeAway on every entry.
    /// </summary>
    bool killAllRequest;

    public void KillAllRequest()
    {
        killAllRequest = true;
    }

    public void KillAll()
    {
        killAllRequest = false;
        for (int i = 0; i < aWraps.Count; i++)
        {
            aWraps[i].fadeAway = true;
        }
    }

    public void Update()
    {
        if (killAllRequest)
            KillAll();

        for (int i = 0; i < aWraps.Count; i++)
        {
            aWraps[i].Update();
            if (aWraps[i].dead)
            {
                aWraps[i].Destroy();
                // Decrementing i makes the loop revisit this slot, which now holds the next entry.
                aWraps.RemoveAt(i--);
            }
        }

        if (!AudioListener.pause)
        {
            if (BGMSource.clip != null && !BGMSource.isPlaying)
            {
                BGMSource.Play();
            }
        }
        else
        {
            // Pausing rather than stopping lets the music continue from the same point on resume.
            if (BGMSource.clip != null && BGMSource.isPlaying)
            {
                BGMSource.Pause();
            }
        }
    }

    public void Pause()
    {
        AudioListener.pause = true;
    }
    public void Resume()
    {
        AudioListener.pause = false;
    }
}
