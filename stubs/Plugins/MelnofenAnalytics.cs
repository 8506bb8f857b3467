// Stands in for the Melnofen analytics plug-in: SendEvent prints the event and its parameters.
using System.Collections.Generic;
using System.Linq;

namespace Melnofen
{
	public static class Analytics
	{
		public static void SendEvent(string name, Dictionary<string, object> parameters)
		{
			System.Console.WriteLine("Analytics: " + name + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
		}
	}
}
