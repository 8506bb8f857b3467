// Stands in for Unity's UI components Text, Image, Button and Toggle: their values only, no rendering.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour { public string text { get; set; } = ""; }
	public class Image : MonoBehaviour { public float fillAmount { get; set; } = 1; }
	public class Button : MonoBehaviour { public bool interactable { get; set; } = true; }
	public class Toggle : MonoBehaviour { public bool isOn { get; set; } }
}
