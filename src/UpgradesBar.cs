using UnityEngine;

/// <summary>
/// Level marks of one upgrade track: child i is shown once the level is above i.
/// </summary>
public class UpgradesBar : MonoBehaviour
{
	public void SetValue (int level)
	{
		for (int i = 0; i < transform.childCount; i++) {
			transform.GetChild (i).gameObject.SetActive (i < level);
		}
	}
}
