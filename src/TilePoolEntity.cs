using UnityEngine;

/// <summary>
/// Sits on each tile prefab and names the pool its copies return to.
/// </summary>
public class TilePoolEntity : MonoBehaviour
{
	public TilePoolId id;
}
