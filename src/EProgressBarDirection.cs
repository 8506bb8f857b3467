/// <summary>
/// Two values, horizontal and vertical, naming the axis of a progress bar.
/// </summary>
public enum EProgressBarDirection
{
	HORIZONTAL,
	VERTICAL,
}
