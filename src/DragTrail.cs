/*
 * Draws a line from the point where a drag began to the object's current position. The line is
 * hidden until OnDragBegin and hidden again at OnDragEnd.
 */
using UnityEngine;

public class DragTrail : MonoBehaviour
{
    public LineRenderer lineRendererPrefab;
    private LineRenderer lineRenderer;

    void Start()
    {
        lineRenderer = Instantiate(lineRendererPrefab, transform.position, transform.rotation) as LineRenderer;
        lineRenderer.transform.parent = transform;
        lineRenderer.enabled = false;
    }

    void OnDragBegin()
    {
        lineRenderer.enabled = true;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);
        // The line narrows from the object's x scale at the moving end down to 0.01 at the start
        // point.
        lineRenderer.SetWidth(0.01f, transform.localScale.x);
    }

    void OnDragEnd()
    {
        lineRenderer.enabled = false;
    }

    void Update()
    {
        if (lineRenderer.enabled)
        {
            // Only the far end moves, so the start stays pinned where the drag began.
            lineRenderer.SetPosition(1, transform.position);
        }
    }
}
