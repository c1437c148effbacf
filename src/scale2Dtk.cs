/*
 * On Start, optionally scales a tk2d sprite to 1920 units high and the full or half screen width.
 * It then looks for a Tile on this object or a parent and stretches a tk2dUILayout's bounds and a
 * BoxCollider to that tile's tileHeight. Each step runs only when its flag is set.
 */
using UnityEngine;

public class scale2Dtk : MonoBehaviour
{
	public bool fitCollider = false;
	public bool fitSprite = true;
	public bool fitSpriteFullscreen = false;
	public bool fitSpriteHalfFullscreen = false;
	// Use this for initialization
	public void Start ()
	{
		if(fitSpriteFullscreen)
			{
			tk2dSprite spr = this.GetComponent<tk2dSprite>();
			if(spr!= null)
			{
				
				// Example: aspect 0.5625 and 100×100 bounds give a scale of (10.8, 19.2, 1).
				transform.localScale = new Vector3((1920.0f*Camera.main.aspect)/spr.CurrentSprite.GetBounds().size.x,1920.0f/spr.CurrentSprite.GetBounds().size.y,1.0f);
			}
		}
		// Runs after the fullscreen case, so if both flags are set this scale wins.
		if(fitSpriteHalfFullscreen)
			{
			tk2dSprite spr = this.GetComponent<tk2dSprite>();
			if(spr!= null)
			{
				
				transform.localScale = new Vector3(((1920.0f*Camera.main.aspect)*0.5f)/spr.CurrentSprite.GetBounds().size.x,1920.0f/spr.CurrentSprite.GetBounds().size.y,1.0f);
			}
		}
		Tile tile = this.GetComponent<Tile>(); 
		if(tile == null)
			tile = this.GetComponentInParent<Tile>(); 
		// Without a Tile, the layout and collider fits are skipped even when their flags are set.
		if(tile == null) // not found, return
			{
			return;
		}
		
		if(fitSprite)
		{
			tk2dUILayout lay = this.GetComponent<tk2dUILayout>();
			if(lay!= null)
			{
				
				Vector3 minVec = lay.GetMinBounds();
				Vector3 maxVec = lay.GetMaxBounds();

				// Only the top edge moves: the max y becomes min y plus tileHeight.
				lay.SetBounds(minVec,new Vector3(maxVec.x,minVec.y+tile.tileHeight,maxVec.z));
			}
		}
		
		if(fitCollider)
		{
			BoxCollider loBCol = this.GetComponent<BoxCollider>();
			loBCol.size = new Vector3(loBCol.size.x,tile.tileHeight,loBCol.size.z);
			// Centring at half the height makes the box span from 0 to tileHeight on y.
			loBCol.center = new Vector3(loBCol.center.x,tile.tileHeight*0.5f,loBCol.center.z);
		}
		
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
