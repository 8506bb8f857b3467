/*
 * Moves this transform's local position along one axis as a scroll view. Drag input accumulates
 * between frames, and Update samples it as a velocity. A two-state machine then either follows the
 * finger (DRAG) or coasts on momentum while a spring pulls back inside _Range (READY). Releasing
 * seeds the momentum from the average of the velocities recorded during the drag. InitDrag
 * rebuilds the drag origin so that entering DRAG causes no jump.
 */
using UnityEngine;

public class CScrollview : CScrollWidget 
{
	private enum EState
	{
		READY,
		DRAG
	}

	public Vector2 _Range;

	public float _MomentumDamping;
	public float _SpringStrength;
	
	/// <summary>
	/// Share of out-of-range drag that is shown: at 0.2, dragging 50 units past an edge moves the
	/// content 10.
	/// </summary>
	private float _ExcessResistance = 0.2f;
	
	private EState _State;
	
	private Vector3 _StartDragPosition;
	private float _AccumulatedDrag;
	private float _DeltaDrag;
	private float _Momentum;
	
	private CDragHistory _DragHistory = new CDragHistory();

	public event System.Action _OnStartDrag;
	public event System.Action _OnEndDrag;
	public event System.Action<Vector2> _OnDrag;

	// Update is called once per frame
	void Update () 
	{
		// Records this frame's drag speed in units per second, including zero while idle;
		// _DeltaDrag is cleared at the end so each sample covers exactly one frame.
		_DragHistory.Add(_DeltaDrag / Time.deltaTime);
	
		switch(_State)
		{
		case EState.READY:
			HandleReady();
			break;
		case EState.DRAG:
			HandleDrag();
			break;
		}
		
		_DeltaDrag = 0.0f;
	}
	
	void HandleReady()
	{
		_Momentum = Mathf.Lerp(_Momentum, 0.0f, Time.deltaTime * _MomentumDamping);
	
		float position = _Direction == EDirection.HORIZONTAL ? transform.localPosition.x : transform.localPosition.y;
		float clampedPosition = Mathf.Clamp(position, _Range.x, _Range.y);
		
		float excess = position - clampedPosition;

		// The excess term springs back toward the range: at position 110 with range (0,100) and
		// _SpringStrength 5, it adds -50 units per second to the motion.
		float newPosition = position + (_Momentum - excess * _SpringStrength) * Time.deltaTime;
		
		transform.localPosition = _Direction == EDirection.HORIZONTAL ? transform.localPosition.WithX(newPosition) : transform.localPosition.WithY(newPosition);
	}
	
	void HandleDrag()
	{
		float position = (_Direction == EDirection.HORIZONTAL ? _StartDragPosition.x : _StartDragPosition.y) + _AccumulatedDrag;
		float clampedPosition = Mathf.Clamp(position, _Range.x, _Range.y);

		float excess = position - clampedPosition;
		
		transform.localPosition = _Direction == EDirection.HORIZONTAL ? transform.localPosition.WithX(clampedPosition + (excess * _ExcessResistance)) : transform.localPosition.WithY(clampedPosition + (excess * _ExcessResistance));
	}
	
	void ChangeState(EState newState)
	{
		switch(newState)
		{
		case EState.READY:
			// Release velocity is the average of the samples recorded since the drag began.
			_Momentum = _DragHistory.GetAverage();
			break;
		case EState.DRAG:
			_DragHistory.Clear();
			InitDrag();
			_Momentum = 0.0f;
			break;
		}
		
		_State = newState;
	}
	
	void InitDrag()
	{
		float position = _Direction == EDirection.HORIZONTAL ? transform.localPosition.x : transform.localPosition.y;
		float clampedPosition = Mathf.Clamp(position, _Range.x, _Range.y);
		
		float excess = position - clampedPosition;
		
		// The origin is always _Range.x, and _AccumulatedDrag is chosen so HandleDrag reproduces
		// the current position. With range (0,100) and position -10, the excess is -10 and the
		// drag becomes -50. HandleDrag clamps -50 to 0 and shows 0 + (-50 * 0.2) = -10.
		_StartDragPosition = _Direction == EDirection.HORIZONTAL ? transform.localPosition.WithX(_Range.x) : transform.localPosition.WithY(_Range.x);
		
		if(excess < 0.0f)
		{
			_AccumulatedDrag = excess / _ExcessResistance;
		}
		else if(excess > 0.0f)
		{
			_AccumulatedDrag = ((excess / _ExcessResistance) + (_Range.y - _Range.x));
		}
		else
		{
			_AccumulatedDrag = position - _Range.x;
		}
	}

	public override void StartDrag() 
	{
		if(_State == EState.READY)
		{
			ChangeState(EState.DRAG);
		
			if(_OnStartDrag != null)
				_OnStartDrag();
		}
	}

	public override void EndDrag()
	{
		if(_State == EState.DRAG)
		{
			ChangeState(EState.READY);
		
			if(_OnEndDrag != null)
				_OnEndDrag();
		}
	}

	public override void Drag(Vector2 delta)
	{
		float drag = _Direction == EDirection.HORIZONTAL ? delta.x : delta.y;
	
		_DeltaDrag += drag;
		_AccumulatedDrag += drag;

		if(_OnDrag != null)
			_OnDrag(delta);
	}
	
	public void ChangeRange(float from, float to)
	{
		_Range = new Vector2(from, to);
		
		// Re-deriving the drag origin keeps the content where it is under the new range.
		if(_State == EState.DRAG)
		{
			InitDrag();
		}
	}

	public float GetMomentum()
	{
		return _Momentum;
	}
	
	public void SetMomentum(float momentum)
	{
		_Momentum = momentum;
	}
}
