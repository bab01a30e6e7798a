/*
 * Forwards every trigger or collision on the arrowhead to OnHeadContact with the other collider's
 * tag, its object and its Rigidbody2D, which may be null.
 */
using UnityEngine;

public class ArrowHeadController : MonoBehaviour
{
    public ArrowController context;

    void OnTriggerEnter2D(Collider2D collider)
    {
        context.OnHeadContact(collider.tag, collider.gameObject, collider.GetComponent<Rigidbody2D>());
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        context.OnHeadContact(collision.collider.tag, collision.collider.gameObject, collision.collider.GetComponent<Rigidbody2D>());
    }
}
