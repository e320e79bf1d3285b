/*
 * Runs a physics scene in which a capsule moves forward through a rock wall while an animation
 * sequence, screen-crack overlays and sounds play. Awake collects the wall's transforms and
 * records their local position, rotation and scale in three parallel lists, which each restart
 * uses to rebuild the wall. Create freezes time and starts WaitForAnimToPlay. That coroutine waits
 * for a tap, restores the wall, plays the sequence, then enables the capsule and the crack
 * overlay. When the sequence completes and the scene is not paused, OnAnimCompleted resets
 * everything and starts again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZALDEFENDinosaur_App : TECARGame
{
    public float Timer;
    public GameObject RockWall;
    public List<Transform> rockwallobjects;
    /// <summary>
    /// Indexed in step with the non-marker entries of rockwallobjects, as Awake fills them.
    /// </summary>
    private List<Vector3> RockWallPositions;
    private List<Vector3> RockWallEuler;
    private List<Vector3> RockWallScale;
    public ZALDEFENCapsuleShooter capsule;
    public float currentClipTime;
    public GameObject capsuleStartPos;
    public ZALDEFENScreenCrack cracker;
    public AnimationSequenceManager AnimationSequence;

    void OnEnable()
    {
        // Subscribed here and removed in OnDisable, so completions only arrive while this
        // component is enabled.
        AnimationSequence.AnimationCompletedEvent += OnAnimCompleted;
        Resume();
    }

    void OnDisable()
    {
        AnimationSequence.AnimationCompletedEvent -= OnAnimCompleted;
        Pause();
    }

    private void OnAnimCompleted(string animName)
    {
        // The cracker's pause flag also serves as the scene's pause flag; while it is set, a
        // completed sequence does not restart the scene.
        if (!cracker.isPaused)
        {
            Debug.Log("Finish");
            capsule.isEnabled = false;
            cracker.ClearSwap();
            StopAllCoroutines();
            // isDoneInput is still true here, so the tap wait returns after one frame and the
            // scene replays at once.
            StartCoroutine(WaitForAnimToPlay(""));
            capsule.transform.position = capsuleStartPos.transform.position;

            int i = 0;

            foreach (Transform obj in rockwallobjects)
            {
                if (!obj.transform.name.Contains("marker_geo"))
                { 
                    obj.transform.localPosition = RockWallPositions[i];
                    obj.transform.localEulerAngles = RockWallEuler[i];
                    obj.transform.localScale = RockWallScale[i];
                    i++;
                }
            }
        }
    }

    public IEnumerator WaitForPlayerAcceptOverlay() {
        while (!isDoneInput) {
            if (isActive && (Input.GetMouseButtonDown(0))) {
                // Create set timeScale to 0; the tap restores normal time. The loop still runs
                // each frame because a plain yield waits one frame, not scaled time.
                Time.timeScale = 1f;
                isDoneInput = true;
            }

            yield return false;
        }
        yield return true;
    }

    /// <summary>
    /// Yields each frame while the sequence object stays active in the hierarchy; once it is
    /// inactive, the loop ends when IsPlaying is false. Skipped when the game is complete or
    /// nothing is playing at the start.
    /// </summary>
    IEnumerator WaitForFinish()
    {
        if (!gameComplete)
        {
            bool finished = AnimationSequence.IsPlaying();

            while (finished)
            {
                if (AnimationSequence.gameObject.activeInHierarchy)
                {
                    finished = true;
                }
                else
                {
                    finished = AnimationSequence.IsPlaying();
                }

                yield return false;
            }
        }
    }

    IEnumerator WaitForAnimToPlay(string name)
    {
         yield return StartCoroutine(WaitForPlayerAcceptOverlay());
        Debug.Log("WaitForAnimToPlay()");
        capsule.transform.localPosition = capsuleStartPos.transform.localPosition;

        int i = 0;

        foreach (Transform obj in rockwallobjects)
        {
            obj.transform.localPosition = RockWallPositions[i];
            obj.transform.localEulerAngles = RockWallEuler[i];
            obj.transform.localScale = RockWallScale[i];
            // Bodies are put to sleep and their components told not to ignore sleep while the wall
            // is rebuilt; once the sequence is under way, ignoreSleep is set to true for all
            // entries.
            if (obj.rigidbody != null)
            {
                obj.rigidbody.Sleep();
                obj.GetComponent<ZALDEFENSleepOnAwake>().ignoreSleep = false;
            }
            i++;
        }

       
        AnimationSequence.Reset();

        AnimationSequence.PlayAnimation("DinosaurPlaySequence", 0f, false, PlayMode.StopSameLayer, QueueMode.PlayNow, 1f);
        // WaitForSeconds uses scaled time, so this wait and the crack timings stall while Pause
        // holds timeScale at 0.0001; 1.5 seconds would take 15000 real seconds.
        yield return new WaitForSeconds(1.5f);
        SoundManager.PlayClip("forest", true, 0.1f, 0);
        cracker.InitSwap();
        capsule.isEnabled = true;

        foreach (Transform obj in rockwallobjects)
        {
            obj.GetComponent<ZALDEFENSleepOnAwake>().ignoreSleep = true;
        }

        StartCoroutine(WaitForFinish());
        yield return true;
    }

    void Awake()
    {
        // GetComponentsInChildren includes RockWall's own transform, so it is recorded and
        // restored along with its children.
        foreach (Transform obj in RockWall.transform.GetComponentsInChildren<Transform>())
        {
            if (!obj.name.Contains("marker_geo"))
            {
                rockwallobjects.Add(obj);
            }
        }

        RockWallPositions = new List<Vector3>();
        RockWallEuler = new List<Vector3>();
        RockWallScale = new List<Vector3>();

        foreach (Transform obj in rockwallobjects)
        {
            if (!obj.name.Contains("marker_geo"))
            { 
                RockWallPositions.Add(obj.transform.localPosition);
                RockWallEuler.Add(obj.transform.localEulerAngles);
                RockWallScale.Add(obj.transform.localScale);
                obj.GetComponent<ZALDEFENSleepOnAwake>().ignoreSleep = false;
            }
        }
    }


    // Update is called once per frame
    void Update()
    {
        if (!isDoneInput)
        {
            return;
        }
    }

    override public void Create()
    {
        base.Create();
        QualaRen_PhysicsManager.SharedInstance.SetScenePhysics(new Vector3(0, -9.81f, 0));
        // Time stands still until the tap in WaitForPlayerAcceptOverlay; gravity is set on the
        // physics manager first.
        Time.timeScale = 0f;


        // i advances for every entry, including skipped dino entries, so each entry uses the saved
        // values at its own position.
        int i = 0;
        foreach (Transform obj in rockwallobjects)
        {
            if (!obj.transform.name.Contains("dino"))
            {
                obj.transform.localPosition = RockWallPositions[i];
                obj.transform.localEulerAngles = RockWallEuler[i];
                obj.transform.localScale = RockWallScale[i];

                if (obj.rigidbody != null)
                {
                    obj.rigidbody.Sleep();
                }
                obj.GetComponent<ZALDEFENSleepOnAwake>().ignoreSleep = false;
            }
            i++;
        }

        capsule.isEnabled = false;

        cracker.ClearSwap();
        StopAllCoroutines();
        StartCoroutine(WaitForAnimToPlay(""));
    }

    override public void End()
    {
        base.End();
        gameScore = 0;

        SoundManager.PauseAll();
        // startingPos is the local position the capsule captured in its own Start.
        capsule.transform.localPosition = capsule.startingPos;
        int i = 0;
        foreach (Transform obj in rockwallobjects)
        {
            if (!obj.transform.name.Contains("dino"))
            {
                obj.transform.localPosition = RockWallPositions[i];
                obj.transform.localEulerAngles = RockWallEuler[i];
                obj.transform.localScale = RockWallScale[i];
            }
            i++;
        }
    }

    override public void Pause()
    {
        base.Pause();
        SoundManager.PauseAll();
        // A near-zero time scale rather than zero; cracker.isPaused hides the overlay and blocks
        // restarts from OnAnimCompleted.
        Time.timeScale = 0.0001f;
        cracker.isPaused = true;
    }

    override public void Resume()
    {
        base.Resume();

        SoundManager.UnPause();

        if (gameComplete)
        {
            Create();
            return;
        }

        // Not yet accepted: rebuild, but still fall through to unpause the overlay and start the
        // forest loop at 0.05 volume.
        if (!isDoneInput)
        {
            Create();
        }

        cracker.isPaused = false;

        SoundManager.PlayClip("forest", true, 0.05f, 0);
    }

    protected void OnGUI()
    {
        if (isActive)
        {
            if (!isDoneInput)
            {
				QualaRenGUI.DrawInstructionTexture(instructionsTex);
            }
        }
    }
}
