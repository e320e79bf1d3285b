/*
 * Wraps the AudioSource on the same GameObject and sets its volume to the manager's global music
 * or sound volume times a per-sound strength. init runs in Awake and again in Start, reading the
 * clip and loop flag from the AudioSource. Start registers the sound with EESoundManager and
 * OnDestroy removes it. While enabled, it listens to the manager's volume events so its volume
 * follows global changes.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class EESound : MonoBehaviour 
{
	AudioSource m_Audio = null;
	
	public string m_SoundName;
	
	public EESoundType m_SoundType;
	
	[HideInInspector]
	public float m_audioStrengthPercentage = 1;
	
	bool m_IsLoopable = false;
	AudioClip m_Clip = null;
	
	bool m_isPaused = false;
	
	public EESoundType SoundType
	{
		get
		{
			return m_SoundType;
		}
		set
		{
			m_SoundType = value;
			SetVolume();
		}
	}

	public float AudioStrengthPercentage
	{
		get
		{
			return m_audioStrengthPercentage;
		}
		set
		{
			// Negative values become 0. There is no upper bound, so 2 doubles the manager volume.
			m_audioStrengthPercentage = (value < 0 ? 0 : value);
			SetVolume();
		}
	}
	
	public bool IsLoopable
	{
		get
		{
			return m_IsLoopable;
		}
		set
		{
			m_IsLoopable = value;
			
			if(m_Audio != null)
			{
				m_Audio.loop = m_IsLoopable;	
			}
		}
	}
	
	public AudioClip Clip
	{
		get
		{
			return m_Clip;
		}
		set
		{
			m_Clip = value;
			if(m_Audio != null)
			{
				m_Audio.clip = m_Clip;
			}
		}
	}
	
	public bool IsPlaying
	{
		get
		{
			if(m_Audio == null)
			{
				return false;
			}
			
			return m_Audio.isPlaying;	
		}
	}
	
	void Update() 
	{
	
	}
	
	void Awake()
	{
		init();
	}
	
	void Start()
	{
	 	init();
		EESoundManager.AddToCollection(this);
	}
	
	void OnEnable()
	{
		registerListeners();

		SetVolume();
	}
	
	void OnDisable()
	{
		unregisterListeners();
	}

	void OnDestroy()
	{
		EESoundManager.RemoveSound(this);
	}
	
	public void init()
	{
		// Only an empty name falls back to the GameObject name; a null name is kept.
		if(m_SoundName == string.Empty)
		{
			m_SoundName = name;
		}
		
		if(m_Audio == null)
		{
			m_Audio = GetComponent<AudioSource>();
		}
		
		if(m_Audio != null)
		{
			// Copies the AudioSource's current clip and loop flag, replacing whatever the Clip and
			// IsLoopable properties held.
			m_Clip = m_Audio.clip;
			m_IsLoopable = m_Audio.loop;
			
			SetVolume();
		}
	}
	
	void registerListeners()
	{
		EESoundManager.SoundManagerSoundVolumeChangedEvent += OnSoundManagerSoundVolumeChanged;
		EESoundManager.SoundManagerMusicVolumeChangedEvent += OnSoundManagerMusicVolumeChanged;
	}
	
	void unregisterListeners()
	{
		EESoundManager.SoundManagerSoundVolumeChangedEvent -= OnSoundManagerSoundVolumeChanged;
		EESoundManager.SoundManagerMusicVolumeChangedEvent -= OnSoundManagerMusicVolumeChanged;
	}
	
	/// <summary>
	/// The passed value is ignored; SetVolume reads the manager's static volume again.
	/// </summary>
	void OnSoundManagerSoundVolumeChanged(float toValue)
	{
		if(m_SoundType == EESoundType.Sound)
		{
			SetVolume();
		}
	}
	
	void OnSoundManagerMusicVolumeChanged(float toValue)
	{
		if(m_SoundType == EESoundType.Music)
		{
			SetVolume();
		}
	}
	
	public void Stop()
	{
		// Stop, Play and Pause use m_Audio directly, so init must have found an AudioSource first.
		m_Audio.Stop();
	}
	
	public void Play()
	{
		SetVolume();
		m_Audio.Play();
	}
	
	public void Pause()
	{
		m_Audio.Pause();
	}
	
	void SetVolume()
	{
		if(m_Audio != null)
		{
			// A sound type other than Music or Sound leaves the volume unchanged.
			if(m_SoundType == EESoundType.Music)
			{
				m_Audio.volume = EESoundManager.VolumeMusic*AudioStrengthPercentage;
			}
			else if(m_SoundType == EESoundType.Sound)
			{
				m_Audio.volume = EESoundManager.VolumeSound*AudioStrengthPercentage;
			}
		}
	}
}
