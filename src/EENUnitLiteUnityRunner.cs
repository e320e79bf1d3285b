/*
 * Runs NUnit fixtures inside the app: for each [Test] method of each fixture, its [SetUp], the test
 * and its [TearDown], logging each result and then the totals. Fixtures may be MonoBehaviours; with
 * no fixture named, every class of the assembly that holds [Test] methods is run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
			fixtures = (assembly ?? typeof(EENUnitLiteUnityRunner).Assembly).GetTypes()
				.Where(t => !t.IsAbstract && Methods(t, typeof(TestAttribute)).Any()).ToArray();
		}

		int passed = 0, failed = 0;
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
					catch (TargetInvocationException e) { error = e.InnerException.Message.Trim(); }
					try { RunAll(instance, Methods(fixture, typeof(TearDownAttribute))); }
					catch (TargetInvocationException e) { error = error ?? e.InnerException.Message.Trim(); }
				}

				if (error == null) { passed++; Debug.Log(fixture.Name + "." + test.Name + ": Passed"); }
				else { failed++; Debug.LogError(fixture.Name + "." + test.Name + ": Failed: " + error); }
			}
		}
		Debug.Log(string.Format("{0} passed, {1} failed", passed, failed));
	}

	static IEnumerable<MethodInfo> Methods(Type fixture, Type attribute)
	{
		return fixture.GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.Where(m => m.IsDefined(attribute, true)).OrderBy(m => m.Name, StringComparer.Ordinal);
	}

	static void RunAll(object instance, IEnumerable<MethodInfo> methods)
	{
		foreach (MethodInfo m in methods) m.Invoke(instance, null);
	}
}
