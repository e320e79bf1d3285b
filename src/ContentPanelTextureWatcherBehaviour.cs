/*
 * Keeps a renderer's scale matched to the aspect ratio of its material's main texture, fitted
 * inside MaxScale. Each LateUpdate runs CheckRenderer, which returns early while the renderer, its
 * material or the texture is missing or the renderer is disabled. When the texture's size differs
 * from the one last seen, it stores the new size and calls UpdateRendererScale.
 */
using UnityEngine;

public class ContentPanelTextureWatcherBehaviour : MonoBehaviour
{
    public Renderer RendererToWatch;
    public Vector3 MaxScale = new Vector3(0.9f, 0.6f, 1.0f);
    /// <summary>
    /// Last texture size seen. Both start at 0, so the first texture found triggers a rescale.
    /// </summary>
    private int prevTexWidth;
    private int prevTexHeight;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void LateUpdate()
    {
        CheckRenderer();
    }

    private void CheckRenderer()
    {
        if(RendererToWatch == null)
        {
            return;
        }

        if(RendererToWatch.enabled == false)
        {
            return;
        }

        Material mat = RendererToWatch.material;
        if(mat == null)
        {
            return;
        }

        Texture tex = mat.mainTexture;
        if(tex == null)
        {
            return;
        }

        if (prevTexWidth != tex.width || prevTexHeight != tex.height)
        {
            prevTexWidth = tex.width;
            prevTexHeight = tex.height;

            UpdateRendererScale(new Vector2(prevTexWidth, prevTexHeight));
        }
    }

    private void UpdateRendererScale(Vector2 texScale)
    {
        Transform rendererTransform = RendererToWatch.transform;

        // Start from the maximum scale
        Vector3 targetScale = MaxScale;

        // Modify the aspect if needed
        Vector3 newScale = targetScale;

        float targetAR = targetScale.x / targetScale.y;
        float texAr = texScale.x / texScale.y;
        // Example with MaxScale 0.9 x 0.6 (ratio 1.5): a 1920x1080 texture (ratio about 1.78) is
        // wider, so x stays 0.9 and y becomes 0.9 / 1.78, about 0.51. A square texture is not
        // wider, so y stays 0.6 and x becomes 0.6 * 1 = 0.6.
        bool wider = Mathf.Abs(texAr) > Mathf.Abs(targetAR);

        if (wider)
        {
            newScale.x = targetScale.x;
            newScale.y = targetScale.x / texAr;
        }
        else
        {
            newScale.x = targetScale.y * texAr;
            newScale.y = targetScale.y;
        }

        // z is taken from MaxScale.z unchanged, since only x and y are recomputed.
        rendererTransform.localScale = newScale;
    }
}
