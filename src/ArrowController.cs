/*
 * Drives a flying arrow's Rigidbody2D and decides what happens when its head, body or
 * rope-destructor colliders touch something; those helper components call back into OnHeadContact,
 * OnSaveSomebody, OnAnyContact and the Can… checks. Each physics step turns the body toward its
 * velocity until the first contact or until it sticks in. A hit can cut a rope, injure a hangman
 * once, stick the arrow in through its HingeJoint2D, or just mark a contact, which blocks later
 * sticking. Update records the velocity these checks use, trims colliders once the arrow has
 * stayed stuck for a moment, and asks PlayState to destroy the arrow when it leaves the area
 * around the camera.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArrowController : MonoBehaviour
{
    /// <summary>
    /// Saved in every Update; the Can… checks and ResumeFly read it, so they see the speed from
    /// before the current frame's collisions.
    /// </summary>
    private Vector2 lastVelocity = Vector2.zero;

    public Rigidbody2D body;
    public Collider2D ropeDestructor;

    private bool wasAnyContact;
    private bool wasBodyContact;
    private int savesCount;
    private int ropesKilled = 0;
    private Camera cullingCamera;
    private bool isStickIn = false;
    private float stickInTime = 0;
    /// <summary>
    /// Number of seconds a stuck arrow may still cut ropes before Update removes its colliders.
    /// </summary>
    private const float maxStickInLiveTime = 0.35f;
    private bool wasInjure = false;

    List<string> bodySounds = new List<string>() { "stick_in_body_1", "stick_in_body_2", "stick_in_body_3"};

    private bool visible = false;
    private bool optimizationMade = false;
    public SpriteRenderer arrowBodySprite;
    public SpriteRenderer arrowHeadSprite;
    private bool wasReboundSound = false;
    private List<HangmanController> hangmans = new List<HangmanController>();
    private int reduceMassCounter = -1;

    /// <summary>
    /// Must be set before the first Update, which reads cullingCamera to decide when the arrow is
    /// out of range.
    /// </summary>
    public void SetCamera(Camera cam)
    {
        cullingCamera = cam;
    }

    bool WasBodyContact()
    {
        return wasBodyContact;
    }

    /// <summary>
    /// Each rope cut keeps 85% of the speed, so 1000 becomes 850 and then 722.5; killing any rope
    /// also rules out injury in CanInjure.
    /// </summary>
    public void onKillRope()
    {
        body.velocity *= 0.85f;
        ropesKilled++;
    }

    public void ResumeFly()
    {
        // Restores the velocity recorded in the last Update.
        body.velocity = lastVelocity;
    }

    /// <summary>
    /// Call when any object is hit
    /// </summary>
    public void OnAnyContact()
    {
        // Once set, CanStickIn returns false, CalcDirection stops steering, and CanInjure switches
        // to the after-contact speed threshold.
        wasAnyContact = true;
        ReduceMass();
    }

    /// <summary>
    /// Pins the arrow through its HingeJoint2D to another_body, or to a fixed world point when
    /// another_body is null, and plays a sound chosen by tag; does nothing if CanStickIn fails.
    /// </summary>
    public void TryStickIn(Rigidbody2D another_body, bool soft, string tag)
    {
        if (CanStickIn())
        {
            HingeJoint2D joint = body.GetComponent<HingeJoint2D>();
            joint.enabled = true;
            joint.connectedBody = another_body;
            // Marking the arrow as stuck here makes the CanStickIn guard reject any later attempt.
            isStickIn = true;
            // The shaft collider becomes a trigger and loses its tag, so it stops pushing objects,
            // and other arrows touching it see Untagged, which suppresses their rebound sound.
            body.GetComponent<BoxCollider2D>().isTrigger = true;
            body.gameObject.tag = "Untagged";

            // Soft targets get the STICK_IN_SOFT_LUFT_ANGLE swing range and all others get
            // STICK_IN_LUFT_ANGLE; both limits are symmetric around zero.
            if (soft)
            {
                joint.limits = new JointAngleLimits2D() {min=-Constants.STICK_IN_SOFT_LUFT_ANGLE, max=Constants.STICK_IN_SOFT_LUFT_ANGLE};
            }
            else
            {
                joint.limits = new JointAngleLimits2D() {min=-Constants.STICK_IN_LUFT_ANGLE, max=Constants.STICK_IN_LUFT_ANGLE};
            }

            switch(tag)
            {
            case "static_wood_back":
            case "static_wood_front":
            case "dynamic_wood":
                DNSoundManager.GetInstance().PlaySound("stick_in_wood");
                break;
            case "body":
                var snd = Utils.AnyOf( bodySounds );
                DNSoundManager.GetInstance().PlaySound(snd);
                break;
            case "island":
                DNSoundManager.GetInstance().PlaySound("stick_in_wood");
                break;
            }

            // With no body to hang on, the arrow is stopped in place; Unity's null check also
            // treats a destroyed body as missing.
            if (!another_body)
            {
                body.velocity = Vector3.zero;
            }
        }
    }

    public bool WasAnyContact()
    {
        return wasAnyContact;
    }

    //called by hangman
    public void OnContactWithManBody(Rigidbody2D body)
    {
        wasBodyContact = true;
    }

    /// <summary>
    /// Turns the body toward its velocity direction until any contact or sticking. A forced call
    /// snaps the rotation at once; otherwise angularVelocity is chosen so that one fixed step turns
    /// at most 10 degrees. With a 0.02 s step, a 25 degree gap gives 500 deg/s (10 degrees this
    /// step), and a 4 degree gap gives 200 deg/s, which closes it exactly.
    /// </summary>
    public void CalcDirection(bool forced = false)
    {
        if (!wasAnyContact && !isStickIn )
        {
            var angle = body.rotation;
            var targetAngle = Utils.RadToGrad(Mathf.Atan2(body.velocity.y, body.velocity.x));
            // DeltaAngle returns the shortest signed gap, so crossing ±180 degrees doesn't spin
            // the arrow the long way round.
            var delta = Mathf.DeltaAngle(angle, targetAngle);
            if (forced)
            {
                body.rotation = targetAngle;
            }
            else
            {
                if (Mathf.Abs(delta) > 10)
                {
                    if (delta < 0)
                    {
                        body.angularVelocity = -10 / Time.fixedDeltaTime;
                    }
                    else
                    {
                        body.angularVelocity = 10 / Time.fixedDeltaTime;
                    }
                }
                else
                {
                    body.angularVelocity = delta / Time.fixedDeltaTime;
                }
            }
        }
    }

    void Start()
    {
        // The sprites stay hidden until the first Update switches them on and makes the collider
        // solid.
        arrowBodySprite.enabled = false;
        arrowHeadSprite.enabled = false;
    }

    void FixedUpdate()
    {
        CalcDirection();
    }

    // Update is called once per frame
    void Update()
    {
        if (!visible)
        {
            visible = true;
            arrowBodySprite.enabled = true;
            arrowHeadSprite.enabled = true;
            body.GetComponent<Collider2D>().isTrigger = false;
        }

        // After 0.35 s stuck, continuous collision detection is dropped and the rope destructor
        // and shaft collider are destroyed; the timer stops advancing after that.
        if (isStickIn && !optimizationMade)
        {
            stickInTime += Time.deltaTime;
            if (stickInTime > maxStickInLiveTime)
            {
                optimizationMade = true;
                body.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                Destroy(ropeDestructor.gameObject);
                Destroy(body.GetComponent<Collider2D>());
            }
        }

        const float vipDelta = 40;
        lastVelocity = body.velocity;
        // The arrow is destroyed once it is more than 40 units past half the field width sideways
        // from the camera, or more than 40 units below half the screen height beneath it; nothing
        // limits it above.
        if ( Mathf.Abs( body.transform.position.x - cullingCamera.transform.localPosition.x) > Constants.FIELD_WIDTH / 2f + vipDelta
            || body.transform.position.y - cullingCamera.transform.localPosition.y < -Constants.SCREEN_HEIGHT / 2f - vipDelta)
        {
            PlayState.GetInstance().DestroyArrow(this);
        }

        UpdateMass();
    }

    /// <summary>
    /// Plays at most once per arrow, and only at a recorded speed of 800 or more.
    /// </summary>
    public void TryToPlayReboundSound()
    {
        if (!wasReboundSound)
        {
            if (lastVelocity.magnitude >= 800)
            {
                wasReboundSound = true;
                DNSoundManager.GetInstance().PlaySound("rebound", 0.6f);
            }
        }
    }

    /// <summary>
    /// Only the first contact can stick the arrow in, and only at STICK_IN_MIN_VELOCITY or faster.
    /// </summary>
    public bool CanStickIn()
    {
        if(isStickIn)
        {
            return false;
        }
        if (wasAnyContact)
        {
            return false;
        }

        return lastVelocity.magnitude >= Constants.STICK_IN_MIN_VELOCITY;
    }

    /// <summary>
    /// A free arrow can always cut a rope; a stuck one can only do so during its first 0.35 s.
    /// </summary>
    public bool CanCutTheRope()
    {
        if (!isStickIn)
            return true;

        return stickInTime < maxStickInLiveTime;
    }

    /// <summary>
    /// Allows one injury per arrow and none once stuck or after cutting any rope; the speed
    /// threshold depends on whether the arrow has touched anything before.
    /// </summary>
    public bool CanInjure()
    {
        if (isStickIn)
        {
            return false;
        }
        if (wasInjure)
        {
            return false;
        }
        if (ropesKilled != 0)
        {
            return false;
        }
        if (wasAnyContact)
        {
            return lastVelocity.magnitude >= Constants.INJURE_MIN_DAMAGE_VELOCITY_AFTER_CONTACT;
        }
        return lastVelocity.magnitude >= Constants.INJURE_MIN_DAMAGE_VELOCITY;
    }

    public void SetVelocity(Vector2 velocity)
    {
        body.velocity = velocity;
        // Snaps the rotation to the new direction immediately instead of easing toward it.
        CalcDirection(true);
    }

    /// <summary>
    /// calls by hangman
    /// </summary>
    public void OnDoInjure()
    {
        wasInjure = true;
    }

    /// <summary>
    /// Counts the distinct hangmen freed by this arrow; a null owner or a repeat leaves savesCount,
    /// which KillRope receives, unchanged.
    /// </summary>
    public void OnSaveSomebody(HangmanController hangman)
    {
        if (hangman == null)
            return;

        if (!hangmans.Contains(hangman))
        {
            hangmans.Add(hangman);
            savesCount +=1;
        }
    }

    public int GetSavedCount()
    {
        return savesCount;
    }

    /// <summary>
    /// Dispatches a head hit by the other collider's tag; unlisted tags do nothing.
    /// </summary>
    public void OnHeadContact(string tag, GameObject obj, Rigidbody2D another_body)
    {
        switch (tag)
        {
        case "rope":
            if (CanCutTheRope())
            {                
                OnSaveSomebody( PlayState.GetInstance().FindRopeOwner(obj) );
                PlayState.GetInstance().KillRope(obj, GetSavedCount());
            }
            break;
        case "body":
            if (CanInjure())
            {
                // The parent of a body collider must carry a HangmanController. The injury is
                // applied before sticking, and OnDoInjure blocks a second injury.
                obj.transform.parent.GetComponent<HangmanController>().OnArrowDamage(PlayState.GetInstance().IsPoisonedArrows(), another_body, body.velocity);
                OnDoInjure();
            }
            // A body hit tries to stick even when no injury happened.
            TryStickIn(another_body, true, tag);
            break;
        case "dynamic_wood":
        case "static_wood_back":
        case "static_wood_front":
        case "island":
            TryStickIn(another_body, false, tag);
            break;
        case "static_brick":
            TryToPlayReboundSound();
            break;
        }

        switch (tag)
        {
        case "rope":
        case "arrow_head":
        case "arrow_body":
        case "bonus_bow":
        case "coin":
            break;
        }
    }

    public void ReduceMass()
    {
    }

    void UpdateMass()
    {
        reduceMassCounter--;
        if (reduceMassCounter == 0)
        {
            body.mass = 0.7f;
        }
    }

    public bool WillNotSave()
    {
        if (isStickIn && stickInTime > 2f)
            return true;
        return false;
    }
}
