using System;
using System.IO;
using System.Text.Json;

/// <summary>
/// The level list from Resources/levels.json: the base levels, then the update packs in the order
/// they unlock, which is _UpdatePacks read from the end.
/// </summary>
[Serializable]
public class CLevelData
{
	public CLevel[] _Levels;
	public int[] _UpdatePacks;

	/// <summary>
	/// Levels playable now: all levels less the packs not yet unlocked (the first entries of
	/// _UpdatePacks).
	/// </summary>
	public int _LevelCount
	{
		get
		{
			int count = _Levels.Length;
			for (int i = 0; i < _UpdatePacks.Length - CGameLogic.GetInstance()._Player._UpdatePacksUnlocked; i++)
			{
				count -= _UpdatePacks[i];
			}
			return count;
		}
	}

	public static CLevelData Load()
	{
		string json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "levels.json"));
		return JsonSerializer.Deserialize<CLevelData>(json, new JsonSerializerOptions { IncludeFields = true });
	}
}
