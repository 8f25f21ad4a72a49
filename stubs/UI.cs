// A plain stand-in for Unity's UI, not the engine: a label and a button, whose OnClick the host
// calls by name.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text;
	}

	public class Button : MonoBehaviour
	{
	}
}
