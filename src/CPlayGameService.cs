using System;
using UnityEngine;

/// <summary>
/// Achievements through Social (the Play Games platform once activated); signs in first when needed.
/// </summary>
public class CPlayGameService : MonoBehaviour
{
	public enum Achievements { HintHelps, IconicMissionary, HungryForPuzzles }

	// One GPIDs id per Achievements value, in enum order.
	static readonly string[] ids = { GPIDs.achievement_achievement_1, GPIDs.achievement_achievement_2, GPIDs.achievement_achievement_3 };

	public void UnlockAchievement( Achievements achievement )
	{
		string id = ids[ (int)achievement ];
		SignedIn( () => Social.ReportProgress( id, 100, success => Debug.Log( "Achievement " + id + ( success ? " reported" : " not reported" ) ) ) );
	}

	public void ShowAchievements()
	{
		SignedIn( Social.ShowAchievementsUI );
	}

	void SignedIn( Action work )
	{
		if( Social.localUser.authenticated )
		{
			work();
		}
		else
		{
			Social.localUser.Authenticate( success => { if( success ) work(); } );
		}
	}
}
