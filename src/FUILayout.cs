/*
 * Builds a tree of layout nodes in which each node's world position is a point on its parent's
 * rectangle plus _Offset. Layout positions a node and then recurses into its children, so each
 * child reads its parent's already-updated position. The context-menu helpers fill in _Parent
 * links and children lists in the editor.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class FUILayout : MonoBehaviour 
{
	
	public FUILayout _Parent;
	public EAnchor _Anchor;
	public List<FUILayout> _Children;
	public Vector2 _Offset;
	public Rect _Dimensions;

	[ContextMenu("Layout")]
	public virtual void Layout()
	{
		if(_Parent != null)
		{
			Vector2 parentPosition = _Parent.GetPosition(_Anchor);
			// Only x and y follow the parent; z stays as it was.
			transform.position = new Vector3(parentPosition.x + _Offset.x, parentPosition.y + _Offset.y, transform.position.z);
		}
		
		foreach(FUILayout child in _Children)
		{
			child.Layout();
		}
	}
	
	[ContextMenu("Set Parents")]
	public void SetParents()
	{
		foreach(FUILayout child in _Children)
		{
			child._Parent = this;
		}

	}
	
	[ContextMenu("Set Parents Recursively")]
	public void SetParentsRecursively()
	{
		foreach(FUILayout child in _Children)
		{
			child._Parent = this;
			child.SetParentsRecursively();
		}
	}
	
	[ContextMenu("Add To Parent")]
	public void AddToParent()
	{
		if(_Parent != null)
		{
			if(_Parent._Children.Contains(this))
			{
				Debug.LogWarning("Already Added!");
			}
			else
			{
				_Parent._Children.Add(this);
				Debug.Log("Added");	
			}
		}
	}

	public Vector2 GetPosition(EAnchor anchor)
	{
		// An inactive node with a parent hands back the parent's point for the same anchor,
		// walking up until it reaches an active node or the root.
		if(!gameObject.activeInHierarchy && _Parent != null)
		{
			return _Parent.GetPosition(anchor);
		}
		
		// _Dimensions is relative to the node's position: with a rect at x -50, y -20 and size 100
		// by 40, TOP_RIGHT gives position plus (50, 20). An unlisted anchor gives the position
		// itself.
		Vector3 dim = Vector3.zero;
		
		switch(anchor)
		{
		case EAnchor.CENTER:
			dim = _Dimensions.center;
			break;
		case EAnchor.TOP_LEFT:
			dim = new Vector3(_Dimensions.xMin, _Dimensions.yMax);
			break;
		case EAnchor.TOP:
			dim = new Vector3(_Dimensions.center.x, _Dimensions.yMax);
			break;
		case EAnchor.TOP_RIGHT:
			dim = new Vector3(_Dimensions.xMax, _Dimensions.yMax);
			break;
		case EAnchor.LEFT:
			dim = new Vector3(_Dimensions.xMin, _Dimensions.center.y);
			break;
		case EAnchor.RIGHT:
			dim = new Vector3(_Dimensions.xMax, _Dimensions.center.y);
			break;
		case EAnchor.BOTTOM_LEFT:
			dim = new Vector3(_Dimensions.xMin, _Dimensions.yMin);
			break;
		case EAnchor.BOTTOM:
			dim = new Vector3(_Dimensions.center.x, _Dimensions.yMin);
			break;
		case EAnchor.BOTTOM_RIGHT:
			dim = new Vector3(_Dimensions.xMax, _Dimensions.yMin);
			break;
		}
		
		return transform.position + dim;
	}
	
	void OnDrawGizmosSelected()
	{
		if(_Dimensions.width > 0.0f && _Dimensions.height > 0.0f)
		{
			Gizmos.color = Color.grey;
			Gizmos.DrawWireCube(transform.position + new Vector3(_Dimensions.center.x, _Dimensions.center.y), new Vector3(_Dimensions.width, _Dimensions.height));
		}
	}
}
