using UnityEngine;

/// <summary>
/// The levels grid: solved levels show their icon, the newest open level and the ones before it
/// can be played again, later ones are locked.
/// </summary>
public class CThumbsScreen : CBaseScreen
{
	public FUIEditorGrid _Grid;
	public GameObject _ThumbPrefab;

	public void FillGrid(CLevelData levelData)
	{
		Clear(_Grid.transform);
		int progress = _GameLogic._Player._Progress;
		for (int level = 1; level <= levelData._LevelCount; level++)
		{
			// Locked items are told apart by their name only.
			CThumbItemGUI item = _Grid.transform.InstantiateIndexedChild<CThumbItemGUI>(_ThumbPrefab, level, level <= progress ? "Thumb" : "Locked");
			item._Id = level;
			item._Focus.SetActive(level == _GameLogic._GameScreen._CurrentLevel);
			item._Icon.SetActive(level < progress);
		}
		_Grid.Layout();
	}

	public void OnThumbPress(CThumbItemGUI item)
	{
		if (item._Id <= _GameLogic._Player._Progress)
		{
			CAudioManager.PlayMenuClick();
			_GameLogic._GameScreen.LoadLevel(item._Id, true);
			_GameLogic._GameScreen.OnMenu();
		}
	}

	public override void OnBack()
	{
		_GameLogic._GameScreen.OnMenu();
	}
}
