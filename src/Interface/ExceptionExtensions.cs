/*
 * Writes an exception to the Unity console, giving the file, method and line of its top stack
 * frame followed by the full stack trace.
 */
using UnityEngine;
using System.Diagnostics;

namespace Interface
{
	public static class ExceptionExtensions
	{
		public static void PrintLog(this System.Exception ex)
		{
			// Frame 0 of a trace built from the exception is the throw site. Passing true requests
			// file and line, which are only available when debug symbols exist.
			StackFrame sf = new StackTrace(ex, true).GetFrame(0);
				
			UnityEngine.Debug.Log(string.Format("Error: {0}\n\nFile: {1}.{2}\n\nLine: {3}\n\n{4}\n\n----------\n\n",
			                        ex.Message, sf.GetFileName(), sf.GetMethod().Name, sf.GetFileLineNumber().ToString(), ex.StackTrace));
		}
	}
}
