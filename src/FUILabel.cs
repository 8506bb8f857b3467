/*
 * Shows _Text on a TextMesh as is, clamped to _Width with an ellipsis, or wrapped to _Width,
 * measuring with a lazily created TextSize helper. SetText stores the text but reformats only
 * while the object is active. OnEnable reformats, so text set while inactive is applied later. The
 * helper is destroyed along with the component.
 */
using UnityEngine;


public class FUILabel : MonoBehaviour 
{
	public enum EMode
	{
		NONE,
		CLAMP,
		WRAP
	}

	public EMode _Mode;
	public float _Width;
	public string _Text;
	public string _EllipsisString = "...";
	public TextMesh _TextMesh;
	private TextSize _TextSize;
	
	/// <summary>
	/// Below zero means the ellipsis has not been measured yet; once measured, the width stays
	/// cached for the component's life.
	/// </summary>
	private float _EllipsisStringWidth = -1.0f;

	void Start () 
	{
		SetText(_Text);
	}

	[ContextMenu("Break Text")]
	void BreakText()
	{
		// Each pass starts from the full stored text, so clamping or wrapping never compounds
		// across calls.
		_TextMesh.text = _Text;
		
		switch(_Mode)
		{
		case EMode.NONE:
			break;
		case EMode.CLAMP:
			ClampText();
			break;
		case EMode.WRAP:
			WrapText();
			break;
		default:
			break;
		}
	}
	
	void WrapText()
	{	
		if(_TextSize == null)
		{
			_TextSize = new TextSize(_TextMesh);
		}
		
		_TextSize.FitToWidth(_Width);
	}
	
	void ClampText()
	{
		if(_TextSize == null)
		{
			_TextSize = new TextSize(_TextMesh);
		}
		
		if(_TextSize.width > _Width)
		{
			if(_EllipsisStringWidth < 0.0f)
			{
				// Measures the ellipsis by briefly showing it, then restores the full text before
				// clamping.
				_TextMesh.text = _EllipsisString;
				_EllipsisStringWidth = _TextSize.width;
				_TextMesh.text = _Text;
			}
			
			// If the ellipsis alone fills the width, the text is left unclamped.
			if(_Width - _EllipsisStringWidth > 0.0f)
			{
				_TextSize.ClampToWidth(_Width - _EllipsisStringWidth);
				_TextMesh.text += _EllipsisString;
			}
		}
	}
	
	void OnDrawGizmosSelected()
	{
		if(_Width > 0.0f)
		{
			// The gizmo box is _Width wide and ten character sizes tall, shifted so the TextMesh
			// anchor sits on the matching edge or corner.
			Vector3 boxSize = new Vector3(_Width, _TextMesh.characterSize * 10.0f, 0.0f);
			Vector3 halfBoxSize = new Vector3(boxSize.x / 2.0f, boxSize.y / 2.0f, 0.0f);

			Gizmos.color = Color.yellow;
		
			switch(_TextMesh.anchor)
			{
			case TextAnchor.LowerCenter:
				Gizmos.DrawWireCube(transform.position + new Vector3(0.0f, halfBoxSize.y, 0.0f), boxSize);
				break;
			case TextAnchor.LowerLeft:
				Gizmos.DrawWireCube(transform.position + new Vector3(halfBoxSize.x, halfBoxSize.y, 0.0f), boxSize);
				break;
			case TextAnchor.LowerRight:
				Gizmos.DrawWireCube(transform.position + new Vector3(-halfBoxSize.x, halfBoxSize.y, 0.0f), boxSize);
				break;
			case TextAnchor.MiddleCenter:
				Gizmos.DrawWireCube(transform.position, boxSize);
				break;
			case TextAnchor.MiddleLeft:
				Gizmos.DrawWireCube(transform.position + new Vector3(halfBoxSize.x, 0.0f, 0.0f), boxSize);
				break;
			case TextAnchor.MiddleRight:
				Gizmos.DrawWireCube(transform.position + new Vector3(-halfBoxSize.x, 0.0f, 0.0f), boxSize);
				break;
			case TextAnchor.UpperCenter:
				Gizmos.DrawWireCube(transform.position + new Vector3(0.0f, -halfBoxSize.y, 0.0f), boxSize);
				break;
			case TextAnchor.UpperLeft:
				Gizmos.DrawWireCube(transform.position + new Vector3(halfBoxSize.x, -halfBoxSize.y, 0.0f), boxSize);
				break;
			case TextAnchor.UpperRight:
				Gizmos.DrawWireCube(transform.position + new Vector3(-halfBoxSize.x, -halfBoxSize.y, 0.0f), boxSize);
				break;
			}
		}
	
	}
	
	public void SetText(string text)
	{
		_Text = text;
		
		if(gameObject.activeInHierarchy)
		{
			BreakText();
		}
	}
	
	void OnEnable()
	{
		BreakText();
	}
	
	void OnDestroy()
	{
		if(_TextSize != null)
		{
			_TextSize.Destroy();
			_TextSize = null;
		}
	}
				
}
