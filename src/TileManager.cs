using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pools of tiles, one for each TilePoolId.
/// </summary>
public class TileManager : MonoBehaviour
{
	public static TileManager instance;

	private Dictionary<TilePoolId, List<GameObject>> pools = new Dictionary<TilePoolId, List<GameObject>>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Returns an active tile of the prefab's pool, or a new copy under the game controller.
	/// </summary>
	public GameObject GetTile(TilePoolEntity prefab)
	{
		GameObject tile;
		List<GameObject> pool;
		if (pools.TryGetValue(prefab.id, out pool) && pool.Count > 0)
		{
			tile = pool[pool.Count - 1];
			pool.RemoveAt(pool.Count - 1);
		}
		else
		{
			tile = Instantiate(prefab).gameObject;
			tile.transform.SetParent(GameController.instance.transform, false);
		}
		tile.SetActive(true);
		return tile;
	}

	public void PutTile(Tile tile)
	{
		tile.gameObject.SetActive(false);
		TilePoolId id = tile.GetComponent<TilePoolEntity>().id;
		if (!pools.ContainsKey(id))
			pools[id] = new List<GameObject>();
		pools[id].Add(tile.gameObject);
	}
}
