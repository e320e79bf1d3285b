/*
 * Wraps one AudioSource on a spawned object that SoundManager tracks by name. After StartAudio has
 * set the name, LateUpdate removes a finished sound from the manager's list and destroys its
 * object, unless the sound loops or is paused. While the sound plays, LateUpdate records the play
 * position so UnPause can resume there.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (AudioSource))]
public class Sound : MonoBehaviour
{
    public AudioSource _Audio;

    public bool _IsLoopable;

    public string _SoundName;

    public AudioClip _Clip;

    public bool isPaused;
    public float _savedTime;
	
	public void Awake()
	{
        _Audio = gameObject.GetComponent<AudioSource>();
	}
	
	void LateUpdate()
	{
        if (_SoundName != String.Empty)
        {
            if (!_Audio.isPlaying)
            {
                if (!_IsLoopable)
                {
                    // A Stop on a non-looping sound therefore also destroys it on the next
                    // LateUpdate, while Pause keeps it alive.
                    if (!isPaused)
                    {
                        SoundManager.Instance._Sounds.Remove(this);
                        Destroy(this.gameObject);
                    }
                }
            }

            if (_Audio.isPlaying)
            {
                _savedTime = _Audio.time;
            }
        }
	}

    public void StartAudio(AudioClip InClip, bool InLooping, string InName)
    {
        _Clip = InClip;
        _SoundName = InName;
        _IsLoopable = InLooping;

        gameObject.name = _SoundName;

        _Audio.clip = _Clip;
        _Audio.loop = _IsLoopable;
    }

    public void Stop()
    {
        _Audio.Stop();
    }

    public void Play()
    {
        _Audio.Play();
    }

    public void Destroy()
    {
        Destroy(this.gameObject);
    }

    public void Pause()
    {
        _savedTime = _Audio.time;
        isPaused = true;
        _Audio.Pause();
    }

    public void UnPause()
    {
        isPaused = false;
        _Audio.Play();
        // The time is restored after Play so playback resumes at the point saved by Pause or
        // LateUpdate.
        _Audio.time = _savedTime;
        }
    
    public void SetVolume(float inVolume)
    {
        _Audio.volume = inVolume;
    }
}
