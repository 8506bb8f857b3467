/*
 * Talks to a backend over HTTP GET using Unity's WWW and reports only an integer status to the
 * caller. Get assembles the headers and the URL, then hands the request to the WaitForRequest
 * coroutine, which waits for the response and turns it into a status code. Requests that need a
 * session also send the stored session string as a header. StoreEmail is the one endpoint wrapper,
 * and it goes through Get without a session.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class CBackendHelper : MonoBehaviour
{
	/// <summary>
	/// Base address; Get joins it to the relative path with a single "/".
	/// </summary>
	public string _ServerUrl;
	public bool _LogResponse = false;
	public bool _LogGet = false;
    private string session;

	public delegate void OnRequestCompleted(int status);

	/// <summary>
	/// A request that needs a session while none is stored is never sent: the callback gets 401 at
	/// once, before this method returns, instead of later from the coroutine.
	/// </summary>
	public void Get(string url , OnRequestCompleted onCompleted , bool sessionLess = false)
	{
		var headers = new Dictionary<string, string>();
		headers.Add("Accept" , "application/bson");
		headers.Add("Sec-Token", "<<Your sec token>>");
		if (!sessionLess) 
		{
            if (session == null)
            {
				Debug.LogError("Session is null! "+url);
				onCompleted( 401 );
				return;
            }
            headers.Add("Iconic-Session" , session);
		}

		if(_LogGet)
			Debug.Log(String.Format("GET /{0}", url));

		WWW www = new WWW(_ServerUrl+"/"+url, null, headers);
        StartCoroutine( WaitForRequest( www , onCompleted ) );   
	}

	/// <summary>
	/// The using block disposes the WWW once the response or error has been handled; the callback
	/// fires before that disposal.
	/// </summary>
	public IEnumerator WaitForRequest( WWW www , OnRequestCompleted onCompleted )
	{
		using( www ) 
		{
			yield return www;
			
			if(www.error == null)
			{
				string statusString;
				int status;

				// The HTTP status is read from the "STATUS-CODE" response header; when it is
				// missing or not an integer, the callback gets -1.
				if(!www.responseHeaders.TryGetValue("STATUS-CODE", out statusString)) 
				{
					Debug.LogError("Status Code not returned");
					status = -1;
				}
				else if (!int.TryParse (statusString, out status)) 
				{
					Debug.LogError("Status Code returned in incorrect format: "+statusString);
					status = -1;
				}

				if(onCompleted != null)
					onCompleted(status);
			}
			else
			{
				// Transport errors also give -1, so callers cannot tell them apart from a missing
				// or malformed status header.
				Debug.LogError(String.Format("WWW Error:\n{0}URL:{1}" , www.error , www.url));
				if(onCompleted != null)
					onCompleted(-1);
            }
		}
	}

    public void StoreEmail(string email, OnRequestCompleted onCompleted)
    {
        // Sent without a session, so it works before any login; the address is URL-escaped so
        // characters such as "+" or "@" survive in the query.
        Get(String.Format("storeEmail?email={0}", email == null ? null : WWW.EscapeURL(email)), onCompleted, true);
    }
}
