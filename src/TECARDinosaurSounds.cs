/*
 * Passes the given clip name to SoundManager.PlayClip with fixed settings.
 */
using UnityEngine;

public class TECARDinosaurSounds : MonoBehaviour {

    void PlaySound(string name)
    {
        SoundManager.PlayClip(name, false, 1f, 0f);
    }
}
