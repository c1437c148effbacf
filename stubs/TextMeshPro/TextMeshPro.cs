// Stand-in for the TextMeshPro plugin: a text component with its font and colour. It draws nothing.
using UnityEngine;

namespace TMPro
{
	public class TMP_FontAsset : ScriptableObject
	{
	}

	public class TextMeshPro : Component
	{
		public string text = "";
		public TMP_FontAsset font;
		public Color color = Color.white;
	}
}
