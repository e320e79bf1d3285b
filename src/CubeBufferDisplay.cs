/*
 * Drives a cube progress display for the buffer base class. Percentage updates rescale a
 * foreground transform, and start and finish run material colour sequences on each assigned
 * changer. Finishing plays the particles at most once per start. The started flag links
 * StartBufferLogic to FinishBufferLogic, and reset reuses the finish path.
 */
using UnityEngine;

/// <summary>
/// Example buffer that scales a cube to match percentages
/// </summary>
public class CubeBufferDisplay : MonoBuffer {

    public Vector3 BufferSliderMinScale = new Vector3(0.0f, 1.0f, 1.0f);
    public Vector3 BufferSliderMaxScale = new Vector3(1.0f, 1.0f, 1.0f);
    public bool FinishWhenComplete;
    public Transform BufferSliderForeground;
    public MaterialColorChanger_ZALDEFENEdit[] MaterialChangers;
    public ParticleSystem FinishParticles;

    private bool started = false;

    protected override void OnBufferPercentageUpdatedLogic()
    {
        //-- Display the buffer percentage
        if(BufferSliderForeground != null)
        {
            // Lerp clamps the percentage to 0..1, so with the default scales 0.25 gives (0.25, 1,
            // 1) and any value above 1 stays at the max scale.
            Vector3 percentageScale = Vector3.Lerp(BufferSliderMinScale, BufferSliderMaxScale, bufferPercentage);
            BufferSliderForeground.localScale = percentageScale;
        }

        //-- If the setting is set to finish the buffer automatically when at 100%
        if(FinishWhenComplete && bufferPercentage >= 1.0f)
        {
            FinishBuffer();
        }
    }

    protected override void StartBufferLogic()
    {
        //-- Change the cube material color
        if(MaterialChangers != null)
        {
            foreach(MaterialColorChanger_ZALDEFENEdit changer in MaterialChangers)
            {
                if(changer != null)
                {
                    changer.StartSequence(true, MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType.AtColor2, true);
                }
            }
        }

        started = true;
    }

    protected override void FinishBufferLogic()
    {
        if(MaterialChangers != null)
        {
            foreach(MaterialColorChanger_ZALDEFENEdit changer in MaterialChangers)
            {
                if(changer != null)
                {
                    changer.StartSequence(false, MaterialColorChanger_ZALDEFENEdit.MaterialColorChangeStopType.AtColor1, true);
                }
            }
        }

        // started is set only in StartBufferLogic. A finish or reset with no start before it still
        // resets the colours but plays no particles, and a second finish after one start plays
        // nothing more.
        if(started)
        {
            if(FinishParticles != null)
            {
                FinishParticles.Play();
            }

            started = false;
        }
    }

    protected override void ResetBufferLogic()
    {
        //-- Reusing end logic for now...
        FinishBufferLogic();
    }
}
