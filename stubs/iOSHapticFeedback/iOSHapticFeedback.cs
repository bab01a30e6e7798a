// Stand-in for the iOS haptic feedback plugin: no Taptic Engine here, so it is unsupported and a trigger is only logged.
using UnityEngine;

public class iOSHapticFeedback : MonoBehaviour
{
	public enum iOSFeedbackType { SelectionChange, ImpactLight, ImpactMedium, ImpactHeavy, Success, Warning, Failure }

	static iOSHapticFeedback instance;

	// the one in the scene, or a new one on its own object
	public static iOSHapticFeedback Instance
	{
		get
		{
			if (instance == null) instance = FindObjectOfType<iOSHapticFeedback>();
			if (instance == null) instance = new GameObject("iOSHapticFeedback").AddComponent<iOSHapticFeedback>();
			return instance;
		}
	}

	void Awake()
	{
		if (instance == null) instance = this;
	}

	public bool IsSupported() { return false; }

	public void Trigger(iOSFeedbackType feedbackType)
	{
		Debug.Log("Haptic feedback: " + feedbackType);
	}
}
