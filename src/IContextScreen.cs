/// <summary>
/// A screen opened from several places that goes back to the screen it replaced.
/// </summary>
public interface IContextScreen
{
	CBaseScreen _FromScreen { get; set; }
}
