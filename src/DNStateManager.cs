using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The stack of screens. Each frame it sends the pointer, Escape and UpdateLogic to the top state
/// and ForceUpdateLogic to every state.
/// </summary>
public class DNStateManager : MonoBehaviour
{
	private static DNStateManager g_instance;

	public iOSHapticFeedback hapticFeedback;

	private List<DNGameState> states = new List<DNGameState>();

	public static DNStateManager GetInstance()
	{
		if (g_instance == null)
			g_instance = new GameObject("StateManager").AddComponent<DNStateManager>();
		return g_instance;
	}

	void Awake()
	{
		g_instance = this;
		hapticFeedback = iOSHapticFeedback.Instance;
	}

	/// <summary>
	/// Instantiates the state prefab at path (its root carries the state) and puts it on top.
	/// </summary>
	public DNGameState PushState(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(path);
		if (prefab == null)
		{
			Debug.LogError("no state prefab " + path);
			return null;
		}
		GameObject root = new GameObject(prefab.name + "_root");
		GameObject go = Instantiate(prefab, root.transform);
		go.name = prefab.name;
		DNGameState state = go.GetComponent<DNGameState>();
		if (state == null)
		{
			Debug.LogError("no DNGameState on " + path);
			Destroy(root);
			return null;
		}
		OpenState(state, root);
		return state;
	}

	/// <summary>
	/// Puts a state without a prefab on top, on a new GameObject.
	/// </summary>
	public T PushState<T>() where T : DNGameState
	{
		GameObject root = new GameObject(typeof(T).Name + "_root");
		GameObject go = new GameObject(typeof(T).Name);
		go.transform.SetParent(root.transform, false);
		T state = go.AddComponent<T>();
		OpenState(state, root);
		return state;
	}

	/// <summary>
	/// Closes every state, then pushes the one at path.
	/// </summary>
	public DNGameState ChangeState(string path)
	{
		while (states.Count > 0)
		{
			DNGameState state = states[states.Count - 1];
			states.RemoveAt(states.Count - 1);
			CloseState(state);
		}
		return PushState(path);
	}

	public void PopState()
	{
		if (states.Count == 0)
			return;
		DNGameState state = states[states.Count - 1];
		states.RemoveAt(states.Count - 1);
		CloseState(state);

		DNGameState top = GetTopState();
		if (top != null)
			top.OnPopStateOver();
	}

	public void RemoveState(DNGameState state)
	{
		if (state == null)
			return;
		int index = states.IndexOf(state);
		if (index < 0)
			return;
		bool was_top = index == states.Count - 1;
		states.RemoveAt(index);
		CloseState(state);

		DNGameState top = GetTopState();
		if (was_top && top != null)
			top.OnPopStateOver();
	}

	public DNGameState GetTopState()
	{
		return states.Count > 0 ? states[states.Count - 1] : null;
	}

	/// <summary>
	/// The open states, bottom first.
	/// </summary>
	public List<DNGameState> GetStates()
	{
		return new List<DNGameState>(states);
	}

	private void OpenState(DNGameState state, GameObject root)
	{
		states.Add(state);
		state.Open(root);
	}

	private void CloseState(DNGameState state)
	{
		if (!state)
			return;
		state.Cleanup();
		Destroy(state.GetRoot());
	}

	void Update()
	{
		float dt = Time.deltaTime;

		HandleInput();

		DNGameState top = GetTopState();
		if (top)
			top.UpdateLogic(dt);

		foreach (DNGameState state in states.ToArray())
		{
			if (state && states.Contains(state))
				state.ForceUpdateLogic(dt);
		}
	}

	private void HandleInput()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && GetTopState())
			GetTopState().OnAndroidBackTouch();

		Vector2 pos = ScreenToWorld(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			if (GetTopState())
				GetTopState().OnMouseDown(pos);
		}
		else if (Input.GetMouseButton(0))
		{
			if (GetTopState())
				GetTopState().OnMouseMove(pos);
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (GetTopState())
				GetTopState().OnMouseUp(pos);
		}
	}

	/// <summary>
	/// Screen pixels to GUI world units: 1000 units across, origin at the screen centre.
	/// </summary>
	private static Vector2 ScreenToWorld(Vector3 pixels)
	{
		float scale = 1000f / Screen.width;
		return new Vector2(pixels.x * scale - 500f, (pixels.y - Screen.height / 2f) * scale);
	}

	void OnApplicationPause(bool paused)
	{
		if (paused && GetTopState())
			GetTopState().OnLostFocus();
	}
}
