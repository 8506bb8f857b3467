/*
 * Gives subclasses a CGameLogic instance fetched on first access and cached once it is non-null.
 */
using UnityEngine;

public class CInteractionBase: MonoBehaviour
{

	#region GameLogic

	CGameLogic gameLogic;
	protected CGameLogic _GameLogic
	{
		get
		{
			if(gameLogic == null)
			{
				gameLogic = CGameLogic.GetInstance();
			}
			return gameLogic;
		}
	}

	#endregion

	protected virtual void Awake()
	{
	}

}
