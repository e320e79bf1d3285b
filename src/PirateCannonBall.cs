using UnityEngine;

public class PirateCannonBall : MonoBehaviour
{
	public GameObject hitParticle;
	public GameObject missParticleWater;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnCollisionEnter (Collision col)
	{
		//if we contact the water, just destroy it
		if(col.transform.name == "Water")
		{
			if(col.contacts.Length > 0)
			{
				GameObject splashPart = Instantiate(missParticleWater, col.contacts[0].point, Quaternion.identity) as GameObject;
				splashPart.transform.parent = transform.parent;
			}	
			
			Destroy (gameObject);
			return;
			
		}
		
		//if we are hitting the ship, play the sound accordingly
		if(col.transform.name.Contains("ship"))
		{
			SoundManager.PlayClip("ship_crash");
		}
		//otherwise play a random argh sound effect
		else
		{
			int rand = Random.Range(0, 10);
			if(rand > 5)
			{
				SoundManager.PlayClip("argh");
			}
		}
		



		//Otherwise, lets look for the PirateShip component. It will be unique. 
		PirateShip pirateShip = col.gameObject.GetComponent<PirateShip>();
		
		// If we have found it, LETS SINK THIS BASTARD
		if(pirateShip != null)
		{
			//sink it, once
			if(!pirateShip.isShipSunk)
			{
				pirateShip.SinkShip();
			}
			
			//load in the sparks at contact point and then destroy
			if(col.contacts.Length > 0)
			{
				Instantiate(hitParticle, col.contacts[0].point, Quaternion.identity);
			}
			Destroy(gameObject);
		}

	}
	
}
