// Stands in for Unity's AndroidJavaClass/AndroidJavaObject, only for the calls SharingHandler makes: the intent as data,
// java.io.File.exists checked for real, Uri.fromFile, and startActivity printing what it would share.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Not Unity: the intent the last startActivity call got, for tests.
		public static AndroidJavaObject LastStartedIntent { get; private set; }
		static readonly AndroidJavaObject activity = new AndroidJavaObject("android.app.Activity");

		public readonly string className;
		public string action, type, value; // value: a java.io.File's path or an android.net.Uri's text
		public readonly Dictionary<string, object> extras = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			// Keeps only the first argument, as text; no Java object is built.
			if (args.Length > 0) value = args[0]?.ToString();
		}

		public T Call<T>(string methodName, params object[] args)
		{
			switch (className + "." + methodName)
			{
				case "android.content.Intent.setAction": action = (string)args[0]; return (T)(object)this;
				case "android.content.Intent.setType": type = (string)args[0]; return (T)(object)this;
				case "android.content.Intent.putExtra": extras[(string)args[0]] = args[1]; return (T)(object)this;
				case "java.io.File.exists": return (T)(object)File.Exists(value);
			}
			// Any other method throws here, while Unity's AndroidJavaObject forwards each call to
			// the Java object.
			throw new NotSupportedException("AndroidJavaObject stand-in: " + className + "." + methodName);
		}

		public void Call(string methodName, params object[] args)
		{
			// Only startActivity is accepted; it records and prints the intent instead of
			// launching anything.
			if (className != "android.app.Activity" || methodName != "startActivity")
				throw new NotSupportedException("AndroidJavaObject stand-in: " + className + "." + methodName);
			AndroidJavaObject intent = (AndroidJavaObject)args[0];
			LastStartedIntent = intent;
			Console.WriteLine("startActivity " + intent.action + " type=" + intent.type
				+ string.Concat(intent.extras.Select(e => " " + e.Key + "=\"" + e.Value + "\"")));
		}

		public T GetStatic<T>(string fieldName)
		{
			switch (className + "." + fieldName)
			{
				case "android.content.Intent.ACTION_SEND": return (T)(object)"android.intent.action.SEND";
				case "android.content.Intent.EXTRA_STREAM": return (T)(object)"android.intent.extra.STREAM";
				case "android.content.Intent.EXTRA_SUBJECT": return (T)(object)"android.intent.extra.SUBJECT";
				case "android.content.Intent.EXTRA_TITLE": return (T)(object)"android.intent.extra.TITLE";
				case "android.content.Intent.EXTRA_TEXT": return (T)(object)"android.intent.extra.TEXT";
				case "com.unity3d.player.UnityPlayer.currentActivity": return (T)(object)activity;
			}
			throw new NotSupportedException("AndroidJavaClass stand-in: " + className + "." + fieldName);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			if (className == "android.net.Uri" && methodName == "fromFile")
				return (T)(object)new AndroidJavaObject("android.net.Uri", "file://" + ((AndroidJavaObject)args[0]).value);
			throw new NotSupportedException("AndroidJavaClass stand-in: " + className + "." + methodName);
		}

		public override string ToString() => value ?? className;
		/// <summary>
		/// Does nothing, while Unity's Dispose releases the Java reference.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
