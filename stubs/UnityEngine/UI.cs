// Stand-in for the Unity engine: the UI parts the scripts name.
namespace UnityEngine.UI
{
	public class Image : Component
	{
		public Color color = Color.white;
	}

	public enum CanvasUpdate
	{
		Prelayout,
		Layout,
		PostLayout,
		PreRender,
	}
}
