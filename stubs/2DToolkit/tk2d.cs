// Stand-in for the 2D Toolkit plugin: sprites, their collections, layouts and the scroll area. It
// draws nothing.
using UnityEngine;

public class tk2dSpriteCollectionData : Object
{
}

public class tk2dSpriteDefinition
{
	public Bounds bounds = new Bounds(Vector3.zero, new Vector3(270f, 480f, 0f));

	public Bounds GetBounds()
	{
		return bounds;
	}
}

public class tk2dSprite : Component
{
	public Color color = Color.white;
	public tk2dSpriteDefinition CurrentSprite = new tk2dSpriteDefinition();
}

public class tk2dUILayout : Component
{
	public Vector3 min, max;

	public Vector3 GetMinBounds()
	{
		return min;
	}

	public Vector3 GetMaxBounds()
	{
		return max;
	}

	public void SetBounds(Vector3 newMin, Vector3 newMax)
	{
		min = newMin;
		max = newMax;
	}
}

public class tk2dUIScrollableArea : Component
{
	public float ContentLength;
}
