/*
 * Moves its object along negative local x at a random speed of 20 to 30 units per second.
 */
using System;
using UnityEngine;

public class CloudController : MonoBehaviour
{
    float velocity;

    void Start()
    {
        velocity = -UnityEngine.Random.Range(20, 30f);
	}
	
	void Update ()
	{
        transform.Translate(velocity * Time.deltaTime, 0, 0);
	}
}
