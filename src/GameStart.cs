using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using PathologicalGames;

/// <summary>
/// Does what the game's scene did: screen constants, cameras, levels, hats, pools, saved data,
/// services, then the preloader. The host adds it to an empty GameObject.
/// </summary>
public class GameStart : MonoBehaviour
{
	void Awake ()
	{
		Constants.SCREEN_HEIGHT = Constants.FIELD_WIDTH * Screen.height / Screen.width;
		Constants.ASPECT_RATIO = (float)Screen.height / Screen.width;
		Constants.H_DIFF = (Constants.SCREEN_HEIGHT - Constants.ASSETS_HEIGHT) / 2f;
		Constants.LONG_DEVICE = Constants.ASPECT_RATIO > 1.9f;
		Constants.SHARE_IMAGE_HEIGHT = Constants.SHARE_IMAGE_WIDTH * Screen.height / Screen.width;
		Constants.VERT_SCROLL_TRANSITION_VALUE = Constants.SCREEN_HEIGHT * 1.5f;

		CreateCamera ("GuiCamera", "MainCamera");
		CreateCamera ("ObjectsCamera", "objects_camera");

		Instantiate (Resources.Load<GameObject> ("prefabs/levels"));
		Instantiate (Resources.Load<GameObject> ("prefabs/hats"));

		var objects_pool = new GameObject ("ObjectsPool").AddComponent<SpawnPool> ();
		objects_pool.CreatePrefabPool (new PrefabPool (Resources.Load<GameObject> ("prefabs/challenge_button").transform));

		// One pooled sound a name in Sounds; the entries are inactive prefabs, spawned copies play.
		var audio_pool = new GameObject ("AudioPool").AddComponent<SpawnPool> ();
		foreach (var field in typeof(Sounds).GetFields (BindingFlags.Public | BindingFlags.Static)) {
			var sound_name = (string)field.GetRawConstantValue ();
			var sound = new GameObject (sound_name);
			sound.SetActive (false);
			sound.transform.SetParent (audio_pool.transform, false);
			sound.AddComponent<AudioSource> ().clip = Resources.Load<AudioClip> ("sounds/" + sound_name);
			audio_pool.CreatePrefabPool (new PrefabPool (sound.transform));
		}

		Pool.Init ();
		AudioPool.Init ();

		GameData.GetInstance ().Load ();
		GameData.GetInstance ().OnVisitGame ();
		GameData.GetInstance ().Save ();
		AchievementsManager.GetInstance ().Init ();

		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
		builder.AddProduct (Constants.COMMON_REMOVE_ADS_ID, ProductType.NonConsumable);
		builder.AddProduct (Constants.COMMON_COINS_PACK_1, ProductType.Consumable);
		builder.AddProduct (Constants.COMMON_COINS_PACK_2, ProductType.Consumable);
		builder.AddProduct (Constants.COMMON_COINS_PACK_3, ProductType.Consumable);
		builder.AddProduct (Constants.COMMON_COINS_PACK_4, ProductType.Consumable);
		UnityPurchasing.Initialize (BillingManager.GetInstance (), builder);

		DNStateManager.GetInstance ().PushState<PreloaderState> ();
	}

	void Update ()
	{
		// Levels fills its tiers in its own Start, which runs in the first frame, before this.
		enabled = false;
		Balance.Init ();
	}

	private void CreateCamera (string name, string tag)
	{
		var camera_go = new GameObject (name);
		camera_go.tag = tag;
		camera_go.AddComponent<Camera> ().orthographicSize = Constants.SCREEN_HEIGHT / 2f;
	}
}
