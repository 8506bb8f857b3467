/*
 * Keeps the orthographic camera 640 world units wide at any aspect ratio. It sets this up once in
 * Awake and again whenever polling sees a screen size change, then notifies the listed objects.
 */
using UnityEngine;


public class FUICamera : MonoBehaviour 
{
	public GameObject[] _Listeners;
	
	private float _LastWidth;
	private float _LastHeight;
	
	void Awake()
	{
		OnResize();
	}

	void OnResize()
	{
		float aspect = (float)Screen.width / Screen.height;
		
		// Example: 1280x720 gives aspect 1.78 and size 180, so the half-width is 320.
		GetComponent<Camera>().orthographicSize = 320 / aspect;
		
		foreach(GameObject listenerGameObject in _Listeners)
		{
			Component[] listeners = listenerGameObject.GetComponents(typeof(IFUICameraListener));
			foreach(IFUICameraListener listener in listeners)
			{
				listener.OnResize();
			}
		}
		
		_LastWidth = Screen.width;
		_LastHeight = Screen.height;
	}

	// Update is called once per frame
	void Update () 
	{
		if(_LastWidth != Screen.width || _LastHeight != Screen.height)
		{
			OnResize();
		}
	}
}
