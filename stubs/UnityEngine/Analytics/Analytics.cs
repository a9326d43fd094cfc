// Stand-in for Unity Analytics (UnityEngine.Analytics.Analytics): nothing is sent; each custom
// event is printed.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
	public static class Analytics
	{
		public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
		{
			string data = eventData == null ? string.Empty
				: " {" + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value)) + "}";
			Engine.Log("[Analytics] " + customEventName + data);
		}
	}
}
