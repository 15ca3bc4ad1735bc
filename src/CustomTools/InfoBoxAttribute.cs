/*
 * Carries a message and its type, None by default, for an inspector drawer; TutorialCreation puts
 * one on _manualSolve.
 */
using UnityEngine;

namespace CustomTools
{
	public class InfoBoxAttribute : PropertyAttribute
	{
		public string text;
		public InfoBoxMessageType messageType;

		public InfoBoxAttribute(string text, InfoBoxMessageType messageType = InfoBoxMessageType.None)
		{
			this.text = text;
			this.messageType = messageType;
		}
	}
}
