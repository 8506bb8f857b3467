/*
 * Base for screens: Activate, Deactivate and OnResize each run a one-time lazy Init first, so a
 * subclass's Init runs before any of them, whichever is called first. Screens with
 * _CustomActivation set skip the SetActive toggling and handle visibility themselves. Protected
 * helpers fit a secondary orthographic scroll camera to a band of the main camera's view, set
 * scrollview ranges, and empty a container of its children.
 */
using UnityEngine;
using System.Collections;

public class CBaseScreen: CInteractionBase
{
	public bool _CustomActivation;
	bool _Initialized;
	
	public virtual void Init()
	{
	}
	
	public virtual void Activate()
	{
		EnsureInit();
		if (!_CustomActivation)
		{
			gameObject.SetActive(true);
		}
	}
	
	public virtual void Deactivate()
	{
		EnsureInit();
		if(!_CustomActivation)
		{
			gameObject.SetActive(false);
		}
	}
	
	public virtual void OnResize()
	{
		EnsureInit();
	}
	
	public virtual string GetScreenName()
	{
		return string.Empty;
	}
	
	void EnsureInit()
	{
		if (!_Initialized)
		{
			// The flag is set before Init runs, so an Init that calls Activate or OnResize does
			// not enter Init a second time.
			_Initialized = true;
			Init();
		}
	}
	
	protected void AdjustScrollviewCamera(Camera adjustedCamera, float top)
	{
		// Example: main size 10 and top 4 give size 8, a viewport height of 0.8 from the bottom,
		// and y −2, so the camera covers the lower 16 units and leaves 4 units at the top
		// uncovered.
		adjustedCamera.orthographicSize = Camera.main.orthographicSize - 0.5f * top;
		adjustedCamera.rect = new Rect(0, 0, 1, adjustedCamera.orthographicSize / Camera.main.orthographicSize);
		adjustedCamera.transform.localPosition = adjustedCamera.transform.localPosition.WithY(-0.5f * top);
	}

	protected void AdjustScrollviewCamera(Camera adjustedCamera, float top, float bottom)
	{
		adjustedCamera.orthographicSize = Camera.main.orthographicSize - 0.5f * (top + bottom);

		adjustedCamera.rect = new Rect(0, 0.5f * bottom / Camera.main.orthographicSize, 1, adjustedCamera.orthographicSize / Camera.main.orthographicSize);
		adjustedCamera.transform.localPosition = adjustedCamera.transform.localPosition.WithY(-0.5f * (top - bottom));
	}

	protected void AdjustSizedScrollviewCamera(Camera adjustedCamera, float top, float size)
	{
		// bottom is whatever is left of the main view's full height below top plus size. For
		// example, main size 10, top 4 and size 12 give bottom 4.
		float bottom = Camera.main.orthographicSize * 2 - (top + size);
		adjustedCamera.orthographicSize = Camera.main.orthographicSize - 0.5f * (top + bottom);
		
		adjustedCamera.rect = new Rect(0, 0.5f * bottom / Camera.main.orthographicSize, 1, adjustedCamera.orthographicSize / Camera.main.orthographicSize);
		adjustedCamera.transform.localPosition = adjustedCamera.transform.localPosition.WithY(-0.5f * (top - bottom));
	}

	protected void AdjustScrollview(CScrollview scrollview, Camera camera, float range)
	{
		// The scroll range is the content length beyond the camera's visible height. It is clamped
		// at 0, so content shorter than the view does not scroll.
		scrollview._Range = new Vector2(0, Mathf.Max(0, range - camera.orthographicSize * 2));
	}

	protected void AdjustHorizontalScrollview(CScrollview scrollview, float range, float width = 560, float offset = 0)
	{
		scrollview._Range = new Vector2(offset * 2 - Mathf.Max(0, range - width), offset);
		// Content narrower than width would push the lower bound above offset (offset 10, range
		// 500 gives x = 20). It is capped so that x never exceeds y.
		if (scrollview._Range.x > scrollview._Range.y)
		{
			scrollview._Range.x = scrollview._Range.y;
		}
	}

	protected void Clear(Transform container, IList list = null, GameObject root = null)
	{
		if (list != null)
		{
			list.Clear();
		}
		while (container.childCount > 0)
		{
			Transform child = container.GetChild(0);
			// Destroy only takes effect at the end of the frame. Detaching the child first makes
			// childCount drop now; otherwise GetChild(0) keeps returning the same child and the
			// loop never ends.
			child.parent = null;
			Destroy(child.gameObject);
		}
		if (root != null)
		{
			root.SetActive(false);
		}
	}

	public virtual void SetColorScheme(CColorScheme scheme)
	{
	}

	public virtual void OnBack()
	{
		Debug.LogWarning("Back navigation called on Base screen!");
	}

}
