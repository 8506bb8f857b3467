using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The puzzle: the level's icon, a slot per letter of its name and a keyboard of letter keys.
/// </summary>
public class CGameScreen : CBaseScreen
{
	public GameObject _Icon;
	public FUIEditorGrid _Slots;
	public GameObject _SlotPrefab;
	public FUIEditorGrid _Keyboard;
	public GameObject _KeyPrefab;
	public TextMesh _CoinsLabel;
	public GameObject _GameEndText;
	public CUnlockForm _UnlockForm;
	public CNotifyForm _NotifyForm;
	public CLevelData _LevelData;
	public int _KeyboardSize = 12;
	public int _LevelAward = 3;
	/// <summary>
	/// The level shown; past the playable levels, the game end.
	/// </summary>
	public int _CurrentLevel;

	string answer;
	List<TextMesh> slots = new List<TextMesh>();
	List<CKeyboardLetterGUI> keys = new List<CKeyboardLetterGUI>();
	// The key whose letter fills each slot; null for empty and exposed slots.
	CKeyboardLetterGUI[] slotKeys;
	// Keyboard state of the level shown: the player's own for the newest level, kept over a
	// restart; a throwaway one for a level played again, so that it leaves the newest level's alone.
	CPlayer keyboard;

	protected override void Awake()
	{
		base.Awake();
		_LevelData = CLevelData.Load();
	}

	public void LoadLevel(int level, bool animated)
	{
		CPlayer player = _GameLogic._Player;
		_CurrentLevel = level;
		keyboard = level == player._Progress ? player : new CPlayer();
		Clear(_Slots.transform, slots);
		Clear(_Keyboard.transform, keys);
		UpdateCoins();
		bool playable = level <= _LevelData._LevelCount;
		_Icon.SetActive(playable);
		_GameEndText.SetActive(!playable);
		if (playable)
		{
			if (animated)
			{
				CAudioManager.PlayNext();
			}
			CLevel data = _LevelData._Levels[level - 1];
			answer = data.Name.Replace(" ", "").ToUpper();
			if (keyboard._KeyboardLabels == null || keyboard._KeyboardLevel != level)
			{
				System.Random random = new System.Random();
				char[] labels = new char[Mathf.Max(_KeyboardSize, answer.Length)];
				for (int i = 0; i < labels.Length; i++)
				{
					labels[i] = i < answer.Length ? answer[i] : (char)('A' + random.Next(26));
				}
				Extensions.Shuffle(random, labels);
				keyboard._KeyboardLevel = level;
				keyboard._KeyboardLabels = new string(labels);
				keyboard._RemovedKeyIndices = new List<int>();
				keyboard._LettersExposed = false;
			}
			slotKeys = new CKeyboardLetterGUI[answer.Length];
			for (int i = 0; i < answer.Length; i++)
			{
				TextMesh slot = _Slots.transform.InstantiateIndexedChild<TextMesh>(_SlotPrefab, i, "Slot");
				// Exposed letters are always the same slots, every other one from the first.
				slot.text = keyboard._LettersExposed && i % 2 == 0 ? answer[i].ToString() : "";
				slots.Add(slot);
			}
			for (int i = 0; i < keyboard._KeyboardLabels.Length; i++)
			{
				CKeyboardLetterGUI key = _Keyboard.transform.InstantiateIndexedChild<CKeyboardLetterGUI>(_KeyPrefab, i, "Key");
				key._Index = i;
				key._Label.text = keyboard._KeyboardLabels[i].ToString();
				keys.Add(key);
			}
			_Slots.Layout();
			_Keyboard.Layout();
			foreach (int index in keyboard._RemovedKeyIndices)
			{
				keys[index].gameObject.SetActive(false);
			}
			_GameLogic._HintsScreen.ResetHints();
			if (keyboard._LettersExposed)
			{
				_GameLogic._HintsScreen.SetUsedExpose();
			}
			// Keys gone beyond those of the exposed letters were removed by the remove-letters hint.
			if (keyboard._RemovedKeyIndices.Count > (keyboard._LettersExposed ? (answer.Length + 1) / 2 : 0))
			{
				_GameLogic._HintsScreen.SetUsedRemoveLetters();
			}
			_GameLogic._InfoScreen.UpdateInfo(data);
		}
		_GameLogic._ThumbsScreen.FillGrid(_LevelData);
	}

