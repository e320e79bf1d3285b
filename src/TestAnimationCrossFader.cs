/*
 * Debug keys for blending animations. R cross-fades to Animation1 over Anim1Speed seconds. T and Y
 * queue cross-fades to Animation2 and Animation3 that start after the current clip, and both use
 * Anim2Speed.
 */
using UnityEngine;

public class TestAnimationCrossFader : MonoBehaviour
{
    public Animation animationToEdit;
    public string Animation1;
    public string Animation2;
    public string Animation3;
    public float Anim1Speed =  0.3f;
    public float Anim2Speed = 0.3f;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            animationToEdit.CrossFade(Animation1,Anim1Speed);
        }
        if (Input.GetKeyDown(KeyCode.T))
        {
            animationToEdit.CrossFadeQueued(Animation2,Anim2Speed);
        }
        if (Input.GetKeyDown(KeyCode.Y))
        {
            animationToEdit.CrossFadeQueued(Animation3,Anim2Speed);
        }
    }
}
