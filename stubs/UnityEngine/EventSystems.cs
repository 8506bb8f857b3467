// Stands in for the namespace UnityEngine.EventSystems, which CShopScreen names but does not use.
namespace UnityEngine.EventSystems
{
	internal class Placeholder { }
}
