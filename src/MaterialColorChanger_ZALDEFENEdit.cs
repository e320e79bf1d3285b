/*
 * Animates a material colour property on a renderer back and forth between Color1 and Color2 in a
 * coroutine. StartSequence picks the material and a starting point. LerpLogic then advances a 0–1
 * blend by RatePerSecond each frame, flips direction at each end and stops at the end chosen by
 * the current stop type. StopSequence only changes the stop type that the running loop reads,
 * while SetColorAndStopSequence halts the loop and sets a fixed blend. OnEnable falls back to this
 * object's renderer and starts either a one-shot or the last direction and stop type.
 */
using UnityEngine;
using System.Collections;

public class MaterialColorChanger_ZALDEFENEdit : MonoBehaviour
{
    public enum MaterialColorChangeStopType
    {
        DontStop, Immediately, AtColor1, AtColor2, AtColor1Or2,
    }

    public Renderer RendererToChange;

    /// <summary>
    /// When true, every object sharing the material changes colour. When false, Renderer.material
    /// gives this renderer its own material instance.
    /// </summary>
    public bool UseSharedMaterial = false;
    public string PropertyName = "_Color";

    public bool ActivateOnEnable = true;
    public bool PerformOneShotOnEnable = false;
    public Color Color1 = Color.white;
    public Color Color2 = Color.white;
    public float RatePerSecond = 1.0f;

    /// <summary>
    /// Seconds at the start of each sequence during which the blend is held at 0.
    /// </summary>
    public float StartingDelay = 0;

    /// <summary>
    /// The last stop type and direction, reused when OnEnable restarts a non-one-shot sequence.
    /// LerpLogic updates movingForwards each time it flips.
    /// </summary>
    private MaterialColorChangeStopType currentStopBehaviour;
    private bool movingForwards = false;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        // The renderer is filled in on enable so that the default targets this object's renderer;
        // an assigned renderer is kept.
        if( RendererToChange == null )
        {
            RendererToChange = renderer;
        }

        if( ActivateOnEnable )
        {
            if( PerformOneShotOnEnable )
            {
                PerformOneShot();
            }
            else
            {
                StartSequence( movingForwards, currentStopBehaviour );
            }
        }
    }

    static void SetColorOfMaterial( Material mat, string withPropertyName, Color toColor )
    {
        if( mat != null )
        {
            mat.SetColor( withPropertyName, toColor );
        }
    }

    public void StartSequence( bool shouldmoveforwards = true, MaterialColorChangeStopType stopType = MaterialColorChangeStopType.DontStop, bool fromCurrentAlpha = true )
    {
        if( RendererToChange != null )
        {
            Material mat = GetRendererToChangesMaterial();

            if( mat != null )
            {
                // Only one loop runs at a time, so a new start cancels any previous loop.
                StopAllCoroutines();

                // The starting blend comes from the current colour's alpha, not from its position
                // between Color1 and Color2. One-shots pass false and so start from 0.
                float startVal = fromCurrentAlpha ? mat.GetColor(PropertyName).a : 0;

                currentStopBehaviour = stopType;

                StartCoroutine( LerpLogic( mat, startVal, shouldmoveforwards ) );
            }
        }
    }

    IEnumerator LerpLogic( Material toChange, float startVal, bool startForwards )
    {
        // These two steps fold the start into the 0–1 range. For example, -2.3 becomes 2.3 and
        // then 0.3, while exactly 1 is kept as 1.
        startVal = Mathf.Abs( startVal );
        startVal = startVal > 1 ? startVal - Mathf.FloorToInt( startVal ) : startVal;

        movingForwards = startForwards;
        bool continueLerping = true;
        float lerpVal = startVal;
        float delay = StartingDelay;

        while( continueLerping )
        {
            // The increment runs before the delay check, so during the delay the value is reset to
            // 0 on every frame.
            lerpVal += Time.deltaTime * RatePerSecond;

            if( delay > 0 )
            {
                lerpVal = 0;
                delay -= Time.deltaTime;
            }

            // When moving backwards the blend is mirrored, so the colour runs from Color2 toward
            // Color1.
            float alphaToSet = movingForwards ? lerpVal : 1.0f - lerpVal;
            SetColorOfMaterial( toChange, PropertyName, Color.Lerp( Color1, Color2, alphaToSet ) );

            // Example with RatePerSecond 1: at 0.98, a 0.05 s frame gives 1.03. That step is drawn
            // with the blend clamped to the end colour, then the value becomes 0.03 and the
            // direction reverses.
            if( lerpVal > 1.0f )
            {
                lerpVal -= 1.0f;
                movingForwards = !movingForwards;

                // These checks use the direction after the flip. Forwards now means the pass just
                // ended at Color1, and backwards means it ended at Color2.
                if( currentStopBehaviour == MaterialColorChangeStopType.AtColor1Or2 )
                {
                    continueLerping = false;
                }
                else if( currentStopBehaviour == MaterialColorChangeStopType.AtColor1 && movingForwards )
                {
                    continueLerping = false;
                }
                else if( currentStopBehaviour == MaterialColorChangeStopType.AtColor2 && !movingForwards )
                {
                    continueLerping = false;
                }
            }

            // Immediately is checked after the yield. A sequence started with Immediately still
            // draws one step, while StopSequence(Immediately) ends the loop at its next resume
            // without drawing again.
            yield return new WaitForEndOfFrame();

            if( currentStopBehaviour == MaterialColorChangeStopType.Immediately )
            {
                continueLerping = false;
            }
        }
    }

    public void StopSequence( MaterialColorChangeStopType howToStop )
    {
        currentStopBehaviour = howToStop;
    }

    /// <summary>
    /// A blend of 0 gives Color1 and 1 gives Color2; Color.Lerp clamps values outside 0–1.
    /// </summary>
    public void SetColorAndStopSequence( float toLerpVal )
    {
        StopAllCoroutines();

        SetColorOfMaterial( GetRendererToChangesMaterial(), PropertyName, Color.Lerp( Color1, Color2, toLerpVal ) );
    }

    public void ResetSequence()
    {
        SetColorAndStopSequence( 0 );
    }

    /// <summary>
    /// One-shots always start from blend 0. Forwards runs from Color1 to Color2 and stops there,
    /// and backwards starts at Color2 and stops at Color1, both after any StartingDelay.
    /// </summary>
    public void PerformOneShot( bool forwards = true )
    {
        if( forwards )
        {
            StartSequence( true, MaterialColorChangeStopType.AtColor2, false );
        }
        else
        {
            StartSequence( false, MaterialColorChangeStopType.AtColor1, false );
        }
    }



    Material GetRendererToChangesMaterial()
    {
        if( RendererToChange != null )
        {
            return UseSharedMaterial ? RendererToChange.sharedMaterial : RendererToChange.material;
        }

        return null;
    }
}