	public void OnKeyboardPress(CKeyboardLetterGUI key)
	{
		int slot = NextEmptySlot();
		if (slot < 0)
		{
			return;
		}
		CAudioManager.PlayKeyTap();
		slots[slot].text = key._Label.text;
		slotKeys[slot] = key;
		key.gameObject.SetActive(false);
		if (NextEmptySlot() < 0)
		{
			CheckAnswer();
		}
	}

	int NextEmptySlot()
	{
		return slots.FindIndex(slot => string.IsNullOrEmpty(slot.text));
	}

	void CheckAnswer()
	{
		string typed = "";
		foreach (TextMesh slot in slots)
		{
			typed += slot.text;
		}
		if (typed == answer)
		{
			Solved();
		}
		else
		{
			CAudioManager.PlayWrong();
			ClearSlots();
		}
	}

	/// <summary>
	/// Typed letters go back to their keys; exposed letters stay.
	/// </summary>
	void ClearSlots()
	{
		for (int i = 0; i < slots.Count; i++)
		{
			if (slotKeys[i] != null)
			{
				slotKeys[i].gameObject.SetActive(true);
				slotKeys[i] = null;
				slots[i].text = "";
			}
		}
	}

	void Solved()
	{
		CPlayer player = _GameLogic._Player;
		int level = _CurrentLevel;
		CAudioManager.PlayCorrect();
		player._Coins += _LevelAward;
		player._Score += _LevelAward;
		if (level == player._Progress)
		{
			player._Progress++;
		}
		keyboard._KeyboardLabels = null;
		bool last = level >= _LevelData._LevelCount;
		if (last)
		{
			player._FinishedLastLevel = true;
		}
		_GameLogic.SavePlayer();
		if (PlayerPrefs.GetString("GameMode") == "Contest")
		{
			LeaderboardHandler.Instance.SaveScore(_LevelAward, player._Score, level);
		}
		LoadLevel(level + 1, true);
		if (last)
		{
			CAudioManager.PlayFinalLevelWin();
			if (!player._NotifyRegistered)
			{
				_NotifyForm.gameObject.SetActive(true);
			}
		}
	}

	void RemoveKey(CKeyboardLetterGUI key)
	{
		key.gameObject.SetActive(false);
		keyboard._RemovedKeyIndices.Add(key._Index);
	}

	public void HintExpose()
	{
		ClearSlots();
		keyboard._LettersExposed = true;
		for (int i = 0; i < slots.Count; i += 2)
		{
			string letter = answer[i].ToString();
			slots[i].text = letter;
			RemoveKey(keys.Find(key => key.gameObject.activeSelf && key._Label.text == letter));
		}
	}

	public void HintRemoveLetters()
	{
		ClearSlots();
		string needed = "";
		for (int i = 0; i < slots.Count; i++)
		{
			if (string.IsNullOrEmpty(slots[i].text))
			{
				needed += answer[i];
			}
		}
		foreach (CKeyboardLetterGUI key in keys)
		{
			if (key.gameObject.activeSelf)
			{
				int at = needed.IndexOf(key._Label.text[0]);
				if (at >= 0)
				{
					needed = needed.Remove(at, 1);
				}
				else
				{
					RemoveKey(key);
				}
			}
		}
	}

	public void HintSolve()
	{
		if (slots.Count > 0)
		{
			for (int i = 0; i < slots.Count; i++)
			{
				slots[i].text = answer[i].ToString();
			}
			Solved();
		}
	}

	public void UpdateCoins()
	{
		_CoinsLabel.text = _GameLogic._Player._Coins.ToString();
	}

	/// <summary>
	/// Opens the menu area on the main menu, or closes it when open.
	/// </summary>
	public void OnMenu()
	{
		if (_GameLogic._CurrentScreen != null)
		{
			_GameLogic.FoldInVertical();
		}
		else
		{
			_GameLogic.FoldOutVertical(_GameLogic._MenuScreen);
		}
	}

	public void OnHints()
	{
		_GameLogic.FoldOutVertical(_GameLogic._HintsScreen);
	}

	public void OnInfo()
	{
		_GameLogic.FoldOutVertical(_GameLogic._InfoScreen);
	}

	public void OnThumbs()
	{
		_GameLogic.FoldOutVertical(_GameLogic._ThumbsScreen);
	}

	public void ShowUnlockForm()
	{
		_UnlockForm.Init();
	}

	public void OnUnlockFormClose(bool playNow)
	{
		if (playNow)
		{
			LoadLevel(_GameLogic._Player._Progress, true);
		}
	}

	public void OnNotifyClose(bool done)
	{
		// The form hides itself; the game screen is under it.
	}
}
