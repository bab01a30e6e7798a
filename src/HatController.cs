/*
 * Swaps the hat's sprite to dropSprite when Run is called, which DropHat does after knocking the
 * hat off.
 */
using UnityEngine;

public class HatController : DNGameObject
{
	public Sprite dropSprite;

	public void Run () {
		GetComponent<SpriteRenderer>().sprite = dropSprite;
	}
}
