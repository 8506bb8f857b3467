// Stands in for the Facebook SDK: logs in the user FACEBOOK_USER names (refuses when unset), lists the friends of FACEBOOK_FRIENDS ("id:Name,id:Name"), records app requests.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
	public static string User;
	public static List<(string Message, string[] To)> Requests = new List<(string Message, string[] To)>();

	public static bool IsLoggedIn { get { return User != null; } }

	public static void Login(Action<bool> callback)
	{
		string user = Environment.GetEnvironmentVariable("FACEBOOK_USER");
		User = string.IsNullOrEmpty(user) ? null : user;
		Debug.Log(IsLoggedIn ? "Facebook login: " + User : "Facebook login refused: FACEBOOK_USER is not set");
		new GameObject("FacebookDialog").AddComponent<FacebookDialog>()._Callback = callback;
	}

	// id and name of each friend; none while logged out.
	public static List<KeyValuePair<string, string>> Friends()
	{
		var friends = new List<KeyValuePair<string, string>>();
		string list = Environment.GetEnvironmentVariable("FACEBOOK_FRIENDS");
		if (IsLoggedIn && !string.IsNullOrEmpty(list))
		{
			foreach (string entry in list.Split(','))
			{
				int colon = entry.IndexOf(':');
				friends.Add(new KeyValuePair<string, string>(entry.Substring(0, colon), entry.Substring(colon + 1)));
			}
		}
		return friends;
	}

	public static void AppRequest(string message, string[] to, Action<bool> callback)
	{
		if (IsLoggedIn)
		{
			Requests.Add((message, to));
			Debug.Log("Facebook app request to " + string.Join(",", to) + ": " + message);
		}
		callback(IsLoggedIn);
	}
}

// The login dialog answers in a later frame, as the SDK's does.
public class FacebookDialog : MonoBehaviour
{
	public Action<bool> _Callback;

	void Update()
	{
		Destroy(gameObject);
		_Callback(FB.IsLoggedIn);
	}
}
