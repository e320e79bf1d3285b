/*
 * Writes a record object into storage through the EEDBRecord<T> API, found at runtime by
 * reflection. UpdateOrInsert looks the object up by its id, then saves it, deletes it or leaves it
 * alone. The choice depends on whether the row exists and whether the object's deleted property
 * equals 1. ShouldDelete supplies that flag and turns any reflection or cast failure into false.
 */
using System;
using System.Reflection;

using UnityEngine;

public class EEDecoder_SimpleSQL : EEDecoder {

	private bool inited = false;

	void Update () {
	
	}

	// Use this for initialization
	void Start () {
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
	
	public void init()
	{
		if (!inited)
		{
			inited = true;
		}
	}
	
	void registerListeners()
	{
	}
	
	void unregisterListeners()
	{
	}
	
	public override void UpdateOrInsert ( object obj ) {

		if (obj == null)
		{
			return;

		}

		Type objType = obj.GetType();
		// For an object of type Foo this builds "EEDBRecord`1[Foo]", the runtime name of the
		// closed generic EEDBRecord<Foo>; objects not derived from that type are ignored.
		string recordBaseName = string.Format("EEDBRecord`1[{0}]",objType.ToString());
		Type recordBaseType = Type.GetType(recordBaseName);

		if (recordBaseType == null || !objType.IsSubclassOf(recordBaseType))
		{
			return;
		}
		
		PropertyInfo propInfoId = obj.GetType().GetProperty("id", BindingFlags.Instance | BindingFlags.Public);
		MethodInfo getIdMethod = propInfoId.GetGetMethod();
		object id = getIdMethod.Invoke(obj, null);
		
		MethodInfo findMethod = recordBaseType.GetMethod("Find", new Type[]{typeof(int),typeof(string)});
		if (findMethod == null)
		{
			return;
		}
		// Calls Find(id, "id") on the record base type; a non-null result means a row with this id
		// already exists.
		object existing = findMethod.Invoke(obj,new object[] {id,"id"});

		// Outcomes: found and deleted removes the row; found and not deleted saves over it;
		// missing and not deleted saves it as new; missing and deleted does nothing.
		bool shouldDelete = ShouldDelete(obj);
		
		if (existing != null)
		{
			// found the thing, must update
			if (shouldDelete)
			{
				MethodInfo deleteMethod = recordBaseType.GetMethod("Delete",new Type[]{typeof(int),typeof(string)});
				if (deleteMethod == null)
				{
					return;
				}
				deleteMethod.Invoke(obj,new object[] {id,"id"});
			}
			else
			{
				MethodInfo saveMethod = objType.GetMethod("Save");
				if (saveMethod == null)
				{
					return;
				}
				saveMethod.Invoke(obj,null);
			}
		}
		else
		{
							// didn't find it, insert here
			if (!shouldDelete)
			{
				MethodInfo saveMethod = objType.GetMethod("Save");
				if (saveMethod == null)
				{
					return;
				}
				saveMethod.Invoke(obj,null);
			}
		}
	}
	public override void Decode ( object content ) {
		if (content == null)
		{
			return;
		}
	}

	private bool ShouldDelete(object obj)
	{
		try
		{
			PropertyInfo propInfoDeleted = obj.GetType().GetProperty("deleted", BindingFlags.Instance | BindingFlags.Public);
			if (propInfoDeleted != null)
			{
				MethodInfo getDeletedMethod = propInfoDeleted.GetGetMethod();
				object deleted = getDeletedMethod.Invoke(obj, null);
				// The unboxing cast needs the property to be an int; any other type throws, is
				// logged below, and the record is treated as not deleted.
				if (deleted != null && (int)deleted == 1)
				{
					return true;
				}
			}
		}
		catch (Exception e)
		{
			Debug.Log ("Failed deletion check: "+e.Message);
		}
		
		return false;
	}
}
