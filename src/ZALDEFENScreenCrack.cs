/*
 * Shows a series of full-screen cracked glass textures timed against growls, footsteps and roars.
 * InitSwap starts two independent coroutines, one swapping the texture and one playing footsteps.
 * ClearSwap stops both and removes the overlay. OnGUI draws the current texture over the whole
 * screen unless isPaused is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZALDEFENScreenCrack : MonoBehaviour {

    public Texture2D glass1;
    public Texture2D glass2;
    public Texture2D glass3;

    private Texture2D currentGlassTex;

    public bool isPaused;

    /// <summary>
    /// Stops every coroutine on this component, which ends both the swap and the sound timelines.
    /// </summary>
    public void ClearSwap()
    {
        StopAllCoroutines();
        currentGlassTex = null;
    }

    /// <summary>
    /// Starts fresh timelines on each call; calling again without ClearSwap runs two sets at once.
    /// </summary>
    public void InitSwap()
    {
        StartCoroutine(TextureSwapper());
        StartCoroutine(PlaySounds());
    }

    void SwitchTexture(Texture2D tex)
    {
        currentGlassTex = tex;
    }

    /// <summary>
    /// All waits use scaled time, so a near-zero timeScale stretches the whole footstep sequence.
    /// </summary>
    IEnumerator PlaySounds()
    {
        SoundManager.PlayClip("growl1", false, 0.5f, 0);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return new WaitForSeconds(1.0f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(1.75f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return new WaitForSeconds(1.20f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        SoundManager.PlayClip("growl2", false, 0.5f, 1f);
        yield return new WaitForSeconds(2.3f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlayClip("footstep1", false, 0.5f, 0);
        yield return new WaitForSeconds(0.5f);
        SoundManager.PlayClip("footstep2", false, 0.5f, 0);
        yield return true;
    }

    /// <summary>
    /// Timeline from the start: glass1 appears at 7.2 s, glass2 at 11.5 s and glass3 at 12.6 s.
    /// glass3 stays shown after the coroutine ends, until ClearSwap removes it.
    /// </summary>
    IEnumerator TextureSwapper()
    {
        currentGlassTex = null;
        yield return new WaitForSeconds(7.2f);
        SoundManager.PlayClip("roar_zzzz", false, 0.7f, 0);
        SwitchTexture(glass1);
        yield return new WaitForSeconds(4.3f);
        SoundManager.PlayClip("roar22", false, 0.5f, 0);
        SwitchTexture(glass2);
        yield return new WaitForSeconds(1.1f);
        SoundManager.PlayClip("roar3", false, 0.7f, 0);
        SwitchTexture(glass3);
        yield return new WaitForSeconds(3f);
        yield return true;
    }

    protected void OnGUI()
    {
		if (!isPaused && currentGlassTex != null)
        {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), currentGlassTex);
        }
    }
}
