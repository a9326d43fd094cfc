// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): nothing is sent; each custom
// event is printed and recorded.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		/// <summary>The events sent, as printed ("name {key=value, ...}"), oldest first.</summary>
		public static readonly List<string> Sent = new List<string>();

		static Analytics()
		{
			Engine.Resetting += Sent.Clear;
		}

		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? string.Empty
				: " {" + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)) + "}";
			string line = customEventName + data;
			Sent.Add(line);
			Engine.Log("[Analytics] " + line);
		}
	}
}
