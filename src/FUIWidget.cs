using UnityEngine;

/// <summary>
/// Base of the touch controls: FUIRoot raycasts to its collider and sends it the pointer events.
/// </summary>
[RequireComponent(typeof(BoxCollider2D))]
public class FUIWidget : MonoBehaviour
{
	// Set by a widget that is being dragged; FUIRoot then drops the click on release.
	public bool _Dragging;
	
	public virtual void OnPress(bool pressed)
	{
	}
	
	public virtual void OnClick()
	{
	}
	
	public virtual void OnSelect(bool selected)
	{
	}
	
	public virtual void OnDragStart()
	{
	}
	
	public virtual void OnDrag(Vector2 delta)
	{
	}
	
	public virtual void OnDragEnd()
	{
	}
	
	public virtual bool IsSelectable()
	{
		return true;
	}
}
