using UnityEngine;

public class ArrowRopeDestructorController : MonoBehaviour
{
    public ArrowController context;

    void OnCollision(string tag, GameObject obj)
    {
        if (tag == "rope")
        {
            // Cuts only within the arrow's cut window; the saved count includes this rope's owner
            // unless it was already counted.
            if (context.CanCutTheRope())
            {
                context.OnSaveSomebody( PlayState.GetInstance().FindRopeOwner(obj) );
                PlayState.GetInstance().KillRope(obj, context.GetSavedCount());
            }
        }
    }
}
