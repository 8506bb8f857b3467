// Stands in for the Flurry analytics plug-in (KHD) and its cross-scene singleton base (TORVONO): events are printed.
using UnityEngine;

namespace TORVONO
{
	public class SingletonCrossSceneAutoCreate<T> : MonoBehaviour where T : MonoBehaviour
	{
		static T _Instance;

		// Made on first use on its own object that survives scene loads; made again once destroyed (Unity null).
		public static T Instance
		{
			get
			{
				if(_Instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					_Instance = go.AddComponent<T>();
				}
				return _Instance;
			}
		}
	}
}

namespace KHD
{
	public class FlurryAnalytics : TORVONO.SingletonCrossSceneAutoCreate<FlurryAnalytics>
	{
		public void StartSession(string androidKey, string iosKey, bool sendErrors)
		{
			System.Console.WriteLine("Flurry: session started");
		}

		public void LogEvent(string eventName)
		{
			System.Console.WriteLine("Flurry: " + eventName);
		}
	}
}
