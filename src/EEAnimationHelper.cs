/*
 * Looks up an AnimationState by exact name by enumerating an Animation component, and the first
 * match wins. It returns null for a null component or when no state matches; if enumeration
 * throws, the exception is logged and null is returned.
 */
using UnityEngine;

public class EEAnimationHelper
{
    public static AnimationState AnimStateForString(Animation fromComponent, string animName)
    {
        AnimationState toReturn = null;

        if(fromComponent != null)
        {
            try
            {
                foreach (AnimationState state in fromComponent)
                {
                    if(state.name == animName)
                    {
                        toReturn = state;
                        break;
                    }
                }
            }
            catch
            {
                Debug.Log("Failed to get anim state for "+animName);
            }
        }

        return toReturn;
    }
}
