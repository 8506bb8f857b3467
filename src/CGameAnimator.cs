/*
 * Runs several independent tweens, each a separate channel with its own target, run flag and
 * progress. A start method stores the target, resets progress to 0 and sets the flag. Update then
 * advances each flagged channel by deltaTime over its duration, samples its AnimationCurve, and
 * writes rotation, position, scale or sprite colour. Starting a channel again replaces its target
 * and leaves the old object where it was, except Fold, which first snaps the old object to its
 * end. Only a finishing fold raises _OnCompleted.
 */
using UnityEngine;

public class CGameAnimator: MonoBehaviour
{

	bool coinRun = false;
	GameObject _Coin;
	/// <summary>
	/// Duration in seconds. Each frame adds deltaTime divided by this to progress, so 0.5 finishes
	/// the spin in half a second.
	/// </summary>
	public float _RotateCoinTime;
	public AnimationCurve _RotateCoinCurve;
	float _CoinProgress;

	public bool flightRun = false;
	GameObject _Flyer;
	Vector3 _FlightFrom;
	Vector3 _FlightTo;
	/// <summary>
	/// Flight, resize and letter durations come from the start call; the other channels use
	/// inspector-set durations.
	/// </summary>
	float _FlightTime;
	public AnimationCurve _FlightCurve;
	float _FlightProgress;

	bool resizeRun = false;
	GameObject _Resized;
	float _ResizeTime;
	/// <summary>
	/// Fraction to shrink by: scale = 1 − size × curve. A size of 0.2 ends at scale 0.8 if the
	/// curve ends at 1.
	/// </summary>
	float _ResizeSize;
	public AnimationCurve _ResizeCurve;
	float _ResizeProgress;

	bool letterRun = false;
	GameObject _Letter;
	float _LetterTime;
	public AnimationCurve _RotateLetterCurve;
	float _LetterProgress;

	bool wiggleRun = false;
	GameObject _WiggleObject;
	/// <summary>
	/// Degrees about Z reached when the curve value is 1.
	/// </summary>
	public float _WiggleAmplitude;
	public float _WiggleTime;
	public AnimationCurve _WiggleCurve;
	float _WiggleProgress;

	public bool attractRun = false;
	GameObject _AttractObject;
	public float _AttractAmplitude;
	public float _AttractTime;
	public AnimationCurve _AttractCurve;
	float _AttractProgress;

	bool popRun = false;
	GameObject _PopIcon;
	public float _PopTime;
	public AnimationCurve _PopCurve;
	float _PopProgress;

	public bool popCoinRun = false;
	GameObject _PopCoin;
	public float _PopCoinTime;
	public AnimationCurve _PopCoinCurve;
	float _PopCoinProgress;

	bool popProgressLevelRun = false;
	GameObject _PopProgressLevel;
	public float _PopProgressLevelTime;
	public AnimationCurve _PopProgressLevelCurve;
	float _PopProgressLevelProgress;

	public bool blinkRun = false;
	FUISpriteBase _BlinkSprite;
	/// <summary>
	/// Alpha captured when Blink starts. Each frame's alpha is this value times the curve, so a
	/// curve value of 0.5 gives half the starting opacity instead of compounding on an alpha that
	/// has already faded.
	/// </summary>
	Color _BlinkColor;
	public float _BlinkDelay;
	public float _BlinkTime;
	public AnimationCurve _BlinkCurve;
	float _BlinkProgress;
	float _BlinkStartTime;
	/// <summary>
	/// Stays false until _BlinkDelay seconds after _BlinkStartTime; blink progress only advances
	/// after that.
	/// </summary>
	bool blinkUpdating = false;

	bool foldRun = false;
	GameObject _Folded;
	Vector3 _FoldFrom;
	Vector3 _FoldTo;
	public float _FoldTime;
	public AnimationCurve _FoldCurve;
	float _FoldProgress;

	public event System.Action _OnCompleted;

	public void RotateCoin(GameObject coin)
	{
		_Coin = coin;
		coinRun = true;
		_CoinProgress = 0;
	}

	public void Fly(GameObject flyer, GameObject to, float time)
	{
		_Flyer = flyer;
		// Both endpoints are read in world space once at start, so moving `to` during the flight
		// does not redirect it.
		_FlightFrom = flyer.transform.position;
		_FlightTo = to.transform.position;
		_FlightTime = time;
		_FlightProgress = 0;
		flightRun = true;
	}

