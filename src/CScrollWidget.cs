using UnityEngine;

/// <summary>
/// Widget moved by dragging; turns the widget events into StartDrag, Drag, EndDrag and Click.
/// </summary>
public class CScrollWidget : FUIWidget
{
	public enum EDirection
	{
		HORIZONTAL,
		VERTICAL,
	}
	
	public EDirection _Direction;
	
	public override void OnDragStart()
	{
		StartDrag();
	}
	
	public override void OnDrag(Vector2 delta)
	{
		// Once the finger has moved the press is a drag, so the release is no click.
		if (delta.x != 0 || delta.y != 0)
		{
			_Dragging = true;
		}
		
		Drag(delta);
	}
	
	public override void OnDragEnd()
	{
		EndDrag();
	}
	
	public override void OnClick()
	{
		Click();
	}
	
	public virtual void StartDrag()
	{
	}
	
	public virtual void Drag(Vector2 delta)
	{
	}
	
	public virtual void EndDrag()
	{
	}
	
	public virtual void Click()
	{
	}
}
