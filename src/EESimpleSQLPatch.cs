using UnityEngine;
using SimpleSQL;

public class EESimpleSQLPatch : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		Debug.Log("EESimpleSQLPatch.Awake().Start");
		SimpleSQLManager manager = this.gameObject.GetComponent(typeof(SimpleSQLManager)) as SimpleSQLManager;
		if (manager == null)
		{
			return;
		}
		// setup some stuff here that we believe will help the EESimpleSQLPatch system

		string workingName = string.IsNullOrEmpty(manager.workingName)?"db.bytes":manager.workingName;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// into cache folder One level up, who's name is the workingname
			string directory = "../Library/Caches/";

			workingName = directory + workingName;

		}

		manager.workingName = workingName;
		Debug.Log("EESimpleSQLPatch.Awake().Finish: " + manager.workingName);
	}
	
	void OnEnable()
	{
	}
	
}
