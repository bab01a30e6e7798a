/*
 * Gathers the game's shared settings as fields of one class: layer depths, collider tags, arrow
 * and injury thresholds, field and asset sizes, animation times, store and service identifiers,
 * rule counts and event names. Most are compile-time constants, but screen-dependent values such
 * as SCREEN_HEIGHT, ASPECT_RATIO, H_DIFF, SHARE_IMAGE_HEIGHT and VERT_SCROLL_TRANSITION_VALUE are
 * plain statics that stay zero until assigned at run time. Code reads them straight through the
 * type name, so those fields must be filled in before anything that uses them runs; while
 * SCREEN_HEIGHT is zero the fullscreen stretcher scales a sprite to zero height.
 */
using UnityEngine;

class Constants
{
	//Вероятность шляпы
	public const float HAT_PROBABILITY = 0.5f;

	//Прокрутка уровня
	public static float VERT_SCROLL_TRANSITION_VALUE; // SCREEN_HEIGHT * 1.5, set by GameStart once SCREEN_HEIGHT is known
	public const float WRONG_DISTANCE_OFFSET = 300f;

	//Глубина слоёв
	public const float WATER_BACK_Z = 0.6f;
	/// <summary>
	/// Depths descend from 0.6 for the water-back and cloud layers to -0.7 for the aiming arrow;
	/// some layers share a value (0.6 here, and -0.4 for FRONTGROUND_Z and WATER_FRONT_Z), so z
	/// alone does not order them. CLOUD_Z equals the 0.6 that Clouds uses both as each cloud's z
	/// and as its parallax factor.
	/// </summary>
	public const float CLOUD_Z = 0.6f;
	public const float BACKGROUND_Z = 0.55f;
	public const float ROPE_Z = 0.5f;
	public const float STATIC_BRICK_Z = 0.3f;
	public const float STATIC_WOOD_BACK_Z = 0.2f;
	public const float STATIC_WOOD_FRONT_Z = 0.15f;
	public const float ISLAND_Z = 0.13f;
	public const float DYNAMIC_WOOD_Z = 0.1f;
	public const float HUMAN_Z = -0.3f;
	/// <summary>
	/// At -0.001 this lies just below zero, between WATER_Z (0) and HUMAN_Z (-0.3).
	/// </summary>
	public const float ROPE_FRONT_Z = -0.001f;
	public const float ARROW_Z = -0.35f;
	public const float FRONTGROUND_Z = -0.4f;
	/// <summary>
	/// -0.39 falls between ARROW_Z (-0.35) and FRONTGROUND_Z (-0.4), so splashes are ordered
	/// between those two layers.
	/// </summary>
	public const float WATER_SPLASH_Z = -0.39f;
	public const float WATER_FRONT_Z = -0.4f;
	public const float BONUS_Z = -0.5f;
	public const float SOUL_Z = -0.55f;
	public const float BOW_Z = -0.6f;
	public const float AIMING_ARROW_Z = -0.7f;
	public const float WATER_Z = 0f;

	//Тэги
	public const string TAG_BOW = "bow";
	/// <summary>
	/// Tags are matched by exact string, as CoinController does with the two arrow tags, so each
	/// value must equal a tag defined in the Unity project, and renaming one on either side breaks
	/// the match.
	/// </summary>
	public const string TAG_HANGMAN = "hangman";
	public const string TAG_ARROW_BODY = "arrow_body";
	public const string TAG_ARROW_HEAD = "arrow_head";
	public const string TAG_BODY = "body";
	public const string TAG_ROPE = "rope";
	public const string TAG_DYNAMIC_WOOD = "dynamic_wood";
	public const string TAG_STATIC_WOOD_FRONT = "static_wood_front";
	public const string TAG_STATIC_WOOD_BACK = "static_wood_back";
	public const string TAG_BONUS_BOW = "bonus_bow";
	public const string TAG_COIN = "coin";
	public const string TAG_STATIC_BRICK = "static_brick";
	public const string TAG_CLOUD = "cloud";
	public const string TAG_FRONTGROUND = "frontground";
	public const string TAG_BACKGROUND = "background";
	public const string TAG_ISLAND = "island";
	public const string TAG_FISH = "fish";

	//Константы для стрелок
	public const float STICK_IN_LUFT_ANGLE = 8f;
	public const float STICK_IN_SOFT_LUFT_ANGLE = 5f;
	public const float STICK_IN_MIN_VELOCITY = 800f;

