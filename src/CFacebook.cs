using System;
using UnityEngine;

/// <summary>
/// Facebook login through the Facebook plug-in.
/// </summary>
public class CFacebook : MonoBehaviour
{
	public event Action<bool> LoginEvent;

	public bool IsLoggedIn
	{
		get { return FB.IsLoggedIn; }
	}

	public void Login()
	{
		FB.Login( OnLogin );
	}

	void OnLogin( bool loggedIn )
	{
		if( LoginEvent != null )
		{
			LoginEvent( loggedIn );
		}
	}
}
