/*
 * Plays theme, item-cube and effect sounds through four AudioSources added to this game object in
 * Awake, so the public methods rely on Awake having run. Every play goes through playSound, which
 * stops the source before swapping its clip and loop flag. Effects alternate between two sources
 * so a new effect can start without cutting off the previous one.
 */
using UnityEngine;

public class SoundControllerBehaviour : MonoBehaviour
{
    private AudioSource m_themeAudioSource;
    private AudioSource m_itemCubeAudioSource;
    private AudioSource[] m_effectAudioSourceArray = new AudioSource[2];
    private int m_soundEffectIndex = 0;

    void Awake()
    {
		m_themeAudioSource = gameObject.AddComponent<AudioSource>();
		m_itemCubeAudioSource = gameObject.AddComponent<AudioSource>();
        m_effectAudioSourceArray[0] = gameObject.AddComponent<AudioSource>();
        m_effectAudioSourceArray[1] = gameObject.AddComponent<AudioSource>();
    }

    public void PlayTheme()
    {
        playSound(m_themeAudioSource, Interface.ResourceManager.Resources.Sounds.ElteraTheme.Load(), false);
    }

    public void StopTheme()
    {
        stopSound(m_themeAudioSource);
    }

    public void PlayItemCubeAudio()
    {
        // The hover clip is loaded only the first time. Later calls reuse the clip already on the
        // source, and it always loops.
        AudioClip clip = (m_itemCubeAudioSource.clip != null) ? m_itemCubeAudioSource.clip : Interface.ResourceManager.Resources.Sounds.ItemCubeHover.Load();
        playSound(m_itemCubeAudioSource, clip, true);
    }

    public void StopItemCubeAudio()
    {
        stopSound(m_itemCubeAudioSource);
    }

    public void OffsetItemCubePitch(float byVal)
    {
        // Offsets accumulate on the current pitch: 1.0 plus 0.1 twice gives 1.2.
        SetItemCubePitch(m_itemCubeAudioSource.pitch + byVal);
    }

    public void SetItemCubePitch(float toVal)
    {
        pitchSound(m_itemCubeAudioSource, toVal);
    }

    public void PlayEffect(Interface.SoundResource soundResource, bool loop = false)
    {
        PlayEffect(soundResource.Load(), loop);
    }

    public void PlayEffect(AudioClip clip, bool loop = false)
    {
        // Abs(index - 1) flips 0 to 1 and 1 to 0. The first effect uses source 1 and the next
        // source 0, so each new effect stops only the effect before the previous one.
        int nextIndex = Mathf.Abs(m_soundEffectIndex - 1);
        playSound(m_effectAudioSourceArray[m_soundEffectIndex = nextIndex], clip, loop);
    }

    private void playSound(AudioSource source, AudioClip clip, bool loop)
    {
        source.Stop();
        source.clip = clip;
        source.loop = loop;
        source.Play();
    }

    private void stopSound(AudioSource source)
    {
        source.Stop();
    }

    private void pitchSound(AudioSource source, float toVal)
    {
        source.pitch = toVal;
    }
}
