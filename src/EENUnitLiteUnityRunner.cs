/*
 * Runs NUnit fixtures inside the app: for each [Test] method of each fixture, its [SetUp], the test
 * and its [TearDown], logging each result and then the totals. Fixtures may be MonoBehaviours; with
 * no fixture named, every class of the assembly that holds [Test] methods is run.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using NUnit.Framework.Internal;
using UnityEngine;

public class EENUnitLiteUnityRunner
{
	/// <param name="fixtures">fixture types to run; empty runs every fixture of the assembly</param>
	/// <param name="assembly">where to find fixtures when none is named; null for the app's own</param>
	public static void RunTests(Type[] fixtures, Assembly assembly)
	{
		if (fixtures == null || fixtures.Length == 0)
		{
			if (assembly == null)
			{
				assembly = typeof(EENUnitLiteUnityRunner).Assembly;
			}
			List<Type> found = new List<Type>();
			foreach (Type t in assembly.GetTypes())
			{
				if (!t.IsAbstract && Methods(t, typeof(TestAttribute)).Count > 0)
				{
					found.Add(t);
				}
			}
			fixtures = found.ToArray();
		}

		int passed = 0;
		int failed = 0;
		foreach (Type fixture in fixtures)
		{
			object instance = Activator.CreateInstance(fixture);
			foreach (MethodInfo test in Methods(fixture, typeof(TestAttribute)))
			{
				string error = null;
				using (new TestExecutionContext.IsolatedContext())
				{
					try
					{
						RunAll(instance, Methods(fixture, typeof(SetUpAttribute)));
						test.Invoke(instance, null);
					}
					catch (TargetInvocationException e)
					{
						error = e.InnerException.Message.Trim();
					}
					try
					{
						RunAll(instance, Methods(fixture, typeof(TearDownAttribute)));
					}
					catch (TargetInvocationException e)
					{
						if (error == null)
						{
							error = e.InnerException.Message.Trim();
						}
					}
				}

				if (error == null)
				{
					passed++;
					Debug.Log(fixture.Name + "." + test.Name + ": Passed");
				}
				else
				{
					failed++;
					Debug.LogError(fixture.Name + "." + test.Name + ": Failed: " + error);
				}
			}
		}
		Debug.Log(string.Format("{0} passed, {1} failed", passed, failed));
	}

	static List<MethodInfo> Methods(Type fixture, Type attribute)
	{
		List<MethodInfo> methods = new List<MethodInfo>();
		foreach (MethodInfo m in fixture.GetMethods(BindingFlags.Instance | BindingFlags.Public))
		{
			if (m.IsDefined(attribute, true))
			{
				methods.Add(m);
			}
		}
		methods.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
		return methods;
	}

	static void RunAll(object instance, List<MethodInfo> methods)
	{
		foreach (MethodInfo m in methods)
		{
			m.Invoke(instance, null);
		}
	}
}
