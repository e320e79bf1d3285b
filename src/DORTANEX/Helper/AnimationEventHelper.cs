/*
 * Holds one editable combo of animation events and returns its events as an array. An XML reader
 * fills both that combo and a private list from a Resources text asset.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using DORTANEX.Helper;

namespace DORTANEX.Helper
{
	public class AnimationEventHelper : MonoBehaviour {
		private List<AnimEvent> readAnimationEvents;

		public AnimationEventCombo AnimEvent;


		void OnEnable()
		{
			// ReadAnimListFromXML appends to this list, so it has to run after OnEnable.
			readAnimationEvents = new List<AnimEvent> ();
		}
		
		public AnimEvent[] GetAnimationEvents(AnimationEventCombo eventCombo)
		{
			// The length comes from the list, so a null combo or a null list throws here. The
			// entries are the same AnimEvent objects, not copies.
			AnimEvent[] animEvents = new AnimEvent[eventCombo.AnimationEvents.Count];
			
			int i=0;
			foreach(AnimEvent newEvent in eventCombo.AnimationEvents)
			{
				
				animEvents[i] = newEvent;
				i++;
			}

			return animEvents;


		}

		public AnimationEventCombo GetFirstAnim()
		{
			return AnimEvent;
		}
		
		private void ReadAnimListFromXML()
		{
			TextAsset xmlFile = Resources.Load("xmltest") as TextAsset;
			XmlTextReader reader = new XmlTextReader(new StringReader(xmlFile.text));
			reader.XmlResolver = null;
			
			//parse the file and read each of the nodes.
			while (reader.Read())
			{
				AnimEvent newEvent = new AnimEvent();
				while(reader.Read())
				{
					
					
					// A page element starts a new event and takes its clip name from the id
					// attribute. animName, animTime and animParam then fill that event, and
					// animParam adds it to the lists, so animParam must come last in a page.
					if(reader.IsStartElement("page"))
					{
						newEvent = new AnimEvent();
						newEvent.animClipName = reader.GetAttribute("id");//read the attribute
						
					}
					if(reader.IsStartElement("animName"))
					{
						newEvent.functionName = reader.ReadString();
						
					}
					if(reader.IsStartElement("animTime"))
					{
						// Only integer text parses: "3" becomes 3f, while "1.5" makes int.Parse
						// throw a FormatException.
						newEvent.functionTime = int.Parse(reader.ReadString());
						
						
					}
					if(reader.IsStartElement("animParam"))
					{
						newEvent.functionParameter =  reader.ReadString();
						
						
						if(AnimEvent!=null)
							AnimEvent.AnimationEvents.Add(newEvent);//add to the list of objects.
						
						readAnimationEvents.Add(newEvent);//add to the list of objects.
					}
					
					
					
				}//end of inside while
			}//end of while
		}
		
		
	}
}
