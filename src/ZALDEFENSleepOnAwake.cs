/*
 * Puts the attached rigidbody to sleep on Awake, Start and destroy, and on enable unless
 * ignoreSleep is set. The first of FixedUpdate, Update or LateUpdate to run sleeps it once more,
 * and sleepAgain stops any further calls.
 */
using UnityEngine;

public class ZALDEFENSleepOnAwake : MonoBehaviour {

    private bool sleepAgain;
    private bool hasSlept;
    public bool ignoreSleep;
    void OnEnable()
    {
        if (!ignoreSleep)
        {
            rigidbody.Sleep();
        }
    }

    void OnDisable()
    {
    }

    void OnDestroy()
    {
        rigidbody.Sleep();
    }
    void Awake()
    {
        rigidbody.Sleep();
    }

    void Start()
    {

        rigidbody.Sleep();
    }

	void FixedUpdate () 
    {
        if (!sleepAgain)
        {
            rigidbody.Sleep();
            sleepAgain = true;
        }
	}

    void LateUpdate()
    {
        if (!sleepAgain)
        {
            rigidbody.Sleep();
            sleepAgain = true;
        }
    }

    void Update()
    {
        if (!sleepAgain)
        {
            rigidbody.Sleep();
            sleepAgain = true;
        }
    }
}