	public void Resize(GameObject resized, float size, float time)
	{
		_Resized = resized;
		_ResizeSize = size;
		_ResizeTime = time;
		_ResizeProgress = 0;
		resizeRun = true;
	}

	public void RotateLetter(GameObject letter, float time)
	{
		_Letter = letter;
		// The letter starts flipped 180° about X. UpdateLetter turns it up to another 180°, so it
		// ends at 360°, the same orientation as no rotation, when the curve ends at 1.
		_Letter.transform.localRotation = Quaternion.Euler(180, 0, 0);
		_LetterTime = time;
		_LetterProgress = 0;
		letterRun = true;
	}

	public void Wiggle(GameObject gObject)
	{
		_WiggleObject = gObject;
		_WiggleProgress = 0;
		wiggleRun = true;
	}

	public void Attract(GameObject gObject)
	{
		_AttractObject = gObject;
		_AttractProgress = 0;
		attractRun = true;
	}

	public void PopIcon(GameObject icon)
	{
		_PopIcon = icon;
		_PopProgress = 0;
		popRun = true;
	}

	public void PopCoin(GameObject coin)
	{
		_PopCoin = coin;
		_PopCoinProgress = 0;
		popCoinRun = true;
	}

	public void PopProgress(GameObject progress)
	{
		_PopProgressLevel = progress;
		_PopProgressLevelProgress = 0;
		popProgressLevelRun = true;
	}

	public void Blink(FUISpriteBase sprite)
	{
		_BlinkSprite = sprite;
		_BlinkColor = sprite._Color;
		_BlinkProgress = 0;
		blinkUpdating = false;
		blinkRun = true;
		_BlinkStartTime = Time.time;
	}

	/// <summary>
	/// Slides the object to the local position `to`. A fold still running ends at its target
	/// first, without raising _OnCompleted.
	/// </summary>
	public void Fold(GameObject folded, Vector3 to)
	{
		if (foldRun)
		{
			_Folded.transform.localPosition = _FoldTo;
		}
		_Folded = folded;
		// Fold works in local position, unlike Fly, which uses world position.
		_FoldFrom = folded.transform.localPosition;
		_FoldTo = to;
		_FoldProgress = 0;
		foldRun = true;
	}

	void Update()
	{
		if (coinRun)
		{
			UpdateCoin();
		}
		if (flightRun)
		{
			UpdateFlight();
		}
		if (resizeRun)
		{
			UpdateResize();
		}
		if(letterRun)
		{
			UpdateLetter();
		}
		if(wiggleRun)
		{
			UpdateWiggle();
		}
		if(attractRun)
		{
			UpdateAttract();
		}
		if(popRun)
		{
			UpdatePop ();
		}
		if (popCoinRun)
		{
			UpdatePopCoin();
		}
		if (popProgressLevelRun)
		{
			UpdateProgressLevel();
		}
		if(blinkRun)
		{
			UpdateBlink();
		}
		if (foldRun)
		{
			UpdateFold();
		}
	}

	void UpdateCoin()
	{
		// Clamp01 caps progress at 1, so even after a long frame the last update samples the
		// curve's end exactly. A zero duration with a positive deltaTime gives infinity, which
		// clamps to 1 and finishes in one frame.
		_CoinProgress = Mathf.Clamp01(_CoinProgress + Time.deltaTime / _RotateCoinTime);
		_Coin.transform.localRotation = Quaternion.Euler(0, 360 * _RotateCoinCurve.Evaluate(_CoinProgress), 0);
		if (_CoinProgress >= 1)
		{
			coinRun = false;
		}
	}

	void UpdateFlight()
	{
		_FlightProgress = Mathf.Clamp01(_FlightProgress + Time.deltaTime / _FlightTime);
		_Flyer.transform.position = Vector3.Lerp(_FlightFrom, _FlightTo, _FlightCurve.Evaluate(_FlightProgress));
		if (_FlightProgress >= 1)
		{
			flightRun = false;
		}
	}

