/*
 * Stages a figure scene in which a glow fades in, a video and a model animation play together, and
 * a glow fade with particles closes it. Create holds the animation on its first frame, starts the
 * particles and launches WaitForAnimToPlay. That coroutine waits for a tap on the first play,
 * fades the glow in, loads and starts the video, restarts the animation and stops the particles.
 * Update starts PlayEnding once, one second before the video ends. Resume picks between
 * rebuilding, restarting the intro, continuing, or replaying the ending.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZALDEFENDavid_App : TECARGame 
{
    public List<ParticleSystem> ParticleSystems;
    public Renderer GlowManRenderer;
    public List<ParticleEmitter> ParticleEmitters;
    public UIVideoPlaybackController DavidVideoPlayer;

    /// <summary>
    /// Set once the ending has started so Update does not start PlayEnding again; cleared by Create
    /// and End.
    /// </summary>
    private bool ReadyToReset;
    /// <summary>
    /// Set after the video has reached its end once. While set, Create keeps isDoneInput and the
    /// intro skips the tap prompt. End clears it.
    /// </summary>
    public bool hasPlayed = false;
    public bool isPlaying  = false;

    public Animation anim;
    /// <summary>
    /// Animation time copied each frame in Update; Resume uses it to continue from where playback
    /// was paused.
    /// </summary>
    public float AnimCurrentTime;
    public float animSpeed = 1.2f;

    IEnumerator FadeMaterial(Material mat, float toValue, string value = "_MainColor", float speed = 1.0f)
    {
        Color fadeCol = mat.GetColor(value);
        Color newCol = new Color(fadeCol.r, fadeCol.g, fadeCol.b, toValue);
        float startTime = Time.realtimeSinceStartup;

        // Color.Lerp clamps its factor to 1, so the loop ends once elapsed real seconds times
        // speed reach 1; with speed 0.2 that takes 5 seconds. Each step starts from the already
        // moved colour, so the fade runs ahead of a straight line. Real time is used, so timeScale
        // does not affect it.
        while (fadeCol.a != toValue)
        {
            fadeCol = Color.Lerp(fadeCol, newCol, (Time.realtimeSinceStartup - startTime) * speed);

            mat.SetColor(value, fadeCol);

            yield return false;
        }

        yield return true;
    }

    public IEnumerator WaitForPlayerAcceptOverlay()
    {
        while (!isDoneInput)
        {
            // Only a click or tap while the game is active counts. It starts the clip from time 0
            // at animSpeed, after Create held it at speed 0.
            if (isActive && Input.GetMouseButtonDown(0))
            {
                isPlaying = false;
                Debug.Log("User Start Sequence");
                anim[anim.clip.name].speed = animSpeed;
                anim[anim.clip.name].time = 0;
                isDoneInput = true;
            }

            yield return false;
        }

        yield return true;
    }

    IEnumerator WaitForAnimToPlay(string name)
    {
        DavidVideoPlayer.PauseVideo();
        Color col = GlowManRenderer.renderer.material.GetColor("_TintColor");
        GlowManRenderer.material.SetColor("_TintColor", new Color(col.r, col.g, col.b, 0));

        if (!hasPlayed)
        {
            yield return StartCoroutine(WaitForPlayerAcceptOverlay());
            isDoneInput = true;
        }

        SoundManager.PlayClip("transform1", false, 0.8f, 0);
        SoundManager.PlayClip("teleportIn", false, 0.6f, 0);
        yield return StartCoroutine(FadeMaterial(GlowManRenderer.material, 1, "_TintColor", 0.2f));

        isDoneInput = true;
        DavidVideoPlayer.LoadVideo("ElteraGames/david.mp4");

        // Blocks until the player reports the video started, so the animation below begins
        // together with the video.
        yield return StartCoroutine(WaitForVideoToPlay());

        // Play, seek to 0, Stop, then sample frame 0 and play again, so the model restarts from
        // its first pose at animSpeed.
        anim.Play();
        anim[anim.clip.name].time = 0f;
        anim[anim.clip.name].speed = animSpeed;
        anim.Stop();
        anim[anim.clip.name].speed = animSpeed;
        anim.gameObject.SampleAnimation(anim.clip, 0f);
        anim.Play();

        StartCoroutine(FadeMaterial(GlowManRenderer.material, 0, "_TintColor", 0.1f));

        yield return new WaitForSeconds(0.2f);

        DavidVideoPlayer.renderer.enabled = true;
        isPlaying = true;
        foreach (ParticleEmitter part in ParticleEmitters)
        {
            if (part != null)
            { 
                part.emit = false;
            }
        }

        foreach (ParticleSystem part in ParticleSystems)
        {
            if (part != null)
            {
                part.enableEmission = false;
            }
        }

        yield return true;
    }

    IEnumerator WaitForVideoToPlay()
    {
        yield return new WaitForSeconds(0.7f);

        Debug.Log("1:" + DavidVideoPlayer.VidStarted + " | " + DavidVideoPlayer.VideoLoaded);
        // After a 0.7 second delay, retries AttemptToPlay once per frame until VidStarted is true.
        while (!DavidVideoPlayer.VidStarted)
        {
            Debug.Log("2:" + DavidVideoPlayer.VidStarted + " | " + DavidVideoPlayer.VideoLoaded);
            Debug.Log("Playing Video");
            DavidVideoPlayer.AttemptToPlay(false, false);
            Debug.Log("3:" + DavidVideoPlayer.VidStarted + " | " + DavidVideoPlayer.VideoLoaded);
            yield return false;
        }
        Debug.Log("1:" + DavidVideoPlayer.VidStarted);
        yield return true;
    }

    IEnumerator PlayEnding()
    {
        // Resets the clip to frame 0 with speed 0, holding the model on its first pose during the
        // ending.
        anim.Play();
        anim[anim.clip.name].time = 0f;
        anim[anim.clip.name].speed = 1f;
        anim.Stop();
        anim[anim.clip.name].speed = 0;
        anim.gameObject.SampleAnimation(anim.clip, 0f);
        yield return new WaitForSeconds(0.75f);

        Debug.Log("Playing Ending");
        // Seeks near the end, pauses, rewinds to 0 and resets, leaving the player ready for a
        // fresh start.
        DavidVideoPlayer.SetPlaybackPosition(DavidVideoPlayer.VideoLength - 0.02f, false);
        DavidVideoPlayer.PauseVideo();
        DavidVideoPlayer.SetPlaybackPosition(0, false);
        DavidVideoPlayer.ResetVideo();
        gameComplete = true;
        SoundManager.PlayClip("teleportOut", false, 0.6f, 0);
        foreach (ParticleEmitter part in ParticleEmitters)
        {
            if (part != null)
            { 
                part.emit = true;
            }
        }

        foreach (ParticleSystem part in ParticleSystems)
        {
            if (part != null)
            { 
                part.enableEmission = true;
            }
        }

        DavidVideoPlayer.PauseVideo();

        // The glow fades in (up to 2.5 seconds at speed 0.4), the video is hidden behind it, and
        // then the glow fades out.
        yield return StartCoroutine(FadeMaterial(GlowManRenderer.material, 1, "_TintColor", 0.4f));

        DavidVideoPlayer.renderer.enabled = false;

        yield return StartCoroutine(FadeMaterial(GlowManRenderer.material, 0, "_TintColor", 0.4f));

        Debug.Log("Ended Scene");
        isPlaying = false;

        yield return true;
    }

    void OnEnable()
    {
        Resume();
    }

    void OnDisable()
    {
        Pause();
    }

    override public void Start () 
    {
        base.Start();
    }

	// Update is called once per frame
	void Update () 
    {
        if (anim.gameObject.activeSelf)
        {
            AnimCurrentTime = anim[anim.clip.name].time;    
        }

        if (!isDoneInput)
        {
            return;
        }

        // Editor-only shortcut: the F key jumps straight to the ending.
        if (Application.isEditor && Input.GetKeyDown(KeyCode.F))
        {
            StopAllCoroutines();
            StartCoroutine(PlayEnding());
            ReadyToReset = true;
            gameComplete = true;
        }

        // Ending trigger: with a 60 second video, it fires once the position reaches 59.
        if (!ReadyToReset && DavidVideoPlayer.VidStarted && DavidVideoPlayer.CurrentPlaybackPosition >= DavidVideoPlayer.VideoLength - 1)
        {
            Debug.Log("About to end");
            StopAllCoroutines();
            hasPlayed = true;
            gameComplete = true;   
            StartCoroutine(PlayEnding());   
            ReadyToReset = true;
        }
    }

    override public void Create()
    {
        base.Create();
        gameComplete = false;
        SoundManager.PlayClip("portalIdle", true, 1f, 0);
        // Playing at speed 0 holds the clip on its start frame until the tap sets its speed.
        anim[anim.clip.name].speed = animSpeed;
        anim[anim.clip.name].time = 0f;
        anim.Play();
        anim[anim.clip.name].speed = 0f;

        // Repeat plays keep isDoneInput, so the intro starts without waiting for a tap.
        if (!hasPlayed)
        {
            isDoneInput = false;
        }
        ReadyToReset = false;
        gameComplete = false;

        DavidVideoPlayer.renderer.enabled = false;

        foreach (ParticleEmitter part in ParticleEmitters)
        {
            if (part != null)
            { 
                part.emit = true;
            }
        }

        foreach (ParticleSystem part in ParticleSystems)
        {
            if (part != null)
            { 
                part.enableEmission = true;
            }
        }

        // Stops any running intro or ending before a new intro starts.
        StopAllCoroutines();
        StartCoroutine(WaitForAnimToPlay(""));
    }

    override public void End()
    {
        base.End();
        isDoneInput = false;
        gameScore = 0;
        hasPlayed = false;
        ReadyToReset = false;
        SoundManager.PauseAll();
        DavidVideoPlayer.PauseVideo();


    }

    override public void Pause()
    {
        base.Pause();
        SoundManager.PauseAll();
        DavidVideoPlayer.PauseVideo();
    }

    override public void Resume()
    {
        base.Resume();
        SoundManager.UnPause();

        // Order matters. A finished or not yet accepted scene is rebuilt, and an intro that has
        // not finished is restarted. Only a running scene continues from AnimCurrentTime with the
        // video resumed, and an ending in progress is replayed from its start.
        if (gameComplete)
        {
            Create();
            return;
        }

        if (!isDoneInput)
        {
            Create();
            return;
        }
        if (!isPlaying)
        {
            StartCoroutine(WaitForAnimToPlay(""));
            return;   
        }
        if (isDoneInput && !ReadyToReset)
        {
            anim[anim.clip.name].speed = animSpeed;
            anim[anim.clip.name].time = AnimCurrentTime;
            anim.Play();
            anim[anim.clip.name].speed = animSpeed;
            anim[anim.clip.name].time = AnimCurrentTime;
            DavidVideoPlayer.ResumeVideo();
        }
        else if (ReadyToReset)
        {
            StartCoroutine(PlayEnding());
        }
    }

    /// <summary>
    /// Shows the instructions only while active, before the first tap, and only until a play has
    /// completed.
    /// </summary>
    protected void OnGUI()
    {
        if (isActive && !isDoneInput && !hasPlayed)
        {
            QualaRenGUI.DrawInstructionTexture(instructionsTex);
        }
    }
}
