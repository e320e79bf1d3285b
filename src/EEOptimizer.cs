/*
 * Forces a full garbage collection on every 30th frame, such as frames 30, 60 and 90, which is
 * about once a second at 30 frames per second.
 */
using UnityEngine;
using System;

public class EEOptimizer : MonoBehaviour
{
	void Start()
	{
		// Grow the managed heap once up front by allocating and releasing 1 MB
		object[] blocks = new object[1024];
		for( int i = 0; i < 1024; i++ )
		{
			blocks[i] = new byte[1024];
		}
		blocks = null;
	}
	
	void Update()
	{
		if( Time.frameCount % 30 == 0 )
		{
			GC.Collect();
		}
	}
	
	void OnGUI()
	{
	}
}
