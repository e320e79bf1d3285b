/*
 * Keeps a static registry of EESound components with lookup by name, play/pause/stop helpers, and
 * global music and sound volumes saved in PlayerPrefs. Setting a volume saves it and raises the
 * matching static event, which enabled EESound instances use to recompute their volume. A manager
 * placed in the scene loads the saved volumes in Start. The registry and volumes are static, so
 * they are shared by all managers.
 */
using UnityEngine;
using System.Collections.Generic;

public class EESoundManager : MonoBehaviour 
{
	public delegate void SoundManagerVolumeChanged(float toValue);
	public static event SoundManagerVolumeChanged SoundManagerMusicVolumeChangedEvent;
	public static event SoundManagerVolumeChanged SoundManagerSoundVolumeChangedEvent;
	
	static EESoundManager m_Instance = null;
	
	static float m_VolumeMusic = 1;
	static float m_VolumeSound = 1;
	
	public static float VolumeMusic
	{
		get
		{
			return m_VolumeMusic;
		}
		set
		{
			m_VolumeMusic = value;
			
			// Writes the value under its key but does not call PlayerPrefs.Save.
			PlayerPrefs.SetFloat("EESoundManager.MusicVolume", m_VolumeMusic);
			
			HandleSoundManagerMusicVolumeChangedEvent(m_VolumeMusic);
		}
	}

	public static float VolumeSound
	{
		get
		{
			return m_VolumeSound;
		}
		set
		{
			m_VolumeSound = value;
			PlayerPrefs.SetFloat("EESoundManager.SoundVolume", m_VolumeSound);
			
			HandleSoundManagerSoundVolumeChangedEvent(m_VolumeSound);
		}
	}
	
