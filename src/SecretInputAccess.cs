/*
 * In enterprise builds only, watches for a three-finger touch where the first finger lies in rect1
 * and the second and third lie in rect2. On a match it turns preview on, saves the setting in
 * PlayerPrefs, resets all sync times and plays the unlock sound. Once preview is on, the check
 * returns at once.
 */
using UnityEngine;

public class SecretInputAccess : MonoBehaviour {
	public bool hasJustUnlocked;
	void Update () {
		if(AppSettings.IsEnterprise) {
			CheckInput();
		}
	}
	
	public void CheckInput() {
		if(AppSettings.IsPreviewEnabled)
			return;
		
		if(Input.touchCount == 0) {
			hasJustUnlocked = false;
		}
		// hasJustUnlocked stays set until every finger lifts, so one held gesture unlocks only
		// once.
		if(!hasJustUnlocked) {
			if(Input.touchCount >= 3) {
				Rect rect1 = DI_GUI.Calculation.CalculateDIRect(new Rect(0,0,0.07f,1), DI_GUI.RatioType.XScaleDominant, 1f, new Vector2(0,0), Vector2.zero);
			Rect rect2 = DI_GUI.Calculation.CalculateDIRect(new Rect(1,1,0.23f,1), DI_GUI.RatioType.XScaleDominant, 1f, new Vector2(1,1), Vector2.zero);
			Debug.Log(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y) +" | "+ new Vector2(Input.touches[1].position.x, Screen.height - Input.touches[1].position.y));
			
			// Touch y is flipped with Screen.height because Unity touch positions are measured
			// from the bottom edge.
			if(rect1.Contains(new Vector2(Input.touches[0].position.x, Screen.height - Input.touches[0].position.y))) {
				if(rect2.Contains(new Vector2(Input.touches[1].position.x, Screen.height - Input.touches[1].position.y))) {
					if(rect2.Contains(new Vector2(Input.touches[2].position.x, Screen.height - Input.touches[2].position.y))) {
						
						AppSettings.IsPreviewEnabled = true;
				PlayerPrefs.SetInt("previewEnabled", 1);
				EEDBSync sync = GameObject.Find("EEDBSyncTest").GetComponent<EEDBSync>();
				
				EEDBSync.ResetAllLastSyncTimes();
				
				SoundManager.PlayClip("unlock", false, 1, 0);
				
				hasJustUnlocked = true;
					}
				}
			}
			
			}
		}
		
		
	}
}
