/*
 * Runs once at Awake. In the editor, or on a platform listed in AllowedPlatforms, it activates
 * AllowedGameObjects and deactivates DisallowedGameObjects; elsewhere it does the reverse. Then it
 * removes itself.
 */
using UnityEngine;

public class IBar_PlatformDeactivator : MonoBehaviour {

    public RuntimePlatform[] AllowedPlatforms;

    public GameObject[] AllowedGameObjects;
    public GameObject[] DisallowedGameObjects;
    
    void Awake() {

        bool gameObjectsToState = false;
        
        if (Application.isEditor) {
            gameObjectsToState = true;
        }
        else {
            for (int i = 0; i < AllowedPlatforms.Length; i++) {
                if (AllowedPlatforms[i] == Application.platform) {
                    gameObjectsToState = true;
                    break;
                }
            }

        }

        TurnGameObjectsToState(AllowedGameObjects, gameObjectsToState);
        TurnGameObjectsToState(DisallowedGameObjects, !gameObjectsToState);

        // Destroying only this component leaves its GameObject and the toggled objects in place.
        Destroy(this);

    }

    static void TurnGameObjectsToState(GameObject[] objs, bool toState) {
        // Null arrays and null entries are skipped.
        if (objs == null) { return; }

        for (int i = 0; i < objs.Length; i++) {
            GameObject currGO = objs[i]; 
            if(currGO != null) {
                currGO.SetActive(toState);
            }
        }

    }
	
}