	//Ранения
	public const float INJURE_MIN_DAMAGE_VELOCITY = 300f;
	public const float INJURE_MIN_DAMAGE_VELOCITY_AFTER_CONTACT = 800f;

	//Бонусная стрела
	public const float BONUS_ARROW_VELOCIY = 1000f;

	//Время анимаций
	public const float LEVEL_TRANSITION_TIME = 1.5f;
	public const float INTERFACE_TRANSITION_TIME = 0.8f;
	public const float BOW_ADVANCE_TIME_DELTA = 0.5f;
	public const float MIN_OFFSET_TO_START_STRETCH = 50f;
	public const float MIN_OFFSET_TO_UPDATE_BOW_ROTATION = 10f;

	//Размеры поля
	public const float FIELD_WIDTH = 1000f;
	public const float FIELD_HEIGHT = 550f;
	public const float ROPE_SEGMENT_SIZE = 10f;
	/// <summary>
	/// 1500 is FIELD_WIDTH times 1.5, the same distance as OFFSET_LEFT and OFFSET_RIGHT below.
	/// </summary>
	public const float HOR_SCROLL_TRANSITION_VALUE = 1500f;
	public const float FIRST_LEVEL_OFFSET_X = 300f;

	//Размер картинки для шаринга
	public const int SHARE_IMAGE_WIDTH = 512;
	/// <summary>
	/// Unlike the const width of 512, the height is a static that stays zero until it is set.
	/// </summary>
	public static int SHARE_IMAGE_HEIGHT;

	//Время анимации перехода
	public const float TRANSITION_TIME = 0.7f;


	//Стрельба
	public const float SHOOT_TIMEOUT = 0.25f;
	public const float MIN_SHOOTING_POWER = 10;
	/// <summary>
	/// Shooting power is bounded between 10 and 60.
	/// </summary>
	public const float MAX_SHOOTING_POWER = 60;

	//Размеры ассетов
	public const float ASSETS_WIDTH = 1000f;
	/// <summary>
	/// 1000 by 1333 gives an aspect of about 1.33; the width equals FIELD_WIDTH.
	/// </summary>
	public const float ASSETS_HEIGHT = 1333f;

	public static bool LONG_DEVICE = false;

	//Ключи Flurry
	public static string FLURRY_IOS = "FLURRY_IOS_API_KEY";
	public static string FLURRY_ANDROID = "FLURRY_ANDROID_API_KEY";

	//Реклама
	public static string ADMOB_IOS = "ADMOB_IOS_APP_ID";
	public static string ADMOB_ANDROID = "ADMOB_ANDROID_APP_ID";
	public static string ADMOB_BANNER_IOS_ID = "ADMOB_BANNER_IOS_UNIT_ID";
	public static string ADMOB_BANNER_ANDROID_ID = "ADMOB_BANNER_ANDROID_UNIT_ID";
	public static string ADMOB_INTERSTITIAL_IOS_ID = "ADMOB_INTERSTITIAL_IOS_UNIT_ID";
	public static string ADMOB_INTERSTITIAL_ANDROID_ID = "ADMOB_INTERSTITIAL_ANDROID_UNIT_ID";

	//Размер баннера и экрана
	public const float BANNER_SIZE = 100f;
	public static float SCREEN_HEIGHT;
	public static float ASPECT_RATIO;
	/// <summary>
	/// H_DIFF is the distance the edge stickers move: the full value for DNAnimatorEdgeSticker,
	/// half of it for DNAnimatorHalfEdgeSticker.
	/// </summary>
	public static float H_DIFF;

	//Режим отладки
	public static bool DEBUG_MODE = false;

	/// <summary>
	/// Computed once from FIELD_WIDTH at type initialization, giving (-1500, 0, 0) and (1500, 0,
	/// 0); as non-readonly statics they can still be reassigned.
	/// </summary>
	public static Vector3 OFFSET_LEFT = new Vector3(-FIELD_WIDTH * 1.5f, 0);
	public static Vector3 OFFSET_RIGHT = new Vector3(FIELD_WIDTH * 1.5f, 0);
	/// <summary>
	/// Uses FIELD_WIDTH for both axes, so the position is (1000, 1000).
	/// </summary>
	public static Vector2 OUT_OF_BOUNDS_POS = new Vector2(FIELD_WIDTH, FIELD_WIDTH);

	public const string COMMON_REMOVE_ADS_ID = "com.talrinix.game.free.gibbets3.remove_ads";

