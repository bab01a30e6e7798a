/*
 * Runs one play session of an archery game: it builds each level from a level prefab, handles
 * drag-to-aim shooting, scores rope cuts, and scrolls the camera to the next level when every
 * hanging figure has been dealt with. Level objects are created around the running cameraOffset,
 * which grows with each scroll, so every new level sits one screen beyond the last. Objects of the
 * level being left are moved to the "old" lists when the next level loads, and destroyed only
 * after the camera tween ends. Challenge mode adds limits (arrows, time, special levels) whose
 * events go through ReportChallengeAction, and at most one lose or win timer runs at a time before
 * control passes to the lose or challenge state.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PlayState : DNGameState
{
	private static PlayState g_instance;
	/// <summary>
	/// Static so it can be set before the instance exists; LoadFirstLevel reads it to pick a random
	/// level for challenges or the fixed first level for endless play.
	/// </summary>
	private static bool challengeInitType;

	public DNButtonIcon buttonPause;

	private InputState inputState = InputState.WAIT_INPUT;
	private GamePlayState gameplayState = GamePlayState.NORMAL;
	private Transform layerHangmans;
	private Transform layerClouds;
	private List<HangmanController> hangmans = new List<HangmanController>();
	/// <summary>
	/// Count of figures whose rope is not yet cut on the current level; reset to the level's figure
	/// count as each one is created, decremented in KillRope, and CheckWin moves on at zero.
	/// </summary>
	private int hangmansToSaveLeft;

	private List<ArrowController> arrows = new List<ArrowController>();

	public Sprite challengeIconBirds;
	public Sprite challengeIconScore;
	public Sprite challengeIconLevels;
	public Sprite challengeIconBottles;
	public Sprite challengeIconStars;
	public Sprite challengeIconDoubleSaves;
	public Sprite challengeIconTrippleSaves;
	public Sprite challengeIconQuatroSaves;
	public Sprite challengeIconDucks;
	public Sprite challengeIconFrogs;

	public IAim aimArrow;
	public IAim trajectory;

	private int arrowsLimit;
	private bool hasArrowsLimit;
	public Text arrowsLimitText;
	public SpriteRenderer arrowsLimitIcon;

	private float timeLimit;
	private bool hasTimeLimit;
	public Text timeLimitText;
	public SpriteRenderer timeLimitIcon;

	private bool gameplayMode = false;
	private bool mirroredLevel = false;
	private bool immortalHangmans = false;
	private bool fastDie = false;
	private bool isWaterLevel = true;

	private int score = 0;
	public Text scoreText;

	public Text challengeStatus;
	public SpriteRenderer challengeIcon;

	/// <summary>
	/// Fires 0.6 s after a loss so the screenshot is taken while the losing scene is still on
	/// screen.
	/// </summary>
	private DNTimer screenshotTimer;
	/// <summary>
	/// While this timer is alive, Lose, CompleteChallenge and FailChallenge do nothing, so only the
	/// first end-of-game event in a round takes effect.
	/// </summary>
	private DNTimer loseOrWinTimer;

	private TutorialHint tutorial;
	private bool wasBadTutorialInput = false;

	private ChallengeBase challenge;

	private bool poisonedArrows = false;

	public CoinsPanel coinsPanel;

	/// <summary>
	/// Objects of the level now being played; when the next level loads they move to the old lists
	/// and are destroyed once the scroll finishes.
	/// </summary>
	private List<GameObject> objectsOnCurrentScene = new List<GameObject>();
	private List<GameObject> objectsOnOldScene = new List<GameObject>();
	private List<DNGameObject> gameObjectsOnOldScene = new List<DNGameObject>();
	private List<DNGameObject> gameObjectsOnCurrentScene = new List<DNGameObject>();

	private BowController bow;
	/// <summary>
	/// Seconds left before another shot; it starts below zero so the first press can aim, is set to
	/// SHOOT_TIMEOUT after each shot, and UpdateLogic lowers it every frame.
	/// </summary>
	private float timeBeforeCanShoot = -1F;
	private float shootingPower = 0F;
	private Vector3 startDragPoint = Vector3.zero;
	/// <summary>
	/// Running world offset of the current level; each LoadNextLevel adds the scroll step, and
	/// level objects are placed relative to it.
	/// </summary>
	private Vector3 cameraOffset = Vector3.zero;
	private Camera objectsCamera;

	private WaterController water;

	private int round = 0;

	private bool needCompleteBowTween = false;

	private List<string> cutRopeSounds = new List<string>(){
		"cut_rope_1",
		"cut_rope_2",
		"cut_rope_3"
	};

	/// <summary>
	/// Set by ScrollToNextLevel to fire just before the camera starts moving; ForceUpdateLogic
	/// keeps it ticking while a pushed state covers this one.
	/// </summary>
	private DNTimer reportWinTimer = null;

	private enum ScoreAnimationPhase
	{
		NO_ANIM,
		PHASE_1,
		PHASE_2
	}

	/// <summary>
	/// Tracks the two halves of the score flip animation in AddScore, so scores added during a flip
	/// are shown once it ends.
	/// </summary>
	private ScoreAnimationPhase scoreAnimationPhase = ScoreAnimationPhase.NO_ANIM;
	private bool needNewScoreAnim = false;

	/// <summary>
	/// Round in which the player was last resurrected, or -1 if never; ReportWin uses it to skip
	/// the win report for the level that follows a resurrection.
	/// </summary>
	private int resurrectRound = -1;

	private Transform mainMenuTransform;

	/// <summary>
	/// liveTime of the last splash sound; the low start value lets the first splash play at once.
	/// </summary>
	private float lastWaterSplashTime = -100F;

	private int starsCollectedOnThisLevel = 0;

	/// <summary>
	/// Predicate a challenge can supply to pick levels; GetNextLevel applies it every
	/// levelConditionFrequency rounds.
	/// </summary>
	public delegate bool LevelCondition (Level lvl);

	private LevelCondition levelCondition;
	private int levelConditionFrequency;
	private bool hasLevelCondition = false;

	private DNTimer checkSleepTimer = null;

	public PlayState ()
	{
	}

	public static PlayState GetInstance ()
	{
		return g_instance;
	}

	/// <summary>
	/// Builds the two child layers, the bow and the 2D physics settings once. The camera is left
	/// offset by FIRST_LEVEL_OFFSET_X, so the later move to cameraOffset in RunGame scrolls the
	/// first level into view.
	/// </summary>
	public override void Init ()
	{
		g_instance = this;
		buttonPause.SetHandler (OnPauseTouch);
		buttonPause.gameObject.SetActive (false);

		coinsPanel.HideWithoutAnimation ();

		// Needs a scene object tagged "objects_camera" with a Camera; without one this line throws
		// and nothing below it runs.
		objectsCamera = GameObject.FindGameObjectWithTag ("objects_camera").GetComponent<Camera> ();
		objectsCamera.transform.localPosition = cameraOffset;

		var layer_hangmans_gameobject = new GameObject ();
		layer_hangmans_gameobject.name = "layer_hangmans";
		layerHangmans = layer_hangmans_gameobject.transform;
		layerHangmans.transform.SetParent (transform);
		layerHangmans.transform.localPosition = Vector3.zero;

		var layer_objects_gameobject = new GameObject ();
		layer_objects_gameobject.name = "layer_objects";
		layerClouds = layer_objects_gameobject.transform;
		layerClouds.transform.SetParent (transform);
		layerClouds.transform.localPosition = Vector3.zero;

		bow = CreateResource ("bow", layerHangmans).GetComponent<BowController> ();

		// The physics settings are global, so every rigidbody in the game, not just this state's,
		// falls under this gravity and solver iteration count.
		Physics2D.gravity = new Vector2 (0, -833.85F);
		Physics2D.maxTranslationSpeed = 100F;
		Physics2D.positionIterations = 10;
		Physics2D.velocityIterations = 10;

		SetInputState (InputState.WAIT_INPUT);

		objectsCamera.transform.localPosition = new Vector3 (Constants.FIRST_LEVEL_OFFSET_X, 0);
	}

	/// <summary>
	/// Called from RunGame and RunChallengeGame, so aimArrow and trajectory stay null until play
	/// starts; SetInputState and ScrollToNextLevel check for null for that reason.
	/// </summary>
	private void CreateAimingArrow ()
	{
		aimArrow = CreateResource ("aiming_arrow_default", layerHangmans).GetComponent<AimDefault> ();

		var trajectory_go = CreateResource ("aim_arrow_trajectory", layerHangmans);
		trajectory_go.transform.localPosition = Vector3.zero;
		trajectory = trajectory_go.GetComponent<Trajectory> ();

		aimArrow.Hide ();
		trajectory.Hide ();
	}

	public void LoadFirstLevel ()
	{
		// challengeInitType comes from SetChallengeInitType or SetEndlessInitType, which need to
		// be called before this.
		if (challengeInitType) {
			ParseLevel (GetNextLevel ());
		}
		else {
			ParseLevel (Levels.GetInstance ().firstLevel);
		}
		// Water and clouds are made once here and not per level, since both follow the objects
		// camera.
		CreateWater ();
		CreateClouds ();
	}

	private void AddSomeRandomToStartLevel ()
	{
		// Completing the bow's move tween first makes the translation below start from its final
		// level position and not from partway along the tween.
		bow.transform.DOComplete ();
		// Transform.Translate defaults to the bow's own space, so the 100 units go along its
		// rotated up axis.
		bow.transform.Translate (new Vector3 (0F, 100F));

		aimArrow.SetPosition (new Vector3 (bow.transform.localPosition.x, bow.transform.localPosition.y, Constants.AIMING_ARROW_Z));
		trajectory.SetPosition (new Vector3 (bow.transform.localPosition.x, bow.transform.localPosition.y, Constants.AIMING_ARROW_Z));
	}

	private void ParseLevel (Level level)
	{
		hangmans.Clear ();
		// Levels are mirrored about cameraOffset.x half the time, but only once a point is scored,
		// so the first level of a run always appears as authored.
		mirroredLevel = UnityEngine.Random.value < 0.5F && score != 0;

		isWaterLevel = level.water;

		var level_clone = Instantiate (level.gameObject);
		// Goes backwards because the handlers reparent children out of the clone, which shifts the
		// indices of the later children; going forwards would skip some.
		for (int c = level_clone.transform.childCount - 1; c >= 0; --c) {
			var child = level_clone.transform.GetChild (c);
			ParseObject (child);
		}

		CreateFlappers ();

		// Objects reparented to layerHangmans survive this Destroy; only untagged leftovers and
		// nodes that were copied (coins, figure markers) go with the clone.
		Destroy (level_clone);
	}

	private void CreateFlappers ()
	{
		// Only land levels get the bottom flapper, placed 0.75 screen heights below the level
		// centre; both kinds get the side flappers at 700 units left and right.
		if (!isWaterLevel) {
			var flapper_go = CreateResource ("flapper", layerHangmans);
			flapper_go.transform.localPosition = cameraOffset + new Vector3 (0F, -Constants.SCREEN_HEIGHT * 0.5F - Constants.SCREEN_HEIGHT * 0.25F);
			objectsOnCurrentScene.Add (flapper_go);
		}

		var vert_flapper_left = CreateResource ("vertical_flapper", layerHangmans);
		vert_flapper_left.transform.localPosition = cameraOffset + new Vector3 (-700F, 0F);
		objectsOnCurrentScene.Add (vert_flapper_left);

		var vert_flapper_right = CreateResource ("vertical_flapper", layerHangmans);
		vert_flapper_right.transform.localPosition = cameraOffset + new Vector3 (700F, 0F);
		objectsOnCurrentScene.Add (vert_flapper_right);
	}

	public bool IsChallenge ()
	{
		return challenge != null;
	}

	/// <summary>
	/// Depth-first: children are handled before their parent, unless the parent's
	/// LevelObjectSettings sets forbidParsingChildren, in which case the children stay attached to
	/// it and move with it.
	/// </summary>
	private void ParseObject (Transform child)
	{
		LevelObjectSettings level_settings = child.GetComponent<LevelObjectSettings> ();
		var need_parse_children = level_settings == null || (level_settings != null && !level_settings.forbidParsingChildren);
		if (need_parse_children && child.childCount > 0) {
			for (int i = child.childCount - 1; i >= 0; --i) {
				var child_of_child = child.transform.GetChild (i);
				ParseObject (child_of_child);
			}
		}

		// The tag picks the handler; "Untagged" nodes are skipped and so get destroyed with the
		// clone, and any other tag is reparented as is, with its depth taken from GetZByTag.
		switch (child.tag) {
		case "hangman":
			CreateHangman (child);
			break;
		case "bow":
			InitBow (child);
			break;
		case "coin":
			CreateCoin (child);
			break;
		case "bonus_bow":
			CreateBonusBow (child);
			break;
		case "Untagged":
			break;
		default:
			CreateDefaultObject (child);
			break;
		}
	}

	/// <summary>
	/// Maps a tag to a depth in the layer; any tag not listed gets z = 0.
	/// </summary>
	private float GetZByTag (string tag)
	{
		switch (tag) {
		case "dynamic_wood":
			return Constants.DYNAMIC_WOOD_Z;
		case "static_wood_back":
			return Constants.STATIC_WOOD_BACK_Z;
		case "static_wood_front":
			return Constants.STATIC_WOOD_FRONT_Z;
		case "static_brick":
			return Constants.STATIC_BRICK_Z;
		case "bonus_bow":
			return Constants.BONUS_Z;
		case "island":
			return Constants.ISLAND_Z;
		case "frontground":
			return Constants.FRONTGROUND_Z;
		case "background":
			return Constants.BACKGROUND_Z;
		}
		return 0F;
	}

	private void CreateDefaultObject (Transform child)
	{
		// The level clone's own object is reused and not copied, so moving it under layerHangmans
		// is what keeps it alive after ParseLevel destroys the clone.
		var copy = child.gameObject;
		copy.transform.SetParent (layerHangmans);
		copy.transform.localPosition = child.localPosition + cameraOffset;
		copy.transform.localPosition = new Vector3 (copy.transform.localPosition.x, copy.transform.localPosition.y, GetZByTag (child.tag));
		// Objects with a ScaleProtector are only moved when mirrored, and keep their scale and
		// rotation.
		TryFlipTransformX (copy, copy.GetComponent<ScaleProtector>() ? false : true);
		objectsOnCurrentScene.Add (copy);

		// Objects that remove themselves when out of view need the objects camera to know where
		// the view is.
		var outOfBoundsDestructor = copy.GetComponent<OutOfBoundsDestructor> ();
		if (outOfBoundsDestructor) {
			outOfBoundsDestructor.SetCamera (objectsCamera);
		}

		var outOfBoundsDestructorNoBody = copy.GetComponent<OutOfBoundsDestructorNoBody> ();
		if (outOfBoundsDestructorNoBody) {
			outOfBoundsDestructorNoBody.SetCamera (objectsCamera);
		}

		var getsCameraOffset = copy.GetComponent<CameraOffset> ();
		if (getsCameraOffset) {
			getsCameraOffset.SetCameraOffset (cameraOffset);
		}
	}

	/// <summary>
	/// Unlike other objects, the level's coin marker only gives a position; a fresh coin prefab is
	/// made, and rainbow_star_chance gives the odds of the rainbow one, e.g. 0.1 means about one
	/// coin in ten.
	/// </summary>
	private void CreateCoin (Transform child)
	{
		GameObject copy;
		float rainbow_star_chance = GameData.GetInstance().GetRainbowChance();
		if (UnityEngine.Random.value < rainbow_star_chance) {
			copy = CreateResource ("coin_rainbow", layerHangmans);
		}
		else {
			copy = CreateResource ("coin", layerHangmans);
		}
		copy.transform.SetParent (layerHangmans);
		copy.transform.localPosition = child.localPosition + cameraOffset;
		copy.transform.localPosition = new Vector3 (copy.transform.localPosition.x, copy.transform.localPosition.y, GetZByTag (child.tag));
		TryFlipTransformX (copy, copy.GetComponent<ScaleProtector>() ? false : true);
		objectsOnCurrentScene.Add (copy);
	}

	private void CreateBonusBow (Transform child)
	{
		// The bonus bow is not scale-flipped when mirrored; its angle is reflected directly, e.g.
		// 30 degrees becomes 150.
		var copy = child.gameObject;
		copy.transform.SetParent (layerHangmans);
		copy.transform.localPosition = child.localPosition + cameraOffset;
		copy.transform.localPosition = new Vector3 (copy.transform.localPosition.x, copy.transform.localPosition.y, GetZByTag (child.tag));
		TryFlipTransformX (copy, false);
		if (mirroredLevel) {
			copy.transform.localRotation = Quaternion.Euler (0F, 0F, 180F - copy.transform.localRotation.eulerAngles.z);
		}
		objectsOnCurrentScene.Add (copy);

		var outOfBoundsDestructor = copy.GetComponent<OutOfBoundsDestructor> ();
		if (outOfBoundsDestructor) {
			outOfBoundsDestructor.SetCamera (objectsCamera);
		}
	}

	/// <summary>
	/// Clouds are a DNGameObject run through AddGameObject and not a scene object, and spawn into
	/// their own layer.
	/// </summary>
	private void CreateClouds ()
	{
		Clouds clouds = new Clouds ();
		clouds.SetCamera (objectsCamera);
		clouds.SetLayer (layerClouds);
		AddGameObject (clouds);

		clouds.SpawnStartClouds (isWaterLevel);
	}

	private void CreateCloud (Vector3 pos)
	{
		var cloud_controller = CreateResource ("clouds/cloud_" + UnityEngine.Random.Range (1, 7)).GetComponent<CloudController> ();
		cloud_controller.transform.SetParent (layerHangmans);
		cloud_controller.transform.localPosition = pos + cameraOffset;
		objectsOnCurrentScene.Add (cloud_controller.gameObject);
	}

	/// <summary>
	/// The bow tweens to the new spot over 1 s and is not placed there directly; mirroring reflects
	/// x about cameraOffset.x and maps the angle z to 180 - z.
	/// </summary>
	private void InitBow (Transform child)
	{
		var pos = new Vector3(child.localPosition.x, child.localPosition.y, 0F) + cameraOffset;
		var rotation = child.localRotation;

		if (mirroredLevel) {
			// Reflection about cameraOffset.x: with cameraOffset.x = 1000 and pos.x = 1200, this
			// gives 1200 + (1000 - 1200) * 2 = 800.
			pos.x += (cameraOffset.x - pos.x) * 2F;
			rotation = Quaternion.Euler (rotation.eulerAngles.x, rotation.eulerAngles.y, 180F - rotation.eulerAngles.z);
		}
		bow.transform.DOLocalMove (new Vector3 (pos.x, pos.y, Constants.BOW_Z), 1F);
		bow.transform.DOLocalRotate (rotation.eulerAngles, 1F);

		// Set by CompleteBowMovingTween, so the next bow placement jumps to its end at once and
		// the flag is then cleared.
		if (needCompleteBowTween) {
			bow.transform.DOComplete ();
			needCompleteBowTween = false;
		}
	}

	public void CompleteBowMovingTween ()
	{
		needCompleteBowTween = true;
	}

	/// <summary>
	/// Does nothing on unmirrored levels; otherwise reflects x about cameraOffset.x, and with
	/// invert_scale also flips the x scale and negates the z angle.
	/// </summary>
	private void TryFlipTransformX (GameObject obj, bool invert_scale)
	{
		if (mirroredLevel) {
			obj.transform.localPosition = new Vector3 (obj.transform.localPosition.x + (cameraOffset.x - obj.transform.localPosition.x) * 2F, obj.transform.localPosition.y, obj.transform.localPosition.z);
			if (invert_scale) {
				obj.transform.localScale = new Vector3 (-obj.transform.localScale.x, obj.transform.localScale.y, obj.transform.localScale.z);
				obj.transform.localRotation = Quaternion.Euler (0F, 0F, -obj.transform.eulerAngles.z);
			}
		}
	}

	/// <summary>
	/// The level's marker only gives the rope length and lean; a new figure is built, hung
	/// rope_segments * ROPE_SEGMENT_SIZE + 38 units below the marker, and a rope of hinged segments
	/// is built upward from its head.
	/// </summary>
	private void CreateHangman (Transform marker_transform)
	{
		int rope_segments = marker_transform.GetComponent<HangmanController> ().ropeSegments;
		bool inclineLeft = marker_transform.GetComponent<HangmanController> ().inclineLeft;

		var hangman_go = CreateResource ("hangman", layerHangmans);
		var hangman_controller = hangman_go.GetComponent<HangmanController> ();

		hangman_controller.ApplySkin ();
		// The first round always puts on a hat; later rounds do so with HAT_PROBABILITY.
		if (round == 0 || UnityEngine.Random.value < Constants.HAT_PROBABILITY)
			hangman_controller.ApplyHat ();

		// The rope is set 10 units to the side of the head, to the side set by inclineLeft, and
		// the side is swapped on mirrored levels so it matches the flipped figure.
		var x_offset_to_rope = inclineLeft ? 10F : -10F;
		if (mirroredLevel)
			x_offset_to_rope *= -1F;

		hangman_go.transform.localPosition = marker_transform.localPosition + cameraOffset - new Vector3 (0F, rope_segments * Constants.ROPE_SEGMENT_SIZE) - new Vector3 (0F, 38F);
		hangman_go.transform.localPosition = new Vector3 (hangman_go.transform.localPosition.x, hangman_go.transform.localPosition.y, Constants.HUMAN_Z);
		hangmans.Add (hangman_controller);
		// Set to the running count, so after the last figure of a level it holds that level's
		// total, because ParseLevel cleared the list.
		hangmansToSaveLeft = hangmans.Count;
		hangman_controller.Rock ();

		if (immortalHangmans)
			hangman_controller.Immortal ();

		if (fastDie)
			hangman_controller.FastDie ();

		TryFlipTransformX (hangman_controller.gameObject, false);

		gameObjectsOnCurrentScene.Add (hangman_controller);

		Vector2 hang_pos = hangman_controller.headBody.transform.localPosition;
		var segments = new List<GameObject> ();
		// Segment i sits ROPE_SEGMENT_SIZE * i - 20 above the head, e.g. with three segments at 0,
		// 1 and 2 sizes minus 20, so segment 0 is nearest the head.
		for (int i = 0; i < rope_segments; ++i) {
			var rope_seg = CreateResource ("rope_segment", hangman_controller.transform);
			rope_seg.name = "rope_segment_" + i;
			rope_seg.transform.localPosition = new Vector3 (hang_pos.x - x_offset_to_rope, hang_pos.y + Constants.ROPE_SEGMENT_SIZE * i - 20F, Constants.ROPE_Z);
			segments.Add (rope_seg);
		}

		// Each segment hangs from the next one up, with its anchor 5 units up its own length.
		for (int i = 0; i < segments.Count - 1; ++i) {
			var hinge = segments [i].GetComponent<HingeJoint2D> ();
			hinge.connectedBody = segments [i + 1].GetComponent<Rigidbody2D> ();
			hinge.anchor = new Vector2 (0F, 5F);
		}

		// The top segment's hinge has no connected body set here, so Unity's HingeJoint2D pins it
		// to a fixed point in the world; that is what holds the rope up.
		var root_hinge = segments [segments.Count - 1].GetComponent<HingeJoint2D> ();
		root_hinge.anchor = new Vector2 (0F, 5F);

		// An added hinge joins segment 0 to the head body, so the figure hangs from the bottom of
		// the rope.
		var main_hinge = segments [0].AddComponent<HingeJoint2D> ();
		main_hinge.anchor = new Vector2 (0F, 0F);
		main_hinge.connectedBody = hangman_controller.headBody;

		hangman_controller.SetRope (segments);

		AddGameObject (hangman_controller);
		hangman_controller.SetCamera (objectsCamera);

		// Before the first point of an endless run health bars are hidden; RunGame shows them when
		// play starts.
		if (score == 0 && challenge == null) {
			hangman_controller.HideHealthBar ();
		}

		gameObjectsOnCurrentScene.Add (hangman_controller);
	}

	/// <summary>
	/// A press starts aiming only if it missed the UI, arrows are left, and the shot cooldown has
	/// run out; it always returns whether the UI was hit, for the base handler.
	/// </summary>
	public override bool OnMouseDown (Vector2 pos)
	{
		var touched_ui = base.OnMouseDown (pos);

		if (inputState == InputState.WAIT_INPUT || inputState == InputState.TAKE_AIM) {
			if (!touched_ui) {
				if (hasArrowsLimit && arrowsLimit <= 0) {
					return touched_ui;
				}
				if (timeBeforeCanShoot < 0F) {
					shootingPower = Constants.MIN_SHOOTING_POWER;
					startDragPoint = pos;
					SetInputState (InputState.TAKE_AIM);
					CheckWrongInput (pos);
				}
			}
		}
		return touched_ui;
	}

	public override void OnMouseMove (Vector2 pos)
	{
		base.OnMouseMove (pos);
		if (wasBadTutorialInput) {
			return;
		}
		switch (inputState) {
		case InputState.TAKE_AIM:
			// Direction from the touch back to the press point, so the arrow flies opposite to the
			// drag, like drawing a bow.
			Vector2 diff = (startDragPoint - new Vector3 (pos.x, pos.y)).normalized;
			float distance = Vector2.Distance (startDragPoint, pos);

			float angle = Utils.RadToGrad (Mathf.Atan2 (diff.y, diff.x));
			// Very short drags do not turn the bow, which keeps a tap from snapping it to a random
			// angle.
			if (distance > Constants.MIN_OFFSET_TO_UPDATE_BOW_ROTATION) {
				aimArrow.SetRotation (angle);
				trajectory.SetRotation (angle);
				bow.transform.localRotation = Quaternion.Euler (0F, 0F, angle);
			}

			if (distance > Constants.MIN_OFFSET_TO_START_STRETCH) {
				// Power grows faster than the drag distance: above MIN_SHOOTING_POWER, a 60-unit
				// drag adds 60/7 ≈ 8.6 and a 120-unit drag adds about 17.1 * 1.32 ≈ 22.6, before
				// clamping to the max.
				shootingPower = Constants.MIN_SHOOTING_POWER + distance / 7F * Mathf.Pow (distance / 60F, 0.4F);
				shootingPower = Mathf.Clamp (shootingPower, Constants.MIN_SHOOTING_POWER, Constants.MAX_SHOOTING_POWER);
				// Normalised power from 0 at the minimum to 1 at the maximum; it sets the bow's
				// stretch and the aim colour.
				float stretch_power = (shootingPower - Constants.MIN_SHOOTING_POWER) / (Constants.MAX_SHOOTING_POWER - Constants.MIN_SHOOTING_POWER);

				aimArrow.SetPower (shootingPower / 55F);
				trajectory.SetPower (shootingPower / 55F);
				aimArrow.Show ();
				trajectory.Show ();
				bow.TryStretch ();
				bow.SetStretchPower (stretch_power);

				// The preview gets the same velocity, diff * power * 30, that OnMouseUp gives the
				// arrow, so the trajectory matches the real shot.
				aimArrow.SetData (bow.transform.localPosition, diff * shootingPower * 30F);
				aimArrow.SetPosition (bow.transform.localPosition + new Vector3 (diff.x, diff.y) * 85F);

				trajectory.SetData (bow.transform.localPosition, diff * shootingPower * 30F);
				trajectory.SetPosition (bow.transform.localPosition + new Vector3 (diff.x, diff.y) * 85F);

				Color color_1 = Utils.ToUnityColor(0xffe846);
				Color color_2 = Utils.ToUnityColor(0xff673f);
				// Blends the aim colour from yellow at 0 stretch to orange-red at full stretch.
				aimArrow.SetColor (color_1 + (color_2 - color_1) * stretch_power);
				trajectory.SetColor (color_1 + (color_2 - color_1) * stretch_power);
			} else {
				bow.CancelStretch ();
				aimArrow.Hide ();
				trajectory.Hide ();
			}


			break;
		// Dragging while waiting retries the press, so holding through the shot cooldown starts
		// aiming once it runs out.
		case InputState.WAIT_INPUT:
			OnMouseDown (pos);
			break;
		}
	}

	public override bool OnMouseUp (Vector2 pos)
	{
		// Clearing this on release lets the next drag update the aim again after a press that came
		// too near the bow.
		wasBadTutorialInput = false;

		if (inputState == InputState.TAKE_AIM) {
			// Releases shorter than the stretch threshold cancel the shot, matching the threshold
			// below which OnMouseMove hides the aim.
			if (Vector2.Distance (startDragPoint, pos) > Constants.MIN_OFFSET_TO_START_STRETCH) {
				bow.Fire ();
				SetInputState (InputState.WAIT_INPUT);
				Vector2 diff = startDragPoint - new Vector3 (pos.x, pos.y);
				diff.Normalize ();
				diff *= shootingPower * 30F;
				CreateArrow (bow.transform.localPosition, diff);

				// Lowered on every shot, with or without a limit; the counter only matters and
				// shows when LimitArrows has turned it on.
				arrowsLimit--;
				arrowsLimitText.text = arrowsLimit.ToString ();
				timeBeforeCanShoot = Constants.SHOOT_TIMEOUT;

				// In the first-time tutorial, the hand hint is checked again 1.4 s after each
				// shot, and any older check is cancelled first.
				if (tutorial != null && tutorial.IsFirstTime ()) {
					if (checkSleepTimer != null) {
						checkSleepTimer.KillObject ();
					}
					checkSleepTimer = new DNTimer (CheckAllArrowsSleep, 1.4F, 1);
					AddGameObject (checkSleepTimer);
				}
			} else {
				bow.StopAiming ();
				SetInputState (InputState.WAIT_INPUT);
				if (tutorial != null) {
					tutorial.OnCancelAiming ();
				}
			}
		}

		return base.OnMouseUp (pos);
	}

	private void SetGamePlayState (GamePlayState state)
	{
		gameplayState = state;
	}

	/// <summary>
	/// Each state hides the aim preview; CANT_INPUT also drops any aim in progress on the bow.
	/// </summary>
	private void SetInputState (InputState state)
	{
		inputState = state;
		switch (state) {
		case InputState.WAIT_INPUT:
			if (aimArrow != null) {
				aimArrow.Hide ();
			}
			if (trajectory != null) {
				trajectory.Hide ();
			}
			break;
		case InputState.TAKE_AIM:
			if (aimArrow != null) {
				aimArrow.Hide ();
			}
			if (trajectory != null) {
				trajectory.Hide ();
			}
			break;
		case InputState.CANT_INPUT:
			if (aimArrow != null) {
				aimArrow.Hide ();
			}
			if (trajectory != null) {
				trajectory.Hide ();
			}
			bow.StopAiming ();
			break;
		}
	}

	/// <summary>
	/// New arrows ignore collisions with every live arrow in the list, so a volley does not collide
	/// with itself; the arrow also goes in objectsOnCurrentScene so its object is destroyed with
	/// its level.
	/// </summary>
	public ArrowController CreateArrow (Vector2 pos, Vector2 velocity)
	{
		var arrow_go = CreateResource ("arrow", layerHangmans);
		var arrow_controller = arrow_go.GetComponent<ArrowController> ();
		try {
			// Arrows ignore collisions with each other; destroyed arrows in the list are skipped.
			foreach (var arrow in arrows) {
				Collider2D collider = arrow ? arrow.body.GetComponent<Collider2D> () : null;
				if (arrow && collider) {
					Physics2D.IgnoreCollision (arrow_controller.body.GetComponent<Collider2D> (), collider);
				}
			}
		} catch (Exception) {
		}
		arrow_go.transform.localPosition = new Vector3 (pos.x, pos.y, Constants.ARROW_Z);
		arrow_controller.SetVelocity (velocity);
		arrow_controller.SetCamera (objectsCamera);

		arrows.Add (arrow_controller);
		objectsOnCurrentScene.Add (arrow_go);
		return arrow_controller;
	}

	public override void ForceUpdateLogic (float dt)
	{
		base.ForceUpdateLogic (dt);

		// Ticked here only while another state is on top; UpdateLogic ticks it otherwise.
		if (reportWinTimer != null && DNStateManager.GetInstance ().GetTopState () != this)
			reportWinTimer.UpdateLogic (dt);
	}

	public override void UpdateLogic (float dt)
	{
		base.UpdateLogic (dt);

		if (tutorial != null && tutorial.IsDead ()) {
			tutorial = null;
		}

		// Goes negative freely once the cooldown is over; OnMouseDown only checks the sign.
		timeBeforeCanShoot -= dt;

		if (hasTimeLimit) {
			// The time limit stops during level scrolls, so scrolling does not use up challenge
			// time.
			if (gameplayState != GamePlayState.TRANSITION && gameplayState != GamePlayState.WAIT_FOR_TRANSITION) {
				timeLimit -= dt;
			}
			// Once at zero it reports timeIsOver every frame; ReportChallengeAction drops repeats
			// after the challenge fails or the lose or win wait begins.
			if (timeLimit <= 0F) {
				timeLimit = 0F;
				ReportChallengeAction (ChallengeAction.timeIsOver);
			}
			timeLimitText.text = GetTimeString ((int)timeLimit);
		}
		if (hasArrowsLimit) {
			CheckOutOfArrows ();
		}
		if (Constants.DEBUG_MODE && Input.GetKeyDown (KeyCode.A)) {
			OnLoseTimerTick ();
		}
	}

	/// <summary>
	/// Returns the first figure whose rope has this segment, or null if none does.
	/// </summary>
	public HangmanController FindRopeOwner (GameObject rope_segment)
	{
		HangmanController need_hangman = null;
		foreach (var hangman in hangmans) {
			if (hangman.IsItYourRopeSegment (rope_segment)) {
				need_hangman = hangman;
				break;
			}
		}
		return need_hangman;
	}

	/// <summary>
	/// Returns the figure whose rope this cut hit, or null. A cut always counts toward clearing the
	/// level, but scores and shows points only if the figure is still alive.
	/// </summary>
	public HangmanController KillRope (GameObject rope_segment, int saved_count)
	{
		HangmanController need_hangman = null;
		foreach (var hangman in hangmans) {
			if (hangman.TryToDestroyRopeSegment (rope_segment)) {
				need_hangman = hangman;
				break;
			}
		}
		if (need_hangman) {
			DNSoundManager.GetInstance ().PlaySound (Utils.AnyOf (cutRopeSounds));
			hangmansToSaveLeft--;
			if (need_hangman.IsAlive ()) {
				AddScore (saved_count);
				ShowFlyingScore (rope_segment.transform.position - cameraOffset, saved_count);
			}
			CheckWin ();
		}
		return need_hangman;
	}

	/// <summary>
	/// The "+N" label fades in over 0.3 s, rises 80 units over 1.1 s, and fades out from 0.8 s, so
	/// it is gone as the rise ends.
	/// </summary>
	private void ShowFlyingScore (Vector3 pos, int saved_count)
	{
		var score_x1 = CreateResource ("x1", layerHangmans);
		score_x1.transform.position = pos + new Vector3 (0F, 80F);
		score_x1.transform.localPosition = new Vector3 (score_x1.transform.localPosition.x, score_x1.transform.localPosition.y, -0.4F);
		var x1_text = score_x1.GetComponent<Text> ();
		x1_text.text = "+" + saved_count;
		x1_text.color = new Color (x1_text.color.r, x1_text.color.g, x1_text.color.b, 0F);

		x1_text.DOFade (1F, 0.3F);
		x1_text.transform.DOLocalMoveY (score_x1.transform.localPosition.y + 80F, 1.1F);
		x1_text.DOFade (0F, 0.3F).SetDelay (0.8F);

		objectsOnCurrentScene.Add (score_x1);
	}

	/// <summary>
	/// Takes a world position with the camera offset in it, unlike ShowFlyingScore whose callers
	/// subtract it first; the label also turns from blue to red after 0.3 s.
	/// </summary>
	public void ShowFlyingStarPoints(Vector3 pos, int star_count) {
		pos -= cameraOffset;
		var score_x1 = CreateResource ("x1", layerHangmans);
		score_x1.transform.position = pos + new Vector3 (0F, 80F);
		score_x1.transform.localPosition = new Vector3 (score_x1.transform.localPosition.x, score_x1.transform.localPosition.y, -0.4F);
		score_x1.transform.localScale = Vector3.one * 0.8F;
		var x1_text = score_x1.GetComponent<Text> ();
		x1_text.text = "+" + star_count;
		x1_text.color = new Color (0F, 0.73F, 1F, 0F);

		x1_text.DOFade (1F, 0.3F);
		x1_text.DOColor (new Color (1F, 0.16F, 0.16F), 0.3F).SetDelay (0.3F);
		x1_text.transform.DOLocalMoveY (score_x1.transform.localPosition.y + 80F, 1.1F);
		x1_text.DOFade (0F, 0.3F).SetDelay (0.8F);

		objectsOnCurrentScene.Add (score_x1);
	}

	/// <summary>
	/// The WAIT_LOSE_OR_WIN check stops a level from being cleared after a loss or challenge end
	/// has begun.
	/// </summary>
	private void CheckWin ()
	{
		if (hangmansToSaveLeft == 0 && gameplayState != GamePlayState.WAIT_LOSE_OR_WIN) {
			// Reported before ScrollToNextLevel, because ScrollToNextLevel sets
			// WAIT_FOR_TRANSITION and the report is still accepted in that state.
			ReportChallengeAction (ChallengeAction.clearLevel);
			GameData.GetInstance ().OnTutorialShowed ();
			ScrollToNextLevel (GetNextLevel (), true, false, Vector3.zero);
			if (tutorial != null) {
				tutorial.KillObject ();
				tutorial = null;
			}
		}
	}

	private void HideButtonPause ()
	{
		buttonPause.RunHideWithAlphaAnim (0F);
		coinsPanel.HideWithoutAnimation ();
	}

	/// <summary>
	/// Resets the round and scrolls, with the first-level extra offset, to the fixed first level,
	/// as when leaving the lose screen.
	/// </summary>
	public void ScrollToFirstLevel ()
	{
		round = 0;
		HideScoreText ();
		ScrollToNextLevel (Levels.GetInstance ().firstLevel, false, true, Vector3.zero);
	}

	public void ScrollToEmptyLevel (Vector3 offset)
	{
		ScrollToNextLevel (Levels.GetInstance().emptyLevel, false, false, offset);
	}

	public void ScrollToGiftLevel ()
	{
		ScrollToNextLevel (Levels.GetInstance().giftLevel, false, false, Constants.OFFSET_RIGHT);
	}

	/// <summary>
	/// A delay of -1 means the default: 2.5 s after a cleared gameplay level, none for menu
	/// scrolls. The level itself is built in the tween's OnStart, so the old level stays as is
	/// until the camera starts to move.
	/// </summary>
	public void ScrollToNextLevel (Level level, bool gameplay, bool first_level, Vector3 offset, float delay = -1F)
	{
		// Vector3.zero asks GetNextCameraOffset for the step, chosen by whether the current and
		// next levels have water.
		var camera_offset = offset == Vector3.zero ? GetNextCameraOffset (level.water, first_level) : offset;

		gameplayMode = gameplay;
		float transition_time = gameplay ? Constants.LEVEL_TRANSITION_TIME : Constants.INTERFACE_TRANSITION_TIME;
		float transition_delay = gameplay ? 2.5F : 0F;

		if (delay != -1F) {
			transition_delay = delay;
		}

		if (first_level) {
			score = 0;
		}

		if (!gameplay) {
			bow.Hide ();
			HideButtonPause ();

			if (aimArrow != null) {
				aimArrow.Hide ();
			}
			if (trajectory != null) {
				trajectory.Hide ();
			}
		} else {
			SetGamePlayState (GamePlayState.WAIT_FOR_TRANSITION);
		}



		var extra_offset = first_level ? new Vector3 (Constants.FIRST_LEVEL_OFFSET_X, 0F) : Vector3.zero;
		// round rises before ReportWin is scheduled, which ReportWin relies on to spot the level
		// after a resurrection.
		if (gameplay) {
			round++;
		}

		// Fires 0.1 s before the camera starts to move, e.g. after 2.4 s for a normal level or 0.2
		// s after a resurrection.
		reportWinTimer = new DNTimer (ReportWin, transition_delay - 0.1F, 1);
		AddGameObject (reportWinTimer);

		// Finishing any running camera tween first runs its OnStart and OnComplete, so a level
		// still loading is fully built and the old one cleared before this scroll.
		objectsCamera.transform.DOKill (true);
		// The target is the current offset plus the step; LoadNextLevel then adds the same step to
		// cameraOffset, so the camera ends at the new level's cameraOffset, plus the first-level
		// shift when it applies.
		objectsCamera.transform.DOLocalMove (cameraOffset + camera_offset + extra_offset, transition_time).SetEase (Ease.OutQuart).SetDelay (transition_delay).OnStart (() => {
			LoadNextLevel (level, transition_time, camera_offset);
		}).OnComplete (OnCamerascrollingToNextLevelEnded);
	}

	public void CompleteLevelScrollTween ()
	{
		objectsCamera.transform.DOComplete (true);
	}

	private void CancelScrollingToNextLevel ()
	{
		objectsCamera.transform.DOKill ();
	}

	/// <summary>
	/// Skipped at score zero and for the level that follows a resurrection: Resurrect sets
	/// resurrectRound = round, then ScrollToNextLevel adds one, so round - 1 equals resurrectRound.
	/// </summary>
	private void ReportWin ()
	{
		if (score != 0 && resurrectRound != round - 1) {
			ReportChallengeAction (ChallengeAction.winLevelStartNext);
		}
	}

	public void KillTweens ()
	{
		objectsCamera.transform.DOKill ();
	}

	/// <summary>
	/// The first level goes left from water or down from land. Otherwise water to water and land to
	/// land go right, water to land goes up, and land to water goes down.
	/// </summary>
	private Vector3 GetNextCameraOffset (bool next_water, bool first_level)
	{
		if (first_level) {
			if (isWaterLevel) {
				return new Vector3 (-Constants.HOR_SCROLL_TRANSITION_VALUE, 0F);
			} else {
				return new Vector3 (0F, -Constants.VERT_SCROLL_TRANSITION_VALUE);
			}
		} else {
			if (isWaterLevel && next_water) {
				return new Vector3 (Constants.HOR_SCROLL_TRANSITION_VALUE, 0F);
			} else if (isWaterLevel && !next_water) {
				return new Vector3 (0F, Constants.VERT_SCROLL_TRANSITION_VALUE);
			} else if (!isWaterLevel && next_water) {
				return new Vector3 (0F, -Constants.VERT_SCROLL_TRANSITION_VALUE);
			} else if (!isWaterLevel && !next_water) {
				return new Vector3 (Constants.HOR_SCROLL_TRANSITION_VALUE, 0F);
			}
		}
		return new Vector3 (Constants.HOR_SCROLL_TRANSITION_VALUE, 0F);
	}

	/// <summary>
	/// A test level set in Levels overrides everything. With a condition at frequency 3, rounds
	/// where round + 1 is 3, 6, 9 draw up to 100 levels for one that passes, then take one more
	/// draw if none does.
	/// </summary>
	private Level GetNextLevel ()
	{
		if (Levels.GetInstance().testLevel) {
			return Levels.GetInstance().testLevel;
		}
		if (hasLevelCondition && (round + 1) % levelConditionFrequency == 0) {
			for (int i = 0; i < 100; ++i) {
				var lvl = Balance.GetLevelObjectByRound(round);
				if (levelCondition(lvl)) {
					return lvl;
				}
			}
		}
		return Balance.GetLevelObjectByRound (round);
	}

	private void HideScoreText ()
	{
		scoreText.DOFade (0F, 0.4F);
	}

	/// <summary>
	/// The text is reset to "0" and faded in after a 0.5 s delay, so the camera move in RunGame
	/// starts first.
	/// </summary>
	private void ShowScoreText ()
	{
		scoreText.text = "0";
		scoreText.enabled = true;
		scoreText.color = new Color (scoreText.color.r, scoreText.color.g, scoreText.color.b, 0F);
		scoreText.DOFade (1F, 0.5F).SetDelay (0.5F);
	}

	/// <summary>
	/// Run by a timer just after RunGame; the hand animation only starts if the player is not
	/// already holding the mouse button.
	/// </summary>
	private void TryToRunTutorial () {
		if (NeedAdditionalEducation ()) {
			tutorial = new TutorialHint ();
			tutorial.SetFirstTimeMode ();
			AddGameObject (tutorial);
			if (!Input.GetMouseButton (0)) {
				tutorial.RunHandAnimation(false, 0.3F);
			}
		}
	}

	/// <summary>
	/// Starts an endless run from the menu. ResetChallengesData runs near the end, so any challenge
	/// set up earlier is cleared, and the press that started the game counts as the first aim
	/// unless it is near the bow or a tutorial is showing.
	/// </summary>
	public void RunGame (Vector2 mouse_pos)
	{
		// When a tutorial is due, figures on the first level get zero die speed so a learner
		// cannot lose them.
		if (GameData.GetInstance().NeedShowTutorial() && tutorial == null) {
			foreach (var hangman in hangmans) {
				hangman.SetZeroDieSpeed ();
			}
		}

		AddGameObject (new DNTimer ( TryToRunTutorial, 0.01F, 1));

		CreateAimingArrow ();
		resurrectRound = -1;
		round = 0;
		coinsPanel.UpdateValue ();
		ResetLoseTimer ();

		SetGamePlayState (GamePlayState.TRANSITION);

		gameplayMode = true;
		// Play stays in TRANSITION, which blocks challenge reports and the time limit, until the
		// camera reaches the level 0.9 s later.
		objectsCamera.transform.DOLocalMove (cameraOffset, 0.9F).SetEase (Ease.OutQuart).OnComplete (() => {
			SetGamePlayState (GamePlayState.NORMAL);
		});

		score = 0;
		ShowScoreText ();

		foreach (var hangman in hangmans) {
			hangman.ShowHealthBar ();
		}

		if (Vector2.Distance (mouse_pos, bow.transform.localPosition) > Constants.WRONG_DISTANCE_OFFSET && mouse_pos != Constants.OUT_OF_BOUNDS_POS && tutorial == null) {
			OnMouseDown (mouse_pos);
		}

		bow.Show ();
		buttonPause.gameObject.SetActive (true);
		buttonPause.RunShowWithAlphaAnim (0.5F);

		coinsPanel.Show ();

		AddSomeRandomToStartLevel ();

		ResetChallengesData ();

		GameData.GetInstance ().ReportHatChallengeAction (HatChallengeAction.startRound);
	}

	/// <summary>
	/// Unlike RunGame, the camera and bow snap into place, and play is NORMAL at once.
	/// </summary>
	public void RunChallengeGame ()
	{
		gameplayMode = true;

		CreateAimingArrow ();
		objectsCamera.transform.localPosition = cameraOffset;

		SetGamePlayState (GamePlayState.NORMAL);

		score = 0;
		bow.Show ();
		bow.transform.DOComplete ();
		foreach (var hangman in hangmans) {
			hangman.ShowHealthBar ();
		}
		buttonPause.gameObject.SetActive (true);

		buttonPause.RunShowWithAlphaAnim (0.5F);
	}

	public void AddObjectOnSceneArray (GameObject obj)
	{
		if (obj != null) {
			objectsOnCurrentScene.Add (obj);
		}
	}

	/// <summary>
	/// Copies the current lists to the old ones, so objects made while the next level is built land
	/// in empty lists and are not destroyed with the old level.
	/// </summary>
	private void PrepareOldObjectsForDestruction ()
	{
		objectsOnOldScene = new List<GameObject> (objectsOnCurrentScene);
		objectsOnCurrentScene.Clear ();

		gameObjectsOnOldScene = new List<DNGameObject> (gameObjectsOnCurrentScene);
		gameObjectsOnCurrentScene.Clear ();
	}

	private void ClearOldArrows ()
	{
		foreach (var arrow in arrows) {
			if (arrow) {
				Destroy (arrow.gameObject);
			}
		}
		arrows.Clear ();
	}

	/// <summary>
	/// DNGameObjects are killed through KillObject and plain objects are destroyed; entries already
	/// destroyed are skipped or passed to Destroy as is.
	/// </summary>
	private void ClearOldObjects ()
	{
		foreach (var obj in gameObjectsOnOldScene) {
			if (obj) {
				obj.KillObject ();
			}
		}
		gameObjectsOnOldScene.Clear ();

		foreach (var obj in objectsOnOldScene) {
			Destroy (obj);
		}
		objectsOnOldScene.Clear ();
	}

	private void OnCamerascrollingToNextLevelEnded ()
	{
		ClearOldObjects ();
		SetGamePlayState (GamePlayState.NORMAL);
	}

	/// <summary>
	/// Runs when the scroll tween starts. Input is blocked for the move, and old arrows are cleared
	/// 0.5 s before it ends, when input is allowed again.
	/// </summary>
	private void LoadNextLevel (Level level, float transition_time, Vector3 camera_offset)
	{
		cameraOffset += camera_offset;
		starsCollectedOnThisLevel = 0;

		if (gameplayMode) {
			SetGamePlayState (GamePlayState.TRANSITION);
			SetInputState (InputState.CANT_INPUT);

			AddGameObject (new DNTimer (() => {
				ClearOldArrows ();
				SetInputState (InputState.WAIT_INPUT);
			}, transition_time - 0.5F));

			bow.OnStartTransaction ();
		}
		PrepareOldObjectsForDestruction ();
		ParseLevel (level);
	}

	/// <summary>
	/// The score text flips on X: it shrinks for 0.2 s, shows the current score when flat
	/// (PHASE_2), then grows back for 0.2 s.
	/// </summary>
	public void AddScore (int delta)
	{
		needNewScoreAnim = false;
		// Points after a loss or challenge end has begun are not counted, but are still passed on
		// to the challenge below, where ReportChallengeAction drops them in that state.
		if (gameplayState != GamePlayState.WAIT_LOSE_OR_WIN) {
			score += delta;
		}

		ReportChallengeAction (ChallengeAction.scorePointsAimedAndShot, delta);

		switch (scoreAnimationPhase) {
		case ScoreAnimationPhase.NO_ANIM:
			scoreAnimationPhase = ScoreAnimationPhase.PHASE_1;
			scoreText.transform.DOScaleX (0F, 0.2F).OnComplete (() => {
				scoreAnimationPhase = ScoreAnimationPhase.PHASE_2;
				scoreText.text = score.ToString ();
			});
			scoreText.transform.DOScaleX (1F, 0.2F).SetDelay (0.2F).OnComplete (() => {
				scoreAnimationPhase = ScoreAnimationPhase.NO_ANIM;
				if (needNewScoreAnim) {
					AddScore (0);
				}
			});
			break;
		// Nothing to do: the text is set when PHASE_1 ends, from the score as it then stands, so
		// this delta will show.
		case ScoreAnimationPhase.PHASE_1:
			//no action
			break;
		// The text has already been set, so a new flip is queued; at NO_ANIM, AddScore(0) plays it
		// again to show the newer score.
		case ScoreAnimationPhase.PHASE_2:
			needNewScoreAnim = true;
			break;
		}

	}

	/// <summary>
	/// A soul always means a loss, so Lose follows at once.
	/// </summary>
	public void SpawnSoul (Vector3 pos)
	{
		var soul_go = CreateResource ("soul", layerHangmans);
		soul_go.transform.localPosition = new Vector3 (pos.x, pos.y, Constants.SOUL_Z);
		var soul_controller = soul_go.GetComponent<SoulController> (); 
		soul_controller.SetX (pos.x);
		objectsOnCurrentScene.Add (soul_go);

		Lose ();
	}

	/// <summary>
	/// Vibrates only when the haptic system is not supported, so a device with haptics does not get
	/// both. The screen is captured at 0.6 s and the game moves on at 2.5 s.
	/// </summary>
	private void Lose ()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead ()) {
			if (GameData.GetInstance ().IsVibrationOn () && !DNStateManager.GetInstance ().hapticFeedback.IsSupported ()) {
				Handheld.Vibrate ();
			}

			if (challenge != null) {
				ShowChallengeFailedEffect ();
			}

			SetGamePlayState (GamePlayState.WAIT_LOSE_OR_WIN);
			screenshotTimer = new DNTimer (() => {
				NativeShare.GetInstance ().DoScreenshot (new List<Camera> ());
			}, 0.6F);
			AddGameObject (screenshotTimer);
			loseOrWinTimer = new DNTimer (OnLoseTimerTick, 2.5F);
			AddGameObject (loseOrWinTimer);
		}
	}

	/// <summary>
	/// Stops any scroll started by the same clear, so the win effect plays over this level. The
	/// reward is shown before GameData records the completion, because the effect only gives coins
	/// for a first completion.
	/// </summary>
	private void CompleteChallenge ()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead ()) {
			ShowChallengeCompletedEffect ();
			GameData.GetInstance ().CompleteChallenge (challenge.GetNumber ());
			ResetLoseTimer ();
			CancelScrollingToNextLevel ();
			SetGamePlayState (GamePlayState.WAIT_LOSE_OR_WIN);
			loseOrWinTimer = new DNTimer (OnChallengeCompleteTimerTick, 2.5F);
			AddGameObject (loseOrWinTimer);
		}
	}

	private void FailChallenge ()
	{
		if (loseOrWinTimer == null || loseOrWinTimer.IsDead ()) {
			ResetLoseTimer ();
			CancelScrollingToNextLevel ();
			ShowChallengeFailedEffect ();
			SetGamePlayState (GamePlayState.WAIT_LOSE_OR_WIN);
			loseOrWinTimer = new DNTimer (OnChallengeFailedTimerTick, 2.5F);
			AddGameObject (loseOrWinTimer);
		}
	}

	private void ResetLoseTimer ()
	{
		if (loseOrWinTimer != null) {
			loseOrWinTimer.KillObject ();
			loseOrWinTimer = null;
		}
		if (screenshotTimer != null) {
			screenshotTimer.KillObject ();
			screenshotTimer = null;
		}
	}

	/// <summary>
	/// With no resurrection yet it is true; otherwise more than ROUNDS_BETWEEN_RESURRECTIONS rounds
	/// must have passed since the last one.
	/// </summary>
	private bool CanResurrectOnThatRound ()
	{
		if (resurrectRound == -1)
			return true;

		return round - resurrectRound > Constants.ROUNDS_BETWEEN_RESURRECTIONS;
	}

	private void OnLoseTimerTick ()
	{
		if (challenge != null) {
			GoChallengesState (false);
		} else {
			GoLoseState ();
		}
	}

	private void OnChallengeCompleteTimerTick ()
	{
		GoChallengesState (true);
	}

	private void OnChallengeFailedTimerTick ()
	{
		GoChallengesState (false);
	}

	private void OnCancelResurrection ()
	{
		if (challenge == null) {
			GoLoseState ();
		} else {
			GoChallengesState (false);
		}
	}

	/// <summary>
	/// Raises the arrows left to at least 5 and the time to at least 15 s, lifts a failed
	/// challenge, and scrolls to a new level 0.3 s later; resurrectRound keeps ReportWin from
	/// counting that level as a win.
	/// </summary>
	private void Resurrect ()
	{
		GameData.GetInstance ().OnResurrect ();
		resurrectRound = round;

		if (arrowsLimit < 5) {
			arrowsLimit = 5;
			arrowsLimitText.text = arrowsLimit.ToString ();
		}

		if (timeLimit < 15F) {
			timeLimit = 15F;
			timeLimitText.text = GetTimeString ((int)timeLimit);
		}

		if (challenge != null) {
			challenge.Unfail ();
		}

		ResetLoseTimer ();
		ScrollToNextLevel (GetNextLevel (), true, false, Vector3.zero, 0.3F);
	}

	private void UnlockChallenge ()
	{
		// Unlocks the challenge after the current one.
		GameData.GetInstance ().UnlockChallenge (challenge.GetNumber () + 1);
		GoChallengesState (false);
	}

	private void OnCancelUnlockChallenge ()
	{
		GoChallengesState (false);
	}

	/// <summary>
	/// Hands off to the transition back to the challenges screen; needs a non-null challenge.
	/// </summary>
	private void GoChallengesState (bool complete)
	{
		ResetLoseTimer ();
		GameData.GetInstance ().OnEndChallengeGame (challenge, complete);

		var next_state = DNStateManager.GetInstance ().PushState<PlayToChallengeTransitionState> ();
		next_state.SetData (challenge.GetNumber (), complete);
	}

	/// <summary>
	/// Scrolls the camera to the empty level behind the lose screen and saves the run's score and
	/// round before pushing the lose state.
	/// </summary>
	private void GoLoseState ()
	{
		if (tutorial != null) {
			tutorial.OnEndLevel ();
		}
		ResetLoseTimer ();
		ScrollToEmptyLevel (Vector3.zero);
		var new_record = GameData.GetInstance ().OnEndEndlessGame (score, round);

		var lose_state = DNStateManager.GetInstance ().PushState ("prefabs/states/losestate") as LoseState;
		lose_state.InitData (new_record, score);

		scoreText.enabled = false;
	}

	public void DestroyArrow (ArrowController arrow)
	{
		arrows.Remove (arrow);
		Destroy (arrow.gameObject);
	}

	/// <summary>
	/// In debug builds, losing focus does not pause.
	/// </summary>
	public override void OnLostFocus ()
	{
		if (!Constants.DEBUG_MODE) {
			DNStateManager.GetInstance ().PushState ("prefabs/states/pausestate");
		}
	}

	private void OnPauseTouch ()
	{
		var pause_state = DNStateManager.GetInstance ().PushState ("prefabs/states/pausestate") as PauseState;
		if (challenge != null) {
			pause_state.SetChallengeText (challenge.GetNumber (), challenge.GetDescription ());
		}
	}

	/// <summary>
	/// Moves the main menu under this state's root, so it goes on showing while it animates out,
	/// and destroys it 0.6 s later.
	/// </summary>
	public void AddMainMenuAnim (Transform trans)
	{
		mainMenuTransform = trans;
		mainMenuTransform.SetParent (GetRoot ().transform);

		AddGameObject (new DNTimer (KillMainMenu, 0.6F));
	}

	private void KillMainMenu ()
	{
		if (mainMenuTransform) {
			Destroy (mainMenuTransform.gameObject);
		}
	}

	private void CreateWater ()
	{
		var water_go = CreateResource ("water", layerHangmans);
		water = water_go.GetComponent<WaterController> ();

		// On land levels the water starts one vertical scroll step down, at the level that a
		// scroll from land down to water reaches.
		if (isWaterLevel) {
			water.transform.localPosition = new Vector3 (0F, 0F, 0F);
		}
		else {
			water.transform.localPosition = new Vector3 (0F, -Constants.VERT_SCROLL_TRANSITION_VALUE, 0F);
		}

		water.SetCamera(objectsCamera);
		water.FirstUpdate ();
	}

	/// <summary>
	/// Drops a spinning bonus coin from 1200 units above the level centre, at a random x within 180
	/// units.
	/// </summary>
	public void SpawnGiftCoin ()
	{
		var coin_go = CreateResource ("bonus_coin", layerHangmans);
		coin_go.transform.localPosition = cameraOffset + new Vector3 (UnityEngine.Random.Range (-180F, 180F), 1200F);
		coin_go.transform.localPosition = new Vector3 (coin_go.transform.localPosition.x, coin_go.transform.localPosition.y, -0.1F);
		coin_go.transform.localRotation = Quaternion.Euler(0F, 0F, UnityEngine.Random.Range(0F, 360F));
		coin_go.transform.localScale = Vector3.one * 1.2F;
		coin_go.GetComponent<Rigidbody2D> ().angularVelocity = UnityEngine.Random.Range (-700F, 700F);
		coin_go.GetComponent<Rigidbody2D> ().velocity = new Vector2 (UnityEngine.Random.Range(-100F, 100F), UnityEngine.Random.Range(-1500F, -500F));
		objectsOnCurrentScene.Add (coin_go);
	}

	public bool IsWaterLevel ()
	{
		return isWaterLevel;
	}

	/// <summary>
	/// Adds up local positions up the parents to get the object's position in layerHangmans space;
	/// rotation and scale of the parents are not applied.
	/// </summary>
	public void CreateWaterSplash (GameObject go)
	{
		var rigidbody = go.GetComponent<Rigidbody2D> ();
		if (rigidbody) {
			var velocity = (Vector3)rigidbody.velocity;
			var pos = go.transform.localPosition;
			var parent = go.transform.parent;
			while (parent != null && parent != layerHangmans.transform) {
				pos += parent.localPosition;
				parent = parent.parent;
			}
			// The sound plays at most once every 0.3 s, while all three splash particles are made
			// each call, sized by the object's speed.
			if (liveTime - lastWaterSplashTime > 0.3F) {
				lastWaterSplashTime = liveTime;
				DNSoundManager.GetInstance().PlaySound("water_splash", 0.7F);
			}

			for (int i = 0; i < 3; ++i) {
				var water_splash = CreateResource ("water_splash", layerHangmans);
				water_splash.transform.localPosition = new Vector3 (pos.x, pos.y, Constants.WATER_SPLASH_Z);
				objectsOnCurrentScene.Add (water_splash);
				water_splash.GetComponent<SplashController> ().SetVelocity (velocity.magnitude);
			}
		}
	}

	/// <summary>
	/// Each call counts as one star for IsAllStarsCollected, whatever the coin amount.
	/// </summary>
	public void AddCoins (int coins)
	{
		GameData.GetInstance ().AddCoins (coins);
		coinsPanel.UpdateValue ();
		ReportChallengeAction (ChallengeAction.collectStar);

		starsCollectedOnThisLevel++;
	}

	/// <summary>
	/// Makes pieces 1 to 3, each thrown upward with random spin.
	/// </summary>
	public void CreateBottlePieces(Vector3 pos) {
		ReportChallengeAction (ChallengeAction.destructBottle);

		for (int i = 1; i < 4; ++i) {
			var bottle_go = GetInstance ().CreateResource ("bottle_piece_" + i, layerHangmans);
			bottle_go.transform.localPosition = new Vector3 (pos.x, pos.y, -0.401F);
			bottle_go.GetComponent<Rigidbody2D> ().velocity = new Vector2 (UnityEngine.Random.Range (-300F, 300F), UnityEngine.Random.Range (100F, 400F));
			bottle_go.GetComponent<Rigidbody2D> ().angularVelocity = UnityEngine.Random.Range (-200F, 200F);
			objectsOnCurrentScene.Add (bottle_go);
		}
	}

	public bool NeedToShowButtleHint ()
	{
		return round == 0 && NeedAdditionalEducation ();
	}

	/// <summary>
	/// Sets up a challenge by number and swaps the score and coin panel for the challenge icon and
	/// progress text; the challenge's OnRun may call back into LimitArrows, LimitTime or the other
	/// setup methods.
	/// </summary>
	public void RunChallenge (int number)
	{
		var challenge = new Challenges ().all [number];
		this.challenge = challenge;
		this.challenge.SetNumber (number);
		challenge.OnRun ();

		challengeStatus.gameObject.SetActive (true);
		challengeStatus.color = new Color (challengeStatus.color.r, challengeStatus.color.g, challengeStatus.color.b, 1F);
		challengeIcon.color = Color.white;
		challengeIcon.gameObject.SetActive (true);
		challengeIcon.sprite = GetChallengeIconSprite (challenge.GetIconID ());
		scoreText.gameObject.SetActive (false);
		coinsPanel.gameObject.SetActive (false);

		UpdateChallengeStatus ();

		GameData.GetInstance().OnPlayChallenge();
	}

	public Sprite GetChallengeIconSprite (ChallengeIconID icon_id)
	{
		// The map is rebuilt on each call; an id not in it is logged as a warning.
		var icons = new Dictionary<ChallengeIconID, Sprite> {
			{ ChallengeIconID.stars, challengeIconStars },
			{ ChallengeIconID.score, challengeIconScore },
			{ ChallengeIconID.levels, challengeIconLevels },
			{ ChallengeIconID.birds, challengeIconBirds },
			{ ChallengeIconID.bottles, challengeIconBottles },
			{ ChallengeIconID.doubleSaves, challengeIconDoubleSaves },
			{ ChallengeIconID.trippleSaves, challengeIconTrippleSaves },
			{ ChallengeIconID.quatroSaves, challengeIconQuatroSaves },
			{ ChallengeIconID.ducks, challengeIconDucks },
			{ ChallengeIconID.frogs, challengeIconFrogs },
		};
		if (!icons.ContainsKey(icon_id)) {
			Debug.LogWarning ("no icon id for " + icon_id);
		}
		return icons [icon_id];
	}

	/// <summary>
	/// Events are dropped while scrolling, after a loss or win has begun, and once the challenge is
	/// decided. On a result, the scene effect starts before the challenge itself is marked
	/// completed or failed.
	/// </summary>
	public void ReportChallengeAction (ChallengeAction action, int data = 0)
	{
		if (gameplayState == GamePlayState.TRANSITION) {
			return;
		}

		if (gameplayState == GamePlayState.WAIT_LOSE_OR_WIN) {
			return;
		}

		if (challenge != null && !challenge.IsCompleted () && !challenge.IsFailed ()) {
			var result = challenge.ReportAction (action, data);

			if (result == ChallengeResult.completed) {
				CompleteChallenge ();
				challenge.Complete ();
			} else if (result == ChallengeResult.failed) {
				FailChallenge ();
				challenge.Fail ();
			}

			UpdateChallengeStatus ();
		}
	}

	private void UpdateChallengeStatus ()
	{
		// Only writes the text when it changed, so an unchanged label is not set again.
		if (challenge != null && challengeStatus.text != challenge.GetProgressString ()) {
			challengeStatus.text = challenge.GetProgressString ();
		}
	}

	public void LimitArrows (int arrows_limit)
	{
		arrowsLimit = arrows_limit;
		hasArrowsLimit = true;
		arrowsLimitText.gameObject.SetActive (true);
		arrowsLimitText.color = new Color (arrowsLimitText.color.r, arrowsLimitText.color.g, arrowsLimitText.color.b, 1F);
		arrowsLimitText.text = arrowsLimit.ToString ();
		arrowsLimitIcon.gameObject.SetActive (true);
		arrowsLimitIcon.color = Color.white;
	}

	public void LimitTime (int time_limit)
	{
		timeLimit = time_limit;
		hasTimeLimit = true;
		timeLimitText.gameObject.SetActive (true);
		timeLimitText.color = new Color (timeLimitText.color.r, timeLimitText.color.g, timeLimitText.color.b, 1F);
		timeLimitText.text = GetTimeString (time_limit);
		timeLimitIcon.gameObject.SetActive (true);
		timeLimitIcon.color = Color.white;
	}

	/// <summary>
	/// Also applies to figures already on the scene; the flag covers figures made later in
	/// CreateHangman.
	/// </summary>
	public void ImmortalHangmans ()
	{
		immortalHangmans = true;

		foreach (var hangman in hangmans) {
			if (hangman) {
				hangman.Immortal ();
			}
		}
	}

	public void FastDie ()
	{
		fastDie = true;

		foreach (var hangman in hangmans) {
			if (hangman) {
				hangman.FastDie ();
			}
		}
	}

	/// <summary>
	/// Returns to endless mode: clears all challenge flags and limits, hides the challenge UI and
	/// shows the score and coins again.
	/// </summary>
	private void ResetChallengesData ()
	{
		challenge = null;
		hasLevelCondition = false;
		hasArrowsLimit = false;
		hasTimeLimit = false;
		poisonedArrows = false;
		immortalHangmans = false;
		fastDie = false;
		arrowsLimitText.gameObject.SetActive (false);
		arrowsLimitIcon.gameObject.SetActive (false);
		timeLimitText.gameObject.SetActive (false);
		timeLimitIcon.gameObject.SetActive (false);
		challengeStatus.gameObject.SetActive (false);
		challengeIcon.gameObject.SetActive (false);
		scoreText.gameObject.SetActive (true);
		coinsPanel.gameObject.SetActive (true);
	}

	private void HideChallengeInterface ()
	{
		arrowsLimitText.DOFade (0F, 0.3F);
		arrowsLimitIcon.DOFade (0F, 0.3F);
		timeLimitText.DOFade (0F, 0.3F);
		timeLimitIcon.DOFade (0F, 0.3F);
		challengeStatus.DOFade (0F, 0.3F);
		challengeIcon.DOFade (0F, 0.3F);
	}

	public void PoisonedArrows ()
	{
		poisonedArrows = true;
	}

	public bool IsPoisonedArrows ()
	{
		return poisonedArrows;
	}

	private void ShowChallengeCompletedEffect ()
	{
		DNSoundManager.GetInstance().PlaySound("challenge_completed", 0.2F);

		Color[] colors = {
			Utils.ToUnityColor(0xfae449),
			Utils.ToUnityColor(0xf75f6f),
			Utils.ToUnityColor(0x00b7f7),
			Utils.ToUnityColor(0x0ae572),
			Utils.ToUnityColor(0xaf9bf5)
		};

		// Scatters 50 paper bits within 500 units of the level centre, each falling 200 to 600
		// units and spinning for 1.4 to 2.5 s, fading in and out over 0.5 s at each end.
		const int ICONS = 50;
		for (int i = 0; i < ICONS; ++i) {
			float duration = UnityEngine.Random.Range (1.4F, 2.5F);

			var paper = CreateResource ("win_paper", layerHangmans).GetComponent<SpriteRenderer> ();
			paper.color = colors [UnityEngine.Random.Range (0, colors.Length)];
			paper.transform.localScale = new Vector3 (UnityEngine.Random.Range (0.4F, 0.85F), UnityEngine.Random.Range (0.4F, 0.85F)) * 0.8F;
			paper.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-500F, 500F), UnityEngine.Random.Range (-100F, 800F), -0.6F) + cameraOffset;
			paper.transform.DOLocalMoveY (paper.transform.localPosition.y - UnityEngine.Random.Range (200F, 600F), duration).SetEase (Ease.Linear);
			paper.transform.DORotate (new Vector3 (0F, 0F, UnityEngine.Random.Range (-700, 700F)), duration, RotateMode.LocalAxisAdd).SetEase (Ease.Linear);
			paper.color = new Color (paper.color.r, paper.color.g, paper.color.b, 0F);
			paper.DOFade (1F, 0.5F).SetEase (Ease.Linear);
			paper.DOFade (0F, 0.5F).SetEase (Ease.Linear).SetDelay (duration - 0.5F);

			objectsOnCurrentScene.Add (paper.gameObject);
		}

		var challenge_wood = CreateResource ("challenge_completed", transform);
		challenge_wood.transform.localPosition = new Vector3 (0, 0, -0.9F);

		if (!GameData.GetInstance().IsChallengeCompleted(challenge.GetNumber())) {
			int[] coins = { 20, 25, 30, 35 };
			// The reward goes up every 16 challenges: challenge 17 gives index 1, so 25 coins.
			int need_reward_index = challenge.GetNumber () / 16;

			var need_coins = coins [need_reward_index];

			var coins_effect = CreateResource ("coins_effect", transform);
			coins_effect.transform.localPosition = new Vector3 (0F, 170F, -0.9F);
			var coins_controller = coins_effect.GetComponent<CoinsEffect> ();
			coins_controller.SetText (need_coins);

			GameData.GetInstance ().AddCoins (need_coins);
		}
	}

	private void ShowChallengeFailedEffect ()
	{
		DNSoundManager.GetInstance().PlaySound("challenge_failed", 0.15F);
		var challenge_wood = CreateResource ("challenge_failed", transform);
		challenge_wood.transform.localPosition = new Vector3 (0, 0, -0.9F);
	}

	/// <summary>
	/// True when the count of stars collected on this level equals the count of objects tagged
	/// "coin" still in the level's list.
	/// </summary>
	public bool IsAllStarsCollected ()
	{
		var all_stars = 0;
		foreach (var obj in objectsOnCurrentScene) {
			if (obj && obj.tag == "coin") {
				all_stars++;
			}
		}
		return all_stars == starsCollectedOnThisLevel;
	}

	/// <summary>
	/// Formats seconds as "0:SS", e.g. 5 gives "0:05" and 42 gives "0:42".
	/// </summary>
	private string GetTimeString (int time)
	{
		if (time < 10) {
			return "0:0" + time;
		} else {
			return "0:" + time;
		}
	}

	public static void SetChallengeInitType ()
	{
		challengeInitType = true;
	}

	public static void SetEndlessInitType ()
	{
		challengeInitType = false;
	}

	/// <summary>
	/// Needs a frequency above zero, since GetNextLevel takes round + 1 modulo it.
	/// </summary>
	public void NeedSpecialLevels (int frequency, PlayState.LevelCondition condition)
	{
		levelConditionFrequency = frequency;
		levelCondition = condition;
		hasLevelCondition = true;
	}

	/// <summary>
	/// Runs the check only once the last arrow is used; any arrow still moving that could still
	/// save someone holds off the outOfArrows report until it stops.
	/// </summary>
	public void CheckOutOfArrows ()
	{
		if (arrowsLimit == 0 && gameplayState == GamePlayState.NORMAL) {
			foreach (var arrow in arrows) {
				if (arrow && arrow.body.velocity != Vector2.zero) {
					if (arrow.WillNotSave ()) {
						continue;
					}
					return;
				}
			}
			ReportChallengeAction (ChallengeAction.outOfArrows);
		}
	}

	public override void OnAndroidBackTouch ()
	{
		OnPauseTouch ();
	}

	/// <summary>
	/// Only at the start of an endless run: a press nearer the bow than WRONG_DISTANCE_OFFSET
	/// cancels the aim, blocks drag updates until release, and shows or moves on the tutorial hand.
	/// </summary>
	private void CheckWrongInput (Vector3 pos)
	{
		if (score == 0 && challenge == null) {
			if (Vector2.Distance(new Vector2(bow.transform.localPosition.x, bow.transform.localPosition.y), pos) < Constants.WRONG_DISTANCE_OFFSET) {
				wasBadTutorialInput = true;
				SetInputState (InputState.WAIT_INPUT);
				if (tutorial == null) {
					tutorial = new TutorialHint ();
					AddGameObject (tutorial);
					tutorial.RunHandAnimation (true, 0F);
				}
				else {
					tutorial.OnWrongInput ();
				}
			} else if (tutorial != null) {
				tutorial.OnRightInput ();
			}
		}
	}

	public Camera GetObjectsCamera() {
		return objectsCamera;
	}

	private bool WasResurrectionForVideo ()
	{
		return resurrectRound != -1;
	}

	/// <summary>
	/// A player counts as new for their first five games.
	/// </summary>
	private bool NeedAdditionalEducation ()
	{
		return GameData.GetInstance().GetGameplays() < 5;
	}

	/// <summary>
	/// Shows the hand hint again if the player is idle and play is normal when the timer set after
	/// a shot fires.
	/// </summary>
	private void CheckAllArrowsSleep ()
	{
		if (tutorial != null && inputState == InputState.WAIT_INPUT && gameplayState == GamePlayState.NORMAL) {
			tutorial.RunHandAnimation (false, 0F);
		}
	}

	/// <summary>
	/// Input flow: WAIT_INPUT accepts a press, TAKE_AIM follows the drag until release, and
	/// CANT_INPUT is set during level scrolls.
	/// </summary>
	private enum InputState
	{
		WAIT_INPUT,
		TAKE_AIM,
		CANT_INPUT
	}

	/// <summary>
	/// Play flow: NORMAL while playing, WAIT_FOR_TRANSITION from a clear until the scroll starts,
	/// TRANSITION while the camera moves, and WAIT_LOSE_OR_WIN once a loss or challenge end has
	/// begun.
	/// </summary>
	private enum GamePlayState
	{
		NORMAL,
		WAIT_LOSE_OR_WIN,
		WAIT_FOR_TRANSITION,
		TRANSITION
	}
}
