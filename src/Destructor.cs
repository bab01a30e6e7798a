/*
 * On Start, destroys every child object and then the object itself.
 */
using UnityEngine;

public class Destructor : MonoBehaviour {

	// Use this for initialization
	void Start () {
        foreach (Transform childTransform in transform)
        {
           
            Destroy(childTransform.gameObject);
        }

        Destroy(gameObject);
    }
}