	public const string COMMON_COINS_PACK_1 = "com.talrinix.game.free.gibbets3.stars1";
	public const string COMMON_COINS_PACK_2 = "com.talrinix.game.free.gibbets3.stars2";
	public const string COMMON_COINS_PACK_3 = "com.talrinix.game.free.gibbets3.stars3";
	public const string COMMON_COINS_PACK_4 = "com.talrinix.game.free.gibbets3.stars4";

	public const string COMMON_ACHIEVEMENT_SCORE_30 = "ACHIEVEMENT_SCORE_30_ID";
	public const string COMMON_ACHIEVEMENT_SCORE_40 = "ACHIEVEMENT_SCORE_40_ID";
	public const string COMMON_ACHIEVEMENT_SCORE_50 = "ACHIEVEMENT_SCORE_50_ID";
	public const string COMMON_ACHIEVEMENT_SCORE_80 = "ACHIEVEMENT_SCORE_80_ID";
	public const string COMMON_ACHIEVEMENT_SCORE_100 = "ACHIEVEMENT_SCORE_100_ID";

	public const string COMMON_ACHIEVEMENT_UNLOCK_1 = "ACHIEVEMENT_UNLOCK_1_ID";
	public const string COMMON_ACHIEVEMENT_UNLOCK_3 = "ACHIEVEMENT_UNLOCK_3_ID";
	public const string COMMON_ACHIEVEMENT_UNLOCK_5 = "ACHIEVEMENT_UNLOCK_5_ID";
	public const string COMMON_ACHIEVEMENT_UNLOCK_10 = "ACHIEVEMENT_UNLOCK_10_ID";
	public const string COMMON_ACHIEVEMENT_UNLOCK_20 = "ACHIEVEMENT_UNLOCK_20_ID";

	public const string COMMON_LEADERBOARD_ID = "LEADERBOARD_ID";

	public const string IOS_APP_ID = "IOS_APP_ID";

	//Громкость музыки
	public const float MUSIC_VOLUME = 0.4f;

	//Шаринг
	public static int ROUNDS_BETWEEN_SHARE = 4;
	public static int SHARE_MIN_SCORE = 10;

	//Воскрешение и межстраничная реклама
	public static int SCORE_TO_OFFER_RESURRECTION = 5;
	public static int INTERSTITIALS_FREQUENCY = 4;
	public static int CHALLENGES_INTERSTITIALS_FREQUENCY = 3;
	public static int ROUNDS_BETWEEN_RESURRECTIONS = 7;

	//Награда за видеорекламу
	public static int ADS_REWARD_AMOUNT = 25;
	public static bool IS_AUTO_LOCAL_NOTIFICATIONS = false;

	public const int SKIN_PRICE = 200; //За скин надо платить

	public const int FREE_FACEBOOK_SKIN_ID = -10;

	public static int CHALLENGE_UNLOCK_ATTEMPTS_COUNT = 5;

	public const float DIE_VELOCITY = 0.06f;


	/// <summary>
	/// Event names are plain strings; changing a value changes it for every user of the constant.
	/// </summary>
	public const string EVENT_RESURRECT = "event_resurrect";
	public const string EVENT_CANCEL_RESURRECT = "event_cancel_resurrection";
	public const string EVENT_RUN_CHALLENGE = "event_run_challenge";
	public const string EVENT_COMPLETE_CHALLENGE = "event_complete_challenge";
	public const string EVENT_FAIL_CHALLENGE = "event_fail_challenge";
	public const string EVENT_END_GAME = "event_end_game";
	public const string EVENT_END_CHALLENGE = "event_end_challenge";
	public const string EVENT_UNLOCK_SKIN = "event_unlock_skin";
	public const string EVENT_REWARDED_VIDEO = "event_rewarded_video";
	public const string EVENT_RUN_ENDLESS_GAME = "event_run_endless_game";

	public const string EVENT_BUY_ARMOR_UPGRADE = "event_buy_armor_upgrade";
	public const string EVENT_BUY_STAR_UPGRADE = "event_buy_star_upgrade";
	public const string EVENT_BUY_AIM_UPGRADE = "event_buy_aim_upgrade";
	public const string EVENT_BUY_HEALTH_UPGRADE = "event_buy_health_upgrade";
	public const string EVENT_SHARE_TOUCH = "event_share_touch";


	//Количество монеток в пачке
	public const int COINS_PACK_1_VALUE = 1000;
	/// <summary>
	/// Coin amounts for the four packs, rising from 1000 to 15000.
	/// </summary>
	public const int COINS_PACK_2_VALUE = 2400;
	public const int COINS_PACK_3_VALUE = 6750;
	public const int COINS_PACK_4_VALUE = 15000;


}
