using UnityEngine;

/// <summary>
/// Places the active children in rows of _Columns cells of size _Spacing, left to right and top to
/// bottom from this object's origin.
/// </summary>
public class FUIEditorGrid : MonoBehaviour
{
	public int _Columns = 1;
	public Vector2 _Spacing;
	
	[ContextMenu("Layout")]
	public void Layout()
	{
		int index = 0;
		
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			
			if (!child.gameObject.activeSelf)
			{
				continue;
			}
			
			child.localPosition = new Vector3((index % _Columns) * _Spacing.x, -(index / _Columns) * _Spacing.y, child.localPosition.z);
			index++;
		}
	}
}
