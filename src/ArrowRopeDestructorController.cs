/*
 * An extra arrow collider whose only job is cutting ropes: on a trigger or collision with a "rope"
 * tag, it credits the rope's owner as saved and asks PlayState to remove the rope, subject to
 * CanCutTheRope.
 */
using UnityEngine;

public class ArrowRopeDestructorController : MonoBehaviour
{
    public ArrowController context;

    void OnTriggerEnter2D(Collider2D collider)
    {
        OnCollision(collider.tag, collider.gameObject);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnCollision(collision.collider.tag, collision.collider.gameObject);
    }

    void OnCollision(string tag, GameObject obj)
    {
        if (tag == "rope")
        {
            if (context.CanCutTheRope())
            {
                context.OnSaveSomebody( PlayState.GetInstance().FindRopeOwner(obj) );
                PlayState.GetInstance().KillRope(obj, context.GetSavedCount());
            }
        }
    }
}
