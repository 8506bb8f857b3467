/*
 * When the camera resizes, places this object at viewport point _Position (0 to 1 per axis) of the
 * main camera in world space, shifted by _Offset's local x and y if set, keeping its own z.
 */
using UnityEngine;


public class FUIAnchor : MonoBehaviour, IFUICameraListener 
{
	public Vector2 _Position;
	
	public Transform _Offset;

	#region IFUICameraListener implementation
	public void OnResize() 
	{
		if(_Offset != null)
		{
			transform.position = (_Offset.localPosition.WithZ(0.0f) + Camera.main.ViewportToWorldPoint(new Vector3(_Position.x, _Position.y, 0.0f))).WithZ(transform.position.z);
		}
		else
		{
			transform.position = Camera.main.ViewportToWorldPoint(new Vector3(_Position.x, _Position.y, 0.0f)).WithZ(transform.position.z);
		}
	}
	#endregion
}
