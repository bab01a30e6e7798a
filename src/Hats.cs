/*
 * Scene registry of hat prefabs; Awake publishes this component as instance, and ApplyHat indexes
 * hats by hat id.
 */
using UnityEngine;

public class Hats : MonoBehaviour
{
	public Sprite dummy;
	public GameObject[] hats;
	public static Hats instance;

	public void Awake()
	{
		instance = this;
	}
}