	static EESoundManager Instance
	{
		get
		{
			if(m_Instance == null)
			{
				// On first access, searches the scene for a manager and creates a new GameObject
				// with one if none is found. The result is cached.
				EESoundManager _ret = (EESoundManager)FindObjectOfType(typeof(EESoundManager));

				if(_ret == null)
				{
					GameObject _soundManager = new GameObject("EESoundManager", typeof(EESoundManager));
					_ret = _soundManager.GetComponent<EESoundManager>();
				}
				
				m_Instance = _ret;
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Sounds are added by EESound.Start and by PlayClip(EESound), and removed in
	/// EESound.OnDestroy. List order decides which sound wins a name lookup.
	/// </summary>
	static List<EESound> m_Sounds = new List<EESound>();
	
	void Update() 
	{
	
	}
	
	void Start()
	{
	 	init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	void OnDisable()
	{
		unregisterListeners();
	}
	
	void init()
	{
		// A later manager replaces the cached instance after this warning, so the last one started
		// wins.
		if(m_Instance != null)
		{
			Debug.LogWarning("An instance of EESoundManager already exists, setting anyway");
		}
		
		m_Instance = this;
		// Uses the current static value as the default when nothing is saved. Assigning through
		// the properties saves the value again and fires the events, so sounds that are already
		// enabled update their volume.
		VolumeMusic = PlayerPrefs.GetFloat("EESoundManager.MusicVolume", m_VolumeMusic);
		VolumeSound = PlayerPrefs.GetFloat("EESoundManager.SoundVolume", m_VolumeSound);
	}
	
	void registerListeners()
	{
		
	}
	
	void unregisterListeners()
	{
		
	}
	
	static void HandleSoundManagerSoundVolumeChangedEvent(float toValue)
	{
		// With no subscribers, nothing is invoked.
		if(SoundManagerSoundVolumeChangedEvent != null)
		{
			SoundManagerSoundVolumeChangedEvent(toValue);
		}
	}
	
	static void HandleSoundManagerMusicVolumeChangedEvent(float toValue)
	{
		if(SoundManagerMusicVolumeChangedEvent != null)
		{
			SoundManagerMusicVolumeChangedEvent(toValue);
		}
	}
	
	public static void PlayClip(EESound toPlay, bool addToCollection = true)
	{
		if(addToCollection)
		{
			AddToCollection(toPlay);
		}
		
		PerformPlayClip(toPlay);
	}
	
	public static void PlayClip(string withName, bool shouldLoop = false, EESoundType ofSoundType = EESoundType.Sound, float withVolumePercentage = 1, bool forcePlay = false)
	{
		// An unknown name logs an error and plays nothing. A found sound has its loop flag, type
		// and strength overwritten before it plays.
		EESound _intended = GetSoundForName(withName);

		if(_intended == null)
		{
			Debug.LogError("Couldnt find: " + withName);
		}
		if(_intended != null)
		{
			_intended.IsLoopable = shouldLoop;
			_intended.SoundType = ofSoundType;
			_intended.AudioStrengthPercentage = withVolumePercentage;
			// Without forcePlay, a sound that is already playing is left alone. With forcePlay,
			// Play is called again on it.
			PerformPlayClip(_intended, forcePlay);
		}
	}

	public static void PauseSound(EESound theSound)
	{
		if(theSound != null)
		{
			theSound.Pause();
		}
	}
	
	public static void PauseSound(string withName)
	{
		PauseSound(GetSoundForName(withName));
	}
	
	public static void PauseAll()
	{
		foreach(EESound snd in m_Sounds)
		{
			snd.Pause();
		}
	}
	
	public static void StopSound(EESound theSound)
	{
		if(theSound != null)
		{
			theSound.Stop();
		}
	}
	
	public static void StopSound(string withName)
	{
		StopSound(GetSoundForName(withName));
	}

	public static void StopAll()
	{
		foreach(EESound snd in m_Sounds)
		{
			snd.Stop();
		}
	}
	
	public static void ChangeVolumeOfClip(string withName, float withVolumePercentage)
	{
		EESound _intended = GetSoundForName(withName);
		
		if(_intended != null)
		{
			_intended.AudioStrengthPercentage = withVolumePercentage;
		}
	}
	
	public static EESound GetSound(string withName)
	{
		return GetSoundForName(withName);
	}
	
	public static bool AddToCollection(EESound toAdd)
	{
		// Rejects null and duplicates. Returns true only when the sound was actually added.
		if(toAdd != null && m_Sounds.Contains(toAdd) == false)
		{
			m_Sounds.Add(toAdd);
			
			return true;
		}
		
		return false;
	}

	public static void RemoveSound(string withName)
	{
		RemoveSound(GetSoundForName(withName));
	}
	
	public static void RemoveSound(EESound soundToRemove)
	{
		if(soundToRemove != null)
		{
			m_Sounds.Remove(soundToRemove);
		}
	}
	
	static void PerformPlayClip(EESound toPlay, bool forcePlay = false)
	{
		if(toPlay != null)
		{
			if(toPlay.IsPlaying == false || forcePlay == true)
			{
				// EESound.Play reapplies the volume before starting playback.
				toPlay.Play();
			}
		}
	}
	
	static EESound GetSoundForName(string withName)
	{
		foreach(EESound _sound in m_Sounds)
		{
			// Uses an exact, case-sensitive comparison. The first registered match is returned,
			// and null if there is none.
			if(_sound.m_SoundName == withName)
			{
				return _sound;
			}
		}
		
		return null;
	}

	public static EESound CreateSound(string withName, string withClipPath)
	{
		// Returns null and creates nothing if the Resources path has no AudioClip. The new sound
		// is not in the registry until its Start runs, so a name lookup in the same frame will not
		// find it.
		AudioClip _ac = Resources.Load(withClipPath, typeof(AudioClip)) as AudioClip;
		
		if(_ac != null)
		{
			GameObject _soundGO = new GameObject(withName, typeof(EESound));
			
			EESound _soundComponent = _soundGO.GetComponent<EESound>();
			
			_soundComponent.m_SoundName = withName;
			_soundComponent.init();
			
			_soundComponent.Clip = _ac;
			
			return _soundComponent;
		}
		
		return null;
	}
}
