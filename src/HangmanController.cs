/*
 * Runs one hanged character. Each logic tick drains health at dieSpeed until it dies or is saved,
 * and arrow hits add damage, show a pain face and can knock off the hat. Cutting one of its rope
 * segments saves it: the rope loses its colliders, the cut segment is destroyed and lower-index
 * segments fade away. The health bar and hint bubble follow the head every frame, and a saved body
 * is destroyed once it leaves the camera area. SetRope must run before any cut or save, and
 * SetCamera before saving, as both fields are read unguarded.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class HangmanController : DNGameObject 
{
	public bool inclineLeft;
	public HealthBarController healthBar;
	float health;
	float maxHealth;
	bool alive = true;
	public BubbleHint bubbleHint;
	bool immortal;
	bool hidden;

	Vector3 healthBarOffset = new Vector3(50f, 40f);
	Vector3 bubbleHintOffset = new Vector3(-210f, 90f, -0.3f);

	bool saved;
	List<GameObject> rope;
	List<GameObject> ropeBottom = new List<GameObject>();

	public Rigidbody2D headBody;
	public SpriteRenderer face;
	public Sprite faceDamaged;
	public Sprite faceNormal;
	public Sprite faceDead;
	public Sprite faceHappy;
	public SpriteRenderer torso;
	public SpriteRenderer leftUpperHand;
	public SpriteRenderer rightUpperHand;

	public List<GameObject> allBodyPaths;
	GameObject hat;

	/// <summary>
	/// Seconds of damaged face left; a negative value means none. Hits set 0.5 and UpdateFace
	/// counts it down.
	/// </summary>
	float painTime = -1f;
	[Range(4, 20)]
	public int ropeSegments = 10;

	Camera cullingCamera;
	float dieSpeed;
	

	List<string> crySounds = new List<string>() {"cry_1", "cry_2", "cry_3", "cry_4", "cry_5", "cry_6", "cry_7"}; 

	public void SetZeroDieSpeed () {
		dieSpeed = 0f;
	}


	// Use this for initialization
	void Awake () {
		// The ±3% jitter gives each hangman its own drain rate; at 0.06 with max health 1, drain
		// alone kills after about 16.7 units of dt.
		dieSpeed = 0.06f * Random.Range(0.97f, 1.03f);
		maxHealth = 1f * GameData.GetInstance()
			.GetHealthCoeff();
		health = maxHealth;
	}

	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);
		UpdateFace(dt);

		if (!saved  && alive) {
			DoDamage(dt * dieSpeed);
		}
	}

	void Update () {
		if (healthBar) {
			healthBar.transform.localPosition = headBody.transform.localPosition + healthBarOffset;
		}

		if (bubbleHint && headBody) {
			bubbleHint.transform.localPosition = headBody.transform.localPosition + bubbleHintOffset;
		}

		if (saved && !hidden) {
			// A saved body is removed once its head is more than 600 units sideways, or more than
			// half a screen height plus 100 vertically, from the camera.
			if (Mathf.Abs(headBody.transform.position.x - cullingCamera.transform.localPosition.x) > 600 
				|| Mathf.Abs(headBody.transform.position.y - cullingCamera.transform.localPosition.y) > Constants.SCREEN_HEIGHT / 2f + 100f) {
				Hide();
			}
		}
	}

	public void Hide () {
		hidden = true;
		foreach(var part in allBodyPaths) {
			Destroy(part);
		}
		foreach (var segment in ropeBottom) {
			Destroy(segment);
		}
		ropeBottom.Clear();
	}

	/// <summary>
	/// Immortal or saved hangmen take no damage. Health clamps at 0, and because OnLifeIsOver
	/// clears healthBar, the bar update after a death is skipped.
	/// </summary>
	void DoDamage (float damage) {
		if (immortal) {
			return;
		}

		if (saved) {
			return;
		}
		
		health -= damage;
		if (health <= 0f) { 
			health = 0f;
			OnLifeIsOver();
		}

		if (healthBar) {
			healthBar.SetProgress(health / maxHealth);
		}
	}

	public void SetRope(List<GameObject> rope) {
		this.rope = rope;
	}
	public bool IsItYourRopeSegment (GameObject rope_segment) {
		return rope.FindIndex(x => x == rope_segment) != -1;
	}

	public bool TryToDestroyRopeSegment (GameObject rope_segment) {
		if (saved) {
			return false;
		}

		// Example: cutting index 3 of 10 fades and destroys 2, 1 and 0, while 4 to 9 all get one
		// shared random mass of 0.05–0.2.
		int destroy_id = rope.FindIndex(x => x == rope_segment);
		if (destroy_id != -1) {
			// Save goes first: it sets saved, so any later call returns false, and it strips the
			// rope's colliders.
			Save();
			Destroy(rope[destroy_id]);

			for (int i = destroy_id - 1; i >= 0; i--) {
				ropeBottom.Add(rope[i]);
			}

			float mass = Random.Range(0.05f, 0.2f);
			for (int i = destroy_id + 1; i < rope.Count; i++) {
				rope[i].GetComponent<Rigidbody2D>().mass = mass;
			}
			foreach(var segment in ropeBottom) {
				GameObject seg = segment;
				segment.GetComponent<SpriteRenderer>().DOFade(0, 0.3f).OnComplete(delegate() {
					Destroy(seg);
				});				
			}
			return true;
		}
		return false;
	}

	public void Rock() {
		// Every body part gets the same 80–120 horizontal speed in one random direction, so the
		// body swings as one piece.
		Vector2 vel = new Vector2(Random.Range(80f, 120f), 0f) * (Random.value < 0.5f?-1f:1f);
		foreach(var part in allBodyPaths) {
			part.GetComponent<Rigidbody2D>().velocity = vel;
		}
	}

	public void Save () {
		foreach(var segment in rope) {
			Destroy(segment.GetComponent<Collider2D>());		
		}
		saved = true;
		if (healthBar) {
			healthBar.Hide();
			healthBar = null;
		}
		if (bubbleHint) {
			bubbleHint.Hide();
			bubbleHint = null;
		}
	}

	public bool IsSaved () {
		return saved;
	}

	void OnLifeIsOver () {
		// The alive guard makes the death sound and the soul spawn happen once; resetting painTime
		// shows the dead face at once.
		if (alive) {
			alive = false;
			painTime = -1f;
			if (healthBar) {
				healthBar.Hide();
				healthBar = null;
			}
			DNSoundManager.GetInstance().PlaySoundOnce("die");
			PlayState.GetInstance().SpawnSoul(headBody.transform.localPosition + transform.localPosition);
		}
	}

	/// <summary>
	/// Damage is 0.15 while the hint is due, 1 if poisoned, and otherwise 0.4 times the armor
	/// coefficient, so with both coefficients at 1 three plain hits kill. Pain, crying and the hint
	/// only follow if the hangman survives; a head hit drops the hat even after death.
	/// </summary>
	public void OnArrowDamage (bool poisoned, Rigidbody2D body, Vector2 arrowy_velocity) {
		bool show_hint = PlayState.GetInstance().NeedToShowButtleHint();
		if (show_hint) {
			DoDamage(0.15f);
		} else {
			if (poisoned) {
			DoDamage(1f);
			} else {
				DoDamage(0.4f * GameData.GetInstance().GetArmorCoeff());
			}
		}

		if (alive ) {
			painTime = 0.5f;
			DNSoundManager.GetInstance().PlaySound(Utils.AnyOf(crySounds));

			if (!saved)
				PlayState.GetInstance().ReportChallengeAction(ChallengeAction.injureHangman);

			if (show_hint && !saved && !PlayState.GetInstance().IsChallenge()) {
				ShowBubbleHint();
			}
		}

		if (body == headBody) {
			DropHat(arrowy_velocity);
		}
	}

	void ShowBubbleHint () {
		bubbleHint.gameObject.SetActive(true);
		bubbleHint.Show();
	}

	public void SetCamera (Camera culling_camera) {
		cullingCamera = culling_camera;
	}

	/// <summary>
	/// Pain overrides everything; otherwise the face is happy if saved, normal if alive, and dead
	/// after death.
	/// </summary>
	void UpdateFace (float dt) {
		if (!hidden)
		if (face) {
			painTime -= dt;
			if (painTime < 0f) {
				if (alive) {
					if (saved) {
						face.sprite = faceHappy;
					} else {
						face.sprite = faceNormal;
					}
				} else {
					face.sprite = faceDead;
				}
			} else {
				face.sprite = faceDamaged;
			}
		}
	}

	public void HideHealthBar () {
		if (healthBar) {
			healthBar.HideTemporary();
		}
	}

	public void ShowHealthBar () {
		if (healthBar) {
			healthBar.Show();
		}
	}

	/// <summary>
	/// Example: skin 2 loads skins/skin_2/body_skin_2, and the two upper-hand sprites come from the
	/// same folder.
	/// </summary>
	public void ApplySkin() {
		var skin = GameData.GetInstance().GetCurrentSkinID();
		string folder = "skins/skin_"+skin+"/";

		torso.sprite = Resources.Load<Sprite>(folder+"body_skin_"+skin);
		leftUpperHand.sprite = Resources.Load<Sprite>(folder+"hand_left_up_skin_"+skin);
		rightUpperHand.sprite = Resources.Load<Sprite>(folder+"hand_right_up_skin_"+skin);
	}

	public void ApplyHat() {
		var id = GameData.GetInstance().GetCurrentHatID();
		if (id == 0) {
			return;
		}
		// Parented to the head with physics and collider off, the hat rides along until DropHat
		// frees it.
		hat = Instantiate(Hats.instance.hats[id], headBody.gameObject.transform);
		hat.transform.localPosition = new Vector3(0, 0, -0.01f);
		hat.GetComponent<PolygonCollider2D>().enabled = false;
		hat.GetComponent<Rigidbody2D>().simulated = false;
	}

	public bool IsAlive () {
		return alive;
	}

	public void Immortal () {
		immortal = true;
		healthBar.gameObject.SetActive(false);
	}

	public void FastDie () {
		// Lowers health to 70% of max without killing; drain or hits finish the job.
		health = 0.7f * maxHealth;
	}
	
	/// <summary>
	/// Runs at most once per hat. It restores physics and launches the hat at 80% of the arrow's x
	/// speed and 100 upward with a random spin. It then moves the hat under the hangman's parent so
	/// it stops following the head, and clears the hat field.
	/// </summary>
	void DropHat (Vector2 arrow_velocity) {
		if (hat) {
			hat.GetComponent<PolygonCollider2D>().enabled = true;
			Rigidbody2D body = hat.GetComponent<Rigidbody2D>();
			body.simulated = true;
			body.velocity = new Vector2(arrow_velocity.x * 0.8f, 100f);
			body.angularVelocity = Random.Range(-600f, 600f);
			hat.transform.SetParent(transform.parent);
			var remover = hat.AddComponent<OutOfBoundsDestructor>();
			remover.SetCamera(PlayState.GetInstance().GetObjectsCamera());
			var controller = hat.GetComponent<HatController>();
			PlayState.GetInstance().AddObjectOnSceneArray(hat);
			
			if (controller) {
				controller.Run();
			}
			hat = null;
		}
	}
}
