using System.Collections.Generic;
using UnityEngine;

public static class Utils
{
	public static T AnyOf<T> (IList<T> list)
	{
		return list [Random.Range (0, list.Count)];
	}

	/// <summary>
	/// Live copy of the prefab "prefabs/" + name, put under the state when one is given.
	/// </summary>
	public static GameObject CreateResource (string name, DNGameState state = null)
	{
		var prefab = Resources.Load<GameObject> ("prefabs/" + name);
		var go = Object.Instantiate (prefab, state != null ? state.transform : null);
		go.name = prefab.name;
		return go;
	}

	/// <summary>
	/// New object showing the sprite of that name, added on top of the current top state so it goes
	/// away with it.
	/// </summary>
	public static SpriteRenderer CreateSprite (string name)
	{
		var go = new GameObject (name);
		go.transform.SetParent (DNStateManager.GetInstance ().GetTopState ().transform, false);
		var sprite = go.AddComponent<SpriteRenderer> ();
		sprite.sprite = Resources.Load<Sprite> (name);
		return sprite;
	}

	public static void InitZ (Transform transform, float z = -1f)
	{
		transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y, z);
	}

	public static float RadToGrad (float rad)
	{
		return rad * 180f / Mathf.PI;
	}

	public static float GradToRad (float grad)
	{
		return grad * Mathf.PI / 180f;
	}

	/// <summary>
	/// 0xRRGGBB to an opaque colour.
	/// </summary>
	public static Color ToUnityColor (uint rgb)
	{
		return new Color (((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}

	/// <summary>
	/// There is no notification service here, so the time the next gift is ready is only logged.
	/// </summary>
	public static void CheckSheduleLocalNotifications ()
	{
		if (Constants.IS_AUTO_LOCAL_NOTIFICATIONS) {
			Debug.Log ("local notification: gift ready in " + GameData.GetInstance ().GetGiftTime ());
		}
	}

	/// <summary>
	/// Counts the rate offer when it is due; there is no store page to open here.
	/// </summary>
	public static void TryToShowRate ()
	{
		if (GameData.GetInstance ().NeedShowRate ()) {
			GameData.GetInstance ().OnShowRate ();
			Debug.Log ("rate offer");
		}
	}
}
