using System;
using System.Collections.Generic;

[Serializable]
public class CPlayer
{
	public int _Coins;
	public int _Progress = 1;
	// Coins won by solving levels, the contest's all-time score.
	public int _Score;
	public bool _MusicEnabled = true;
	public bool _NotificationsDisabled;
	public bool _FacebookActive;
	public int _UpdatePacksUnlocked;
	public bool _FinishedLastLevel;
	public bool _NotifyRegistered;
	// Keyboard of the level _KeyboardLevel, kept so that the level comes back the same.
	public int _KeyboardLevel;
	public string _KeyboardLabels;
	public List<int> _RemovedKeyIndices;
	public bool _LettersExposed;
	public bool _TweetAppDone;
	public bool _FollowDone;
	public bool _LikeDone;
	public bool _RateDone;
	public bool _AdFree;
}
