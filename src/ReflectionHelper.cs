/*
 * Type-checking helpers plus console dumps of a type's reflected members. InstanceIsOfType decides
 * whether an object is exactly a given class or derives from it, and GetAlternativeInstanceClass
 * casts into an out parameter only when that check passes. In the debug family, DebugAll runs five
 * DebugAllX methods. Each logs an error-level header and then calls its single-category dumper
 * once for each public/non-public and static/instance pairing. The dumper logs the pairing at
 * warning level and each member at normal level.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

public class ReflectionHelper
{
	/// <summary>
	/// A null instance or a null type gives false; checkIfSubclass false accepts only an exact type
	/// match.
	/// </summary>
	public static bool InstanceIsOfType(object instance, Type typeToCheck, bool checkIfSubclass = true)
	{
		bool returnVal = false;
		
		if (instance != null)
		{
			if (typeToCheck != null)
			{
				
				Type instanceType = instance.GetType();
				// Checked first because IsSubclassOf returns false when both types are the same.
				if (instanceType == typeToCheck)
				{
					returnVal = true;
				}
				else
				{
					if (checkIfSubclass)
					{
						// IsSubclassOf follows base classes only, so a type that merely implements
						// typeToCheck as an interface gives false.
						if (instanceType.IsSubclassOf(typeToCheck))
						{
							returnVal = true;	
						}
					}
				}
			}
		}
		return returnVal;
	}
	
	
	
	/// <summary>
	/// Returns false and leaves the default of T (null for reference types) when instance is null
	/// or neither T nor derived from it; otherwise casts it into the out parameter.
	/// </summary>
	public static bool GetAlternativeInstanceClass<T>(object instance, out T alternativeTypeInstance)
	{
		alternativeTypeInstance = default(T);
		if (InstanceIsOfType(instance, typeof(T), true))
		{
			alternativeTypeInstance = (T) instance;
			return true;
		}
		return false;
		
	}
	
	
	
	
	
	
    #region DEBUG REFLECTION
    /// <summary>
    /// Logs constructors, methods, members, fields and properties of onType in that order.
    /// </summary>
    public static void DebugAll(Type onType)
    {
		DebugAllConstructors(onType);
        DebugAllMethods(onType);
        DebugAllMembers(onType);
		DebugAllFields(onType);
        DebugAllProperties(onType);
    }
	
	
	public static void DebugAllMethods(Type onType)
	{
		// A null type is logged as <NULL>, and nothing else follows.
		Debug.LogError("DebugAllMethods: " + ((onType != null) ? onType.ToString() : "<NULL>"));
		if (onType != null)
		{
			// Reflection returns nothing unless the flags name Public or NonPublic and also Static
			// or Instance, hence four calls to cover every pairing.
			DebugMethods(onType, (BindingFlags.Public | BindingFlags.Static), "Public Static");
            DebugMethods(onType, (BindingFlags.Public | BindingFlags.Instance), "Public Instance");
            DebugMethods(onType, (BindingFlags.NonPublic | BindingFlags.Static), "NonPublic Static");
			DebugMethods(onType, (BindingFlags.NonPublic | BindingFlags.Instance), "NonPublic Instance");
		}
	}
	
    public static void DebugAllConstructors(Type onType)
    {
		Debug.LogError("DebugAllConstructors: " + ((onType != null) ? onType.ToString() : "<NULL>"));
		if (onType != null)
		{
			DebugConstructors(onType, (BindingFlags.Public | BindingFlags.Static), "Public Static");
			DebugConstructors(onType, (BindingFlags.Public | BindingFlags.Instance), "Public Instance");
			DebugConstructors(onType, (BindingFlags.NonPublic | BindingFlags.Static), "NonPublic Static");
			DebugConstructors(onType, (BindingFlags.NonPublic | BindingFlags.Instance), "NonPublic Instance");
		}
	}	
	
	public static void DebugAllProperties(Type onType)
	{
		Debug.LogError("DebugAllProperties: " + ((onType != null) ? onType.ToString() : "<NULL>"));
		if (onType != null)
		{
			DebugProperties(onType, (BindingFlags.Public | BindingFlags.Static), "Public Static");
			DebugProperties(onType, (BindingFlags.Public | BindingFlags.Instance), "Public Instance");
			DebugProperties(onType, (BindingFlags.NonPublic | BindingFlags.Static), "NonPublic Static");
			DebugProperties(onType, (BindingFlags.NonPublic | BindingFlags.Instance), "NonPublic Instance");
		}
	}	
	
	public static void DebugAllFields(Type onType)
	{
		Debug.LogError("DebugAllFields: " + ((onType != null) ? onType.ToString() : "<NULL>"));
		if (onType != null)
		{
			DebugFields(onType, (BindingFlags.Public | BindingFlags.Static), "Public Static");
			DebugFields(onType, (BindingFlags.Public | BindingFlags.Instance), "Public Instance");
			DebugFields(onType, (BindingFlags.NonPublic | BindingFlags.Static), "NonPublic Static");
			DebugFields(onType, (BindingFlags.NonPublic | BindingFlags.Instance), "NonPublic Instance");
		}
	}	
	
	public static void DebugAllMembers(Type onType)
	{
		Debug.LogError("DebugAllMembers: " + ((onType != null) ? onType.ToString() : "<NULL>"));
		if (onType != null)
		{
			DebugMembers(onType, (BindingFlags.Public | BindingFlags.Static), "Public Static");
			DebugMembers(onType, (BindingFlags.Public | BindingFlags.Instance), "Public Instance");
			DebugMembers(onType, (BindingFlags.NonPublic | BindingFlags.Static), "NonPublic Static");
			DebugMembers(onType, (BindingFlags.NonPublic | BindingFlags.Instance), "NonPublic Instance");
		}
	}
    /// <summary>
    /// Logs each property's name, type, readability, writability and declaring type for one flag
    /// combination.
    /// </summary>
    public static void DebugProperties(Type onType, BindingFlags withBindingAttributes, string startMessage = null)
    {
        if (onType != null)
        {
			// startMessage labels the group; null or empty prints no label.
			if (!string.IsNullOrEmpty(startMessage))
			{
				Debug.LogWarning(startMessage);	
			}
			
            // Without DeclaredOnly, members inherited from base types can appear too; the logged
            // DeclaringType shows where each was declared.
            PropertyInfo[] props = onType.GetProperties(withBindingAttributes);
            if (props != null)
            {
                foreach (var prop in props)
                {
                    if (prop != null)
                    {
                        Debug.Log(prop.Name + "\n" +
                                    "Type:" + prop.PropertyType + "\n" +
                                    "CanRead" + prop.CanRead + "\n" +
                                    "CanWrite" + prop.CanWrite + "\n" +
                                    "DeclaringType" + prop.DeclaringType + "\n" +
                                    "-+-+-+-+-+-+-+-+-");
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Lists each method found for one flag combination with its parameter list and return type.
    /// </summary>
    public static void DebugMethods(Type onType, BindingFlags withBindingAttributes, string startMessage = null)
    {
        if (onType != null)
        {
			if (!string.IsNullOrEmpty(startMessage))
			{
				Debug.LogWarning(startMessage);	
			}
					
            MethodInfo[] methods = onType.GetMethods(withBindingAttributes);
            if (methods != null)
            {
                foreach (var method in methods)
                {
                    if (method != null)
                    {
                        // The signature is built by prefixing each non-null parameter's text with
                        // a comma and a space.
                        ParameterInfo[] pi = method.GetParameters();
						string methodSig = string.Empty;
						
						if (pi != null)
						{
							if (pi.Length > 0)
							{
								for (int i = 0; i < pi.Length; i++)
								{
									if (pi[i] != null)
									{
										methodSig += ", " + pi[i];	
									}
								}
								// Drops the leading separator: parameters p and q first give ", p,
								// q" and end as "p, q".
								methodSig = methodSig.Remove(0, 2);
							}
						}
						
                        Debug.Log(method.Name + "(" + methodSig + ")" + "\n" +
                                    "ReturnType:" + method.ReturnType + "\n" +
                                    "-+-+-+-+-+-+-+-+-");
                    }
                }
            }
        }
    }
	
    public static void DebugConstructors(Type onType, BindingFlags withBindingAttributes, string startMessage = null)
    {
        if (onType != null)
        {
			if (!string.IsNullOrEmpty(startMessage))
			{
				Debug.LogWarning(startMessage);	
			}
			
            // ConstructorInfo.Name is a fixed reflected name such as .ctor rather than the class
            // name, so the parameter list is what tells entries apart.
            ConstructorInfo[] constructors = onType.GetConstructors(withBindingAttributes);
            if (constructors != null)
            {
                foreach (var construct in constructors)
                {
                    if (construct != null)
                    {
                        ParameterInfo[] pi = construct.GetParameters();
						string constructorSig = string.Empty;
						
						if (pi != null)
						{
							if (pi.Length > 0)
							{
								for (int i = 0; i < pi.Length; i++)
								{
									if (pi[i] != null)
									{
										constructorSig += ", " + pi[i];	
									}
								}
								constructorSig = constructorSig.Remove(0, 2);
							}
						}
						
                        Debug.Log(construct.Name + "(" + constructorSig + ")" + "\n" +
                                    "-+-+-+-+-+-+-+-+-");
                    }
                }
            }
        }
    }
	
    /// <summary>
    /// Logs name, type and whether each field is a constant.
    /// </summary>
    public static void DebugFields(Type onType, BindingFlags withBindingAttributes, string startMessage = null)
    {
        if (onType != null)
        {
			if (!string.IsNullOrEmpty(startMessage))
			{
				Debug.LogWarning(startMessage);	
			}
				
            FieldInfo[] fields = onType.GetFields(withBindingAttributes);
            if (fields != null)
            {
                foreach (var field in fields)
                {
                    if (field != null)
                    {
                        // IsLiteral is true for const fields, whose value is fixed at compile
                        // time.
                        Debug.Log(field.Name + "\n" +
                                    "Type:" + field.FieldType +
                                    "\nIsLiteral:" + field.IsLiteral +
                                    "\n" + "-+-+-+-+-+-+-+-+-");
                    }
                }
            }
        }
    }
	
	public static void DebugMembers(Type onType, BindingFlags withBindingAttributes, string startMessage = null)
    {
        if (onType != null)
        {
			if (!string.IsNullOrEmpty(startMessage))
			{
				Debug.LogWarning(startMessage);	
			}
					
            // GetMembers mixes every kind, so MemberType is logged to tell methods, fields,
            // properties, constructors, events and nested types apart.
            MemberInfo[] members = onType.GetMembers(withBindingAttributes);
            if (members != null)
            {
                foreach (var member in members)
                {
                    if (member != null)
                    {
                        Debug.Log(member.Name + "\n" +
                                    "Type:" + member.MemberType +
                                    "\n" + "-+-+-+-+-+-+-+-+-");
                    }
                }
            }
        }
    }
	#endregion
}
