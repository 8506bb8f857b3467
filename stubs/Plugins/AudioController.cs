// Stands in for the AudioToolkit AudioController: keeps the playing track and the music/sound switches, prints what it would play (nothing while off/muted).
public static class AudioController
{
	public static string PlayingMusic { get; private set; }
	public static bool MusicEnabled { get; private set; } = true;
	public static bool SoundMuted { get; private set; }

	public static bool IsPlaying(string name) { return PlayingMusic == name; }

	public static void PlayMusic(string name)
	{
		if(!MusicEnabled) return;
		PlayingMusic = name;
		System.Console.WriteLine("Audio: music " + name);
	}

	// Turning music off stops the track, as the toolkit does.
	public static void EnableMusic(bool enable)
	{
		MusicEnabled = enable;
		if(!enable) PlayingMusic = null;
	}

	public static void MuteSound(bool mute) { SoundMuted = mute; }

	public static void Play(string name)
	{
		if(!SoundMuted) System.Console.WriteLine("Audio: sound " + name);
	}
}
