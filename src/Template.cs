/*
 * Empty MonoBehaviour lifecycle skeleton: Start calls init, OnEnable and OnDisable call register
 * and unregister methods, and all of those bodies are empty.
 */
using UnityEngine;

public class Template : MonoBehaviour 
{
	void Update()
	{
	
	}
	
	void Start()
	{
	 	init();
	}
	
	void OnEnable()
	{
		registerListeners();
	}
	
	void OnDisable()
	{
		unregisterListeners();
	}
	
	void init()
	{
		
	}
	
	void registerListeners()
	{
		
	}
	
	void unregisterListeners()
	{
		
	}
}
