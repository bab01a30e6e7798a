/*
 * Handles collisions of the arrow shaft and forwards them to its ArrowController: a rope is cut
 * when allowed, and any other tag except another arrow shaft counts as a contact.
 */
using UnityEngine;

public class ArrowBodyController : MonoBehaviour
{
    public ArrowController context;

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnCollision(collision.collider.tag, collision.gameObject);
    }

    void OnCollision(string tag, GameObject obj)
    {
        if (tag == "rope" && context.CanCutTheRope())
        {
            context.OnSaveSomebody( PlayState.GetInstance().FindRopeOwner(obj) );
            PlayState.GetInstance().KillRope(obj, context.GetSavedCount());
        }
        else if (tag != "arrow_body")
        {
            // The rebound sound plays only while the arrow could still stick in and the other
            // object is neither untagged nor a body; OnAnyContact then rules out sticking.
            if(context.CanStickIn() && tag != "Untagged" && tag != "body")
                DNSoundManager.GetInstance().PlaySound("rebound", 0.4f);
            context.OnAnyContact();
        }

    }

}
