using UnityEngine;

public class IbarIdleController : MonoBehaviour
{

    public float idleTimer;
    public float idleTimerMax;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		idleTimer +=1 * Time.deltaTime;
		if (idleTimer > idleTimerMax)
		{
			idleTimer = 0;
			gameObject.SendMessage("OnIdle",SendMessageOptions.DontRequireReceiver);
		}
	}

	void InteruptIdle()
	{
		idleTimer = 0;
	}
}
