/*
 * Stores a single scene name in a public field.
 */
using UnityEngine;

public class MenuNode : MonoBehaviour
{
    public string sceneName;
}
