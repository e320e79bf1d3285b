/*
 * Runs coroutines through a lazily obtained MonoBehaviour singleton. SharedInstance first searches
 * the scene and otherwise creates a GameObject named "CoroutinePerformer.Singleton". TestCoroutine
 * instead drives an enumerator to its end synchronously within one call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CoroutinePerformer : MonoBehaviour
{
    static CoroutinePerformer instance;

    public static CoroutinePerformer SharedInstance
    {
        get {
            if(instance == null)
            {
                instance = FindObjectOfType(typeof(CoroutinePerformer)) as CoroutinePerformer;
                
                if(instance == null)
                {
                    instance = new GameObject(typeof(CoroutinePerformer).Name+".Singleton").AddComponent<CoroutinePerformer>();
                }
            }
            
            return instance;
        }
    }

    public void PerformCoroutine(IEnumerator func)
    {
        StartCoroutine(func);
    }

    public void TestCoroutine(IEnumerator func)
    {
        // Yielded values are ignored, so waits such as WaitForSeconds do not delay anything here.
        while(func.MoveNext()){}
    }
}
