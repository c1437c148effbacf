/*
 * Sets the attached tk2d sprite to white with the given alpha.
 */
using UnityEngine;

public class spriteColor2Dtk : MonoBehaviour
{

	public void SetColor(float alpha)
	{
		transform.GetComponent<tk2dSprite>().color = new Color(1,1,1,alpha);
	}
	
	
}
