// Stands in for the iTween animation library: Pause/Resume only set a flag.
public class iTween
{
	public static bool paused;
	public static void Pause() { paused = true; }
	public static void Resume() { paused = false; }
}
