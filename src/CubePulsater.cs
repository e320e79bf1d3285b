/*
 * While the pulse flag is on, each frame blends the material's _TintColor between col and aimCol
 * along a sine wave advanced by speed; EnablePulse and DisablePulse only flip that flag.
 */
using UnityEngine;

public class CubePulsater : MonoBehaviour
{

    public float speed = 3f;

    public GameObject cubeMaterial;
    public bool enabled;
    public Color col;
    public Color aimCol;
    float timerCol;
    Color matCol;
    public string materialProperty;
    // Use this for initialization
    void Start()
    {
        matCol = cubeMaterial.renderer.material.GetColor("_TintColor");

    }

    // Update is called once per frame
    void Update()
    {
        if (enabled)
        {
            // Lerp clamps its factor to 0..1, so for the half of each sine cycle that is negative
            // the tint rests on col.
            matCol = Color.Lerp(col, aimCol, Mathf.Sin(timerCol));
            timerCol += Time.deltaTime * speed;
            cubeMaterial.renderer.material.SetColor("_TintColor", matCol);
        }
    }

    void EnablePulse()
    {
        enabled = true;
    }
    void DisablePulse()
    {
        enabled = false;
    }
}
