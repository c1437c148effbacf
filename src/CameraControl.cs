using UnityEngine;

/// <summary>
/// Fits the four 270-wide lanes, 1080 units, to the screen's width of 1920 × aspect.
/// </summary>
public class CameraControl : MonoBehaviour
{
	public static CameraControl instance;

	public float scaleY;

	void Awake()
	{
		instance = this;
		scaleY = 1920f * Camera.main.aspect / 1080f;
		transform.localScale = new Vector3(scaleY, scaleY, 1f);
	}
}
