/*
 * Controls a thrown ball from aiming to removal. Before launch the ball has no Rigidbody, and it
 * shows a pointing arrow after 0.75 seconds. Launch adds the body, pushes it, and starts the trail
 * and a ten-second limit. Each LateUpdate moves the shadow under the ball and fades it with
 * height. It also queues the ball for removal when the limit passes, or once the ball has touched
 * ground and its x and y speeds are both below 4.
 */
using System;
using UnityEngine;

public class BallScript : MonoBehaviour {

	public GameObject ballShadow;
	private float killTime;
	private bool hasGroundTouched;
	private Transform shadowTrans;
	private Vector3 shadowRot = new Vector3 (90f, 0, 0);
	private Vector3 shadowScaling = new Vector3 (1, 1, 1);
    private Color ballShadowColor = new Color();
	private Vector3 shadowPos;
	private Material ballShadowMat;
    public GameObject pointingArrow;
	private bool queuedForKill;
    public bool ballPointHasBeenCounted;
	private bool speedTestDelay;

	public TrailRenderer _trail;

    private float startTime;
   
    private int killCounter = 20;

    private bool launched;


	public AudioClip[] ballBounceSounds;

	 void Awake() {
		_trail.enabled = false;
		shadowTrans = ballShadow.transform;
		ballShadowMat = ballShadow.renderer.material;
        startTime = Time.time;
        pointingArrow.SetActive(false);
	}

    public void launch(Vector3 direction) {
        launched = true;
        _trail.enabled = true;
        // The body is added only here, so the rigidbody reads in LateUpdate happen only after
        // launch.
        Rigidbody body = gameObject.AddComponent<Rigidbody>();

        body.AddForceAtPosition(direction, transform.position);
        body.mass = 0.46f;

        killTime = Time.time + 10f;
        pointingArrow.SetActive(false);
    }



	public void groundTouched() {
		hasGroundTouched = true;

		int selected = UnityEngine.Random.Range (0, ballBounceSounds.Length);
        SoundManager.PlayClip("bounce_" + selected.ToString(), false, 1f, 0f);
	}

	public void queueForKill() {
        // Calls before launch are ignored.
        if (launched)
        {
            if (!queuedForKill)
            {
                queuedForKill = true;
            }
        }
	}


	private void manageShadow() {
		shadowPos.x = transform.position.x;
		shadowPos.y = transform.position.y;
		shadowPos.z = -3.48f;

		// Alpha falls as local z rises. For example, z = 5 gives 0.5, and the result is clamped to
		// 0.05–0.7, so z = 0 gives 0.7.
		float newScale = 1 - transform.localPosition.z / 10;

		if(newScale < 0.05f) {
			newScale = 0.05f;
		} 
		
		if(newScale > 0.7f){
			newScale = 0.7f;
		} 

		shadowScaling.x = shadowScaling.z = shadowScaling.y = newScale;
		ballShadow.transform.eulerAngles = shadowRot;
		ballShadowColor.a = newScale;
		ballShadowMat.color = ballShadowColor;


		ballShadow.transform.position = shadowPos;
	}

	void LateUpdate() {
		manageShadow();

		if(queuedForKill){
			killCounter--;
			// killCounter starts at 20, so a queued ball is removed on the 20th frame after
			// queueing.
			if(killCounter < 1){
				kill();
			}
		} else {

            if (launched)
            {
                if (Time.time > killTime)
                {
                    queueForKill();
                }

                if (hasGroundTouched)
                {
                    if (Mathf.Abs(rigidbody.velocity.y) < 4)
                    {
                        if (Mathf.Abs(rigidbody.velocity.x) < 4)
                        {
                            queueForKill();
                        }
                    }
                }
            }
            else
            {
                if (Time.time > startTime + 0.75f)
                {
                    pointingArrow.SetActive(true);
                }
            }
		} 

	}

	public void kill() {
		GameObject deathObj = (GameObject)Instantiate(Resources.Load("BallDeath"));
		deathObj.transform.position = transform.position;
		
		Destroy (gameObject);
	}

    /// <summary>
    /// Returns true only on the first call, so a net hit counts once per ball.
    /// </summary>
    public bool testBallAndNetCollsion() {
        if (!ballPointHasBeenCounted)
        {
            ballPointHasBeenCounted = true;
            return true;
        }
        {
            return false;
        }
    }
}
