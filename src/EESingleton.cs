/*
 * Lazily builds one T with new T() on the first read of SharedInstance and calls InitSingleton on
 * it once. Every later read returns that same object, typed as interface I.
 */
using UnityEngine;

public abstract class EESingleton<T, I> where T : EESingleton<T, I>, I, new()
{
	protected EESingleton() {} // protect this constructor, so only the constructors T can have will be used from your child classes
	
	private static T Instance = null; // always initialize to NULL
	
	public static I SharedInstance
	{
		get
		{
			if( Instance == null )
			{
				Instance = new T();
				Instance.InitSingleton();
			}
			
			return Instance;
		}
	}
	
	// Can be implemented in subclasses, used the way a constructor would be used. NOTE: do not call base.InitSingleton()
	public virtual void InitSingleton() {}
}
