/*
 * Splits a JSON file into small standalone JSON strings by scanning it character by character,
 * counting braces, brackets and quotes instead of parsing it. A string met at or above the depth
 * of the last name becomes the current name. An object opened below the root while no capture is
 * open is captured, re-wrapped under that name by ComposeJSONChunk and sent out through
 * JSONChunkParsedEvent. When the array holding the items closes, or a root-level object closes,
 * JSONTableParsedEvent reports the name. Optional yields after chunks or tables spread the work
 * over frames; ParseJSON runs the whole scan in one call.
 */
using UnityEngine;
using System.Text;
using System.IO;
using System.Collections;

public class JSONChunker
{
	public delegate void JSONChunkDelegate(string chunk, string tableName);
	public static event JSONChunkDelegate JSONChunkParsedEvent;
	
	
	public delegate void JSONTableDelegate(string tableName);
	public static event JSONTableDelegate JSONTableParsedEvent;
	
	
	//all this function does is to break a json file into seperate pieces by "Arraynames"
	//i.e. breaks out all the objects into seperate pieces into arrays.
	public static IEnumerator ParseJSONCoRoutine(string filepath, int bufferLength = 1, bool forceAllToArray = false, bool breakAfterChunk = false,  bool breakAfterTable = false)
	{
		// An empty path or a bufferLength below 1 ends the coroutine without reading or raising
		// anything.
		if (!string.IsNullOrEmpty(filepath) && bufferLength >= 1)
		{
			if (!File.Exists(filepath) && Application.platform == RuntimePlatform.Android && !Application.isEditor)
			{
				//download from the extended apk (jar:filepath)
				if (!filepath.Contains("file://"))
					filepath = "file://" + filepath;
				
				if (!filepath.Contains("jar:"))
					filepath = "jar:" + filepath;
				
				Debug.Log("JSONChunker. Attempting to download: " + filepath);
				
				WWW www = new WWW(filepath);
				// Under ParseJSON the yields are discarded, so this loop re-checks isDone with no
				// frame in between.
				while(!www.isDone)
					yield return new WaitForEndOfFrame();
				
				try
				{
					if (string.IsNullOrEmpty(www.error))
					{
						string tempPath = Application.temporaryCachePath + "/JSONChunker/";
						Directory.CreateDirectory(tempPath);
						
						// Every download overwrites the same chunk.txt; on a WWW error filepath is
						// left unchanged, and the File.Exists check below skips parsing.
						filepath = tempPath + "chunk" + ".txt";
						File.WriteAllBytes(filepath, www.bytes);
						
						Debug.Log("JSONChunker. Wrote files to: " + filepath);
					}
				}
				catch (System.Exception e)
				{
					Debug.LogWarning("JSONChunker. Failed to download and save file from within the apk. " + e.Message);
				}
			}
			
			if (File.Exists(filepath))
			{
				int currentDepth = 0;
				int currentElementDepth = 0;
				bool inString = false;
				
				bool hasArrayBeenFoundSinceFirstFind = false;
				// Brace depth of the last recorded name; starting at 999 lets the first string in
				// the file become a name.
				int closestDepthSinceFirstFind = 999;
				
				bool isRecordingName = false;
				
				// closestDepth is the brace depth where the current capture began;
				// closestElementDepth is the bracket depth at the moment the name was recorded.
				int closestDepth = 0;
				int closestElementDepth = 0;
				
				StringBuilder currentElementName = new StringBuilder();
				StringBuilder element = new StringBuilder();
				
				StreamReader reader = new StreamReader(filepath);
				char[] buf = new char[bufferLength];
				
				int buflen;
				char prevChar = ' ';
				char currentChar = ' ';
				using (reader)
				while((buflen = reader.ReadBlock(buf, 0, buf.Length)) > 0)
				{
					for(int i = 0; i < buflen; ++i)
					{
						currentChar = buf[i];
						if (currentChar == '"')
						{
							// A quote after one backslash stays inside the string; after two
							// backslashes prevChar was reset to a space, so the quote closes it.
							if (prevChar != '\\')
							{
								inString = !inString;
								
								if (inString && !isRecordingName)
								{
									// A string becomes the new name only if it starts at or above
									// the last name's depth, so keys deeper than that never
									// replace it.
									if (currentDepth <= closestDepthSinceFirstFind)
									{
										//found the first string closest to the root since our last find ....
										//we should record this as the Name
										isRecordingName = true;
										closestDepthSinceFirstFind = currentDepth;
										closestElementDepth = currentElementDepth;
										currentElementName.Remove(0, currentElementName.Length);
										continue;
									}
								}
								else if (!inString && isRecordingName)
								{
									isRecordingName = false;
								}
								
							}	
						}
						
						
						
						/////////////////////
						//	Structure Checks
						//////////////////////
						
						bool shouldContinueAppending = false;
						
						if (!inString)
						{
							//if you're not in a "name" object, then you must be structural, like array or dictionary
							if (currentChar == '[')
							{
								currentElementDepth++;
							}
							else if (currentChar == ']')
							{
								currentElementDepth--;
								if (closestElementDepth == currentElementDepth)
								{
									//found the matching close array token for the element we recorded
									//raise the event and time to break to surface if we need to.
									RaiseJSONTableParsedEvent(currentElementName.ToString());
									if (breakAfterTable)
									{
										yield return new WaitForEndOfFrame();
									}
								}
							}
							else if (currentChar == '{')
							{
								currentDepth++;
								
								// A capture starts at an object opened below the root while none
								// is in progress; the brace itself is not appended, so element
								// holds only the object's inner text.
								if (!hasArrayBeenFoundSinceFirstFind && !isRecordingName)
								{
									if (currentDepth > 1)
									{	
										hasArrayBeenFoundSinceFirstFind = true;
										closestDepth = currentDepth;
										element.Remove(0, element.Length);
										
									}
								}
							}
							else if (currentChar == '}')
							{
								currentDepth--;
								// Returning to the capture depth ends the item:
								// {"users":[{"id":1},{"id":2}]} emits {"users":[{"id":1}]} and
								// then the same for id 2.
								if (currentDepth <= closestDepth && hasArrayBeenFoundSinceFirstFind)
								{
									// Items inside any array are re-wrapped as one-element arrays;
									// forceAllToArray does this for nested plain objects too.
									JSONChunker.ComposeJSONChunk(element.ToString(), currentElementName.ToString(), forceAllToArray || currentElementDepth > 0);
									hasArrayBeenFoundSinceFirstFind = false;
									if (breakAfterChunk)
									{
										yield return new WaitForEndOfFrame();
									}
								}
								
								// For {"config":{"a":1}} the chunk is emitted first, then bracket
								// depth 0 and brace depth 1, equal to the name's depth, report
								// config as a table.
								if (currentElementDepth  == 0 && closestDepthSinceFirstFind == currentDepth)
								{
									//found a root level dictionary...treat it like an object
									RaiseJSONTableParsedEvent(currentElementName.ToString());
									if (breakAfterTable)
									{
										yield return new WaitForEndOfFrame();
									}
								}
							}
							else if (currentChar == ':' || currentChar == ',' || currentChar == '"')
							{
								// Punctuation outside strings is kept only at or inside the last
								// capture depth, which drops the commas between sibling items.
								shouldContinueAppending = (closestDepth <= currentDepth);
							}
							else
							{
								shouldContinueAppending = true;
							}
						}
						else
						{
							shouldContinueAppending = true; //strings
						}
						
						
						
						/////////////////////
						//	Append
						//////////////////////
						
						if (shouldContinueAppending)
						{	
							if (hasArrayBeenFoundSinceFirstFind)
								element.Append(currentChar);
							
							if (isRecordingName)
								currentElementName.Append(currentChar);
						}		
						
						// an escaped backslash escapes nothing after it
						prevChar = (prevChar == '\\' && currentChar == '\\') ? ' ' : currentChar;
						
					}
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Runs the coroutine to completion in one call, with no frame breaks.
	/// </summary>
	public static void ParseJSON(string filepath, int bufferLength = 1, bool forceAllToArray = false)
	{
		var coroutine = ParseJSONCoRoutine(filepath, bufferLength, forceAllToArray);
		while(coroutine.MoveNext());
	}
	
	
	
	/// <summary>
	/// Nothing is raised if either string is empty; element "a":1 with name t becomes
	/// {"t":[{"a":1}]} as an array or {"t":{"a":1}} otherwise.
	/// </summary>
	private static void ComposeJSONChunk(string element, string elementName, bool shouldBeArray)
	{
		if (!string.IsNullOrEmpty(element) && !string.IsNullOrEmpty(elementName))
		{
			StringBuilder builder = new StringBuilder(element.Length + elementName.Length + 9); //roughly where {,},:,[,],",\n have a quantity of 9

			builder.Append("{\"");
			builder.Append(elementName);
			if (shouldBeArray)
			{
				builder.Append("\":[{");
			}
			else
			{
				builder.Append("\":{");
			}
			builder.Append(element);
			if (shouldBeArray)
			{
				builder.Append("}]}");
			}
			else
			{
				builder.Append("}}");
			}
			RaiseJSONChunkParsedEvent(builder.ToString(), elementName);
		}

	}
	
	
	
	private static void RaiseJSONChunkParsedEvent(string parsedJSON, string tableName)
	{
		if (JSONChunkParsedEvent != null && !string.IsNullOrEmpty(parsedJSON))
		{
			JSONChunkParsedEvent(parsedJSON, tableName);
		}
	}
	
	

	
	private static void RaiseJSONTableParsedEvent(string tableName)
	{
		if (JSONTableParsedEvent != null && !string.IsNullOrEmpty(tableName))
		{
		    JSONTableParsedEvent(tableName);
		}
	}
}