	void UpdateResize()
	{
		_ResizeProgress = Mathf.Clamp01(_ResizeProgress + Time.deltaTime / _ResizeTime);
		float scale = 1 - _ResizeSize * _ResizeCurve.Evaluate(_ResizeProgress);
		// Z scale is set to 0; the pop channels do the same.
		_Resized.transform.localScale = new Vector3(scale, scale, 0);
		if (_ResizeProgress >= 1)
		{
			resizeRun = false;
		}
	}

	void UpdateLetter()
	{
		_LetterProgress = Mathf.Clamp01(_LetterProgress + Time.deltaTime / _LetterTime);
		_Letter.transform.localRotation = Quaternion.Euler(180 + 180 * _RotateLetterCurve.Evaluate(_LetterProgress), 0, 0);
		if (_LetterProgress >= 1)
		{
			letterRun = false;
		}
	}
	
	void UpdateWiggle()
	{
		_WiggleProgress = Mathf.Clamp01(_WiggleProgress + Time.deltaTime / _WiggleTime);
		_WiggleObject.transform.localRotation = Quaternion.Euler(0, 0, _WiggleAmplitude * _WiggleCurve.Evaluate(_WiggleProgress));
		if (_WiggleProgress >= 1)
		{
			wiggleRun = false;
		}
	}

	void UpdateAttract()
	{
		_AttractProgress = Mathf.Clamp01(_AttractProgress + Time.deltaTime / _AttractTime);
		// Same formula as wiggle. The two differ only in their inspector amplitude, duration and
		// curve, and they can run at the same time on different objects.
		_AttractObject.transform.localRotation = Quaternion.Euler(0, 0, _AttractAmplitude * _AttractCurve.Evaluate(_AttractProgress));
		if (_AttractProgress >= 1)
		{
			attractRun = false;
		}
	}

	void UpdatePop()
	{
		_PopProgress = Mathf.Clamp01(_PopProgress + Time.deltaTime / _PopTime);
		// Here the curve value is the scale itself, so a curve from 0 to 1 grows the icon from
		// nothing to full size.
		float scale = _PopCurve.Evaluate(_PopProgress);
		_PopIcon.transform.localScale = new Vector3(scale, scale, 0);
		if (_PopProgress >= 1)
		{
			popRun = false;
		}
	}

	void UpdatePopCoin()
	{
		_PopCoinProgress = Mathf.Clamp01(_PopCoinProgress + Time.deltaTime / _PopCoinTime);
		float scale = _PopCoinCurve.Evaluate(_PopCoinProgress);
		_PopCoin.transform.localScale = new Vector3(scale, scale, 0);
		if (_PopCoinProgress >= 1)
		{
			popCoinRun = false;
		}
	}

	void UpdateProgressLevel()
	{
		_PopProgressLevelProgress = Mathf.Clamp01(_PopProgressLevelProgress + Time.deltaTime / _PopProgressLevelTime);
		float scale = _PopProgressLevelCurve.Evaluate(_PopProgressLevelProgress);
		_PopProgressLevel.transform.localScale = new Vector3(scale, scale, 0);
		if (_PopProgressLevelProgress >= 1)
		{
			popProgressLevelRun = false;
		}
	}

	void UpdateBlink()
	{
		if(!blinkUpdating)
		{
			if(_BlinkStartTime + _BlinkDelay < Time.time)
			{
				blinkUpdating = true;
			}
		}
		else
		{
			// Progress is not clamped and this method never clears blinkRun. After the curve's
			// last key, the alpha follows the curve's post-wrap mode until Blink is called again.
			_BlinkProgress = _BlinkProgress + Time.deltaTime / _BlinkTime;
			_BlinkSprite.ChangeColor(_BlinkSprite._Color.WithAlpha(_BlinkColor.a * _BlinkCurve.Evaluate(_BlinkProgress)));
		}
	}

	void UpdateFold()
	{
		_FoldProgress = Mathf.Clamp01(_FoldProgress + Time.deltaTime / _FoldTime);
		_Folded.transform.localPosition = Vector3.Lerp(_FoldFrom, _FoldTo, _FoldCurve.Evaluate(_FoldProgress));
		if (_FoldProgress >= 1)
		{
			foldRun = false;
			if (_OnCompleted != null)
			{
				_OnCompleted();
			}
		}
	}

}
