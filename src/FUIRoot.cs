/*
 * Routes left-mouse input to FUIWidget components through a two-state machine that is polled every
 * frame. In READY, a press over a 2D collider makes its object the focus and enters PRESSED. While
 * pressed, press on and off events follow the pointer entering and leaving the focus, and
 * world-space drag deltas are forwarded. On release, press-off, click, selection and drag end are
 * sent. Every FUIWidget on the hit object receives each event. The static SendMessage helpers
 * forward an inspector-configured call to a target object.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class FUIRoot : MonoBehaviour
{
	enum EState
	{
		READY,
		PRESSED,
	}

	EState m_State;
	FUIWidget m_Focus;
	FUIWidget m_Press;
	FUIWidget m_Selected;
	Vector2 m_LastDrag;
	
	List<FUIWidget> m_FocusWidgets = new List<FUIWidget>();
	List<FUIWidget> m_SelectWidgets = new List<FUIWidget>();
	
	void Start()
	{
		Application.targetFrameRate = 60;
	}
	
	void Update ()
	{
		switch (m_State)
		{
			case EState.READY:
			{
				HandleReady();
				break;
			}
			
			case EState.PRESSED:
			{
				HandlePressed();
				break;
			}
		}
	}
	
	/// <summary>
	/// The actions for leaving the old state run before those for entering the new one.
	/// </summary>
	void ChangeState(EState newState)
	{
		switch (m_State)
		{
			case EState.READY:
			{
				break;
			}
			
			case EState.PRESSED:
			{
				// m_Press is still set only if the pointer is over the focused widget at release,
				// so releasing elsewhere gives no click or selection.
				if (m_Press != null)
				{
					OnPress(false);
					OnClick();

					if (m_Focus.IsSelectable())
					{
						m_Selected = m_Focus;
						GetWidgets(m_Selected, m_SelectWidgets);
						OnSelect(true);
					}
				}
				
				OnDragEnd();
				break;
			}
		}
		
		switch (newState)
		{
			case EState.READY:
			{
				break;
			}
			
			case EState.PRESSED:
			{
				// The start point is recorded first so the first drag delta is measured from the
				// press position. Clearing m_Press lets HandlePressed send press-on at once.
				m_LastDrag = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				m_Press = null;
				HandlePressed();
				OnDragStart();
				break;
			}
		}
		
		m_State = newState;
	}
	
	void HandleReady()
	{
		if (Input.GetMouseButtonDown(0))
		{
			FUIWidget w = GetWidget();
			
			if (m_Selected != null)
			{
				// Pressing elsewhere clears the selection only when the new target is empty space
				// or selectable; pressing a non-selectable widget keeps it.
				if (m_Selected != w)
				{
					if (w == null || w.IsSelectable())
					{
						OnSelect(false);
						m_Selected = null;
					}
				}
			}
			
			if (w != null)
			{
				m_Focus = w;
				GetWidgets(m_Focus, m_FocusWidgets);
				ChangeState(EState.PRESSED);
			}
		}
	}

	void HandlePressed()
	{
		FUIWidget w = GetWidget();
		
		// Leaving the focused widget ends the press, and coming back over it starts the press
		// again.
		if (m_Press != null && m_Focus != w)
		{
			m_Press = null;
			OnPress(false);
		}
		
		if (m_Press == null && m_Focus == w)
		{
			m_Press = w;
			OnPress(true);
		}

		if (Input.GetMouseButton(0))
		{
			Vector2 currentDrag = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			Vector2 delta = currentDrag - m_LastDrag;
			
			OnDrag(delta);
			
			m_LastDrag = currentDrag;
		}
		else
		{
			ChangeState(EState.READY);
		}
	}
	
	FUIWidget GetWidget()
	{
		// A zero-direction ray returns the collider at the pointer's world position.
		RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
		
		if (hit.collider != null)
		{
			return hit.collider.gameObject.GetComponent<FUIWidget>();
		}
		
		return null;
	}
	
	void GetWidgets(FUIWidget widget, List<FUIWidget> list)
	{
		list.Clear();
		list.AddRange(widget.gameObject.GetComponents<FUIWidget>());
	}
	
	void OnPress(bool pressed)
	{
		foreach (var w in m_FocusWidgets)
		{
			w.OnPress(pressed);
		}
	}
	
	void OnSelect(bool selected)
	{
		foreach (var w in m_SelectWidgets)
		{
			w.OnSelect(selected);
		}
	}
	
	void OnClick()
	{
		// Any focused widget that marked itself dragging during the gesture cancels the click for
		// all of them. OnDragStart clears the flag at each new press.
		foreach (var w in m_FocusWidgets)
		{
			if (w._Dragging)
			{
				return;
			}
		}
		
		foreach (var w in m_FocusWidgets)
		{
			w.OnClick();
		}
	}
	
	void OnDragStart()
	{
		foreach (var w in m_FocusWidgets)
		{
			w._Dragging = false;
			w.OnDragStart();
		}
	}
	
	void OnDragEnd()
	{
		foreach (var w in m_FocusWidgets)
		{
			w.OnDragEnd();
		}
	}
	
	void OnDrag(Vector2 delta)
	{
		foreach (var w in m_FocusWidgets)
		{
			w.OnDrag(delta);
		}
	}
	
	public static void SendMessage(FUIEventHandler handler)
	{
		if (handler != null && handler._Target != null)
		{
			if (string.IsNullOrEmpty(handler._Method))
			{
				Debug.LogError ("FUIEventHandler, method is null or empty!");
				return;
			}
			
			handler._Target.SendMessage(handler._Method);
		}
	}
	
	public static void SendMessage(FUIEventHandler handler, object param)
	{
		if (handler != null && handler._Target != null)
		{
			if (string.IsNullOrEmpty(handler._Method))
			{
				Debug.LogError ("FUIEventHandler, method is null or empty!");
				return;
			}
			
			// Unlike the overload without a parameter, this one skips targets that are inactive.
			if (handler._Target.activeSelf)
			{
				handler._Target.SendMessage(handler._Method, param);
			}
		}
	}
}

[Serializable]
public class FUIEventHandler
{
	public GameObject _Target;
	public string _Method;
}
