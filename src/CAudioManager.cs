/*
 * Wraps AudioController behind named static methods, so callers play music and effects by method
 * instead of by audio ID string. The two music methods check whether their track is already
 * playing and leave it running rather than restarting it. Effect methods play on every call.
 */
using UnityEngine;

public static class CAudioManager 
{
	public static void PlayGameTrack()
	{
		if(!AudioController.IsPlaying("Game track"))
		{
			AudioController.PlayMusic("Game track");
		}
	}
	
	public static void PlayMenuTrack()
	{
		if(!AudioController.IsPlaying("Menu track"))
		{
			AudioController.PlayMusic("Menu track");
		}
	}
	
	public static void MuteMusic()
	{
		// EnableMusic takes an "on" flag while MuteSound takes a "muted" flag, so the booleans run
		// opposite ways in the music and sound pairs.
		AudioController.EnableMusic(false);
	}
	
	public static void EnableMusic()
	{
		AudioController.EnableMusic(true);
	}
	
	public static void MuteSound()
	{
		AudioController.MuteSound(true);
	}
	
	public static void EnableSound()
	{
		AudioController.MuteSound(false);
	}
	
	public static void PlayCoinEffect()
	{
		AudioController.Play("Coin");
	}
	
	public static void PlayLevelWin()
	{
		AudioController.Play("Level win");
	}

	public static void PlayFinalLevelWin()
	{
		AudioController.Play("Final level win");
	}

	public static void PlayKeyTap()
	{
		AudioController.Play("Key tap");
	}

	public static void PlayLetterTap()
	{
		AudioController.Play("Letter tap");
	}
	
	public static void PlayMenuClick()
	{
		AudioController.Play("Menu click");
	}

	public static void PlayCheat()
	{
		AudioController.Play("Cheat");
	}
	
	public static void PlayWrong()
	{
		AudioController.Play("Wrong answer");
	}
	
	public static void PlayCorrect()
	{
		AudioController.Play("Correct answer");
	}
	
	public static void PlayNext()
	{
		AudioController.Play("Next level");
	}
}
