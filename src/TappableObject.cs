/*
 * Base class for tap targets. The required BoxCollider gives raycasts something to hit.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TappableObject : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Perform()
    {
    }
}
