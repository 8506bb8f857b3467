/// <summary>
/// Told by FUICamera when the screen size changes.
/// </summary>
public interface IFUICameraListener
{
	void OnResize();
}
