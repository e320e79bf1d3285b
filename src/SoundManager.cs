/*
 * Gives static, name-keyed control over Sound objects through a singleton set in Awake. Every
 * static method except StopSound dereferences Instance, so the manager must be awake before any of
 * them is used. PlayClip replays an existing sound of the same name; otherwise a coroutine waits
 * for the delay, clones the _SoundObject prefab under the manager, loads the clip from Resources
 * at _ResourceFolderPath plus "/" plus the name, registers the Sound and plays it. Sounds leave
 * the list through FindClipAndDestroy or DestroyAll, or on their own when a non-looping Sound
 * finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public GameObject _SoundObject;

    public List<Sound> _Sounds;

    public bool _IsVoiceoverOn;

    public GUISkin _GUI;

    public string _ResourceFolderPath = string.Empty;

    public static SoundManager Instance
    {
        get { return instance; }
    }

    private static SoundManager instance;

    void Awake()
    {
        instance = this;

        _Sounds = new List<Sound>();
    }

    void Update()
    {
    }

    public static void PlayClip(string InName)
    {
        PlayClip(InName, false, 1f);
    }

    public static void PlayClip(string InName, bool InLooping)
    {
        PlayClip(InName, InLooping, 1f);
    }

    public static void PlayClip(string InName, bool InLooping, float InVolume, float delay = 0)
    {
        // A match is replayed as it is, so the looping, volume and delay arguments apply only when
        // a new sound is created.
        foreach (Sound sound in Instance._Sounds)
        {
            if (sound._SoundName == InName)
            {
                sound.Play();
                return;
            }
        }

        Instance.StartCoroutine(PlayNewClip(InName, InLooping, InVolume, delay));
    }

    public static IEnumerator PlayNewClip(string InName, bool InLooping, float InVolume, float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject newSoundObject = Instantiate(Instance._SoundObject, Instance.transform.position, Quaternion.identity) as GameObject;
        newSoundObject.transform.parent = Instance.transform;
        newSoundObject.transform.name = InName;
        Sound newSound = newSoundObject.GetComponent<Sound>();
        // Search in resources folder
        AudioClip _clip = Resources.Load(Instance._ResourceFolderPath + "/" + InName) as AudioClip;

        Instance._Sounds.Add(newSound);
        newSound.StartAudio(_clip, InLooping, InName);

        newSound.SetVolume(InVolume);
        newSound.Play();

        yield return false;
    }

    public static void PauseSound(string InName)
    {
        foreach (Sound sound in Instance._Sounds)
        {
            if (sound._SoundName == InName)
            {
                sound.Pause();
            }
        }
    }

    public static void PauseAll()
    {
        foreach(Sound sound in Instance._Sounds)
        {
            sound.Pause();
        }
    }

    public static void UnPause()
    {
        foreach (Sound sound in Instance._Sounds)
        {
            sound.UnPause();
        }
    }

    public static void UnPause(string _name)
    {
        foreach (Sound sound in Instance._Sounds)
        {
            // Matches the object name, which StartAudio sets equal to _SoundName.
            if (sound.transform.name == _name)
            {
                sound.UnPause();
            }
        }
    }

    public static void StopSound(string InName)
    {
        if (Instance != null)
        {
            foreach (Sound sound in Instance._Sounds)
            {
                if (sound._SoundName == InName)
                {
                    sound.Stop();
                }
            }
        }
    }

    public static void DestroyAll()
    {
        foreach (Sound sound in Instance._Sounds)
        {
            sound.Destroy();

        }

        // The list is cleared after the loop rather than inside it, so it is not modified while it
        // is being enumerated.
        Instance._Sounds.Clear();
    }

    public static void StopAll()
    {
        foreach (Sound sound in Instance._Sounds)
        {
            sound.Stop();
        }
    }

    public static void SetVolume(string InName, float InVolume)
    {
        foreach (Sound sound in Instance._Sounds)
        {
            if (sound._SoundName == InName)
            {
                sound.SetVolume(InVolume);
            }
        }
    }

    public static void FindClipAndDestroy(string InName)
    {
        foreach (Sound sound in Instance._Sounds)
        {
            if (sound._SoundName == InName)
            {
                // Leaving the loop right after Remove keeps the foreach from advancing over a
                // modified list, so only the first match is destroyed.
                Instance._Sounds.Remove(sound);
                Destroy(sound.gameObject);
                break;
            }
        }
    }

    void OnGUI()
    {
    }
}
