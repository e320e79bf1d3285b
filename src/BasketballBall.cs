/*
 * Shows the ball faded until it is thrown. Once thrown, it asks the app for a new ball and
 * destroys itself after TimeToDie seconds or when it touches an object named Kill; any other
 * collision plays a bounce sound.
 */
using UnityEngine;

public class BasketballBall : MonoBehaviour 
{
	private float Timer;
	public float TimeToDie = 4.0f;
	public bool bThrown = false;
	
	// Use this for initialization
	void Start () 
	{
		renderer.material.color = new Color(1,1,1,0.4f);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(bThrown == true)
		{
			renderer.material.color = new Color (1,1,1,1);
			// Timer only runs once the ball is thrown, so an unthrown ball never expires.
			Timer+= 1.0f*Time.deltaTime;
			if(Timer > TimeToDie)
			{
				ZALDEFENBasketball_App app = FindObjectOfType(typeof(ZALDEFENBasketball_App)) as ZALDEFENBasketball_App;
				app.NewBall();
				Destroy(this.gameObject);
			}
		}
	}
	
	void OnCollisionEnter(Collision col)
	{
		if(col.transform.name == "Kill")
		{
			ZALDEFENBasketball_App app = FindObjectOfType(typeof(ZALDEFENBasketball_App)) as ZALDEFENBasketball_App;
			app.NewBall();
			Destroy (this.gameObject);
		}
		else
		{
			SoundManager.PlayClip("basketballbounce", false, 0.8f, 0.0f);
		}
	}
}
