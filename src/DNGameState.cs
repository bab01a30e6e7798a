using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One screen on the DNStateManager stack. Its buttons are the DNGuiObjects below it plus those
/// handed to AddGuiObject; the objects it updates are the DNGameObjects below it plus those
/// handed to AddGameObject.
/// </summary>
public class DNGameState : DNGameObject
{
	private List<DNGameObject> gameObjects = new List<DNGameObject>();
	private List<EmptyUpdatable> updatables = new List<EmptyUpdatable>();
	private List<DNGuiObject> guiObjects = new List<DNGuiObject>();
	private bool buttonsDisabled = false;
	private GameObject root;

	public DNGameState()
	{
	}

	/// <summary>
	/// Called by the state manager once the state is on the stack: inits the DNGameObjects of the
	/// prefab, then the state, then runs its show tweens.
	/// </summary>
	internal void Open(GameObject root)
	{
		this.root = root;
		foreach (DNGameObject obj in GetComponentsInChildren<DNGameObject>(true))
		{
			if (obj is DNGameState)
				continue;
			obj.Init();
			AddGameObject(obj);
		}
		Init();
		foreach (DNShowGuiTweenBase tween in GetComponentsInChildren<DNShowGuiTweenBase>(true))
		{
			if (tween)
				tween.Run();
		}
	}

	/// <summary>
	/// The object that holds this state; it is destroyed when the state leaves the stack.
	/// </summary>
	public GameObject GetRoot()
	{
		return root != null ? root : gameObject;
	}

	public override void UpdateLogic(float dt)
	{
		base.UpdateLogic(dt);

		foreach (DNGameObject obj in gameObjects.ToArray())
		{
			if (!obj.IsDead())
				obj.UpdateLogic(dt);
		}
		gameObjects.RemoveAll(o => o.IsDead());

		foreach (EmptyUpdatable obj in updatables.ToArray())
		{
			if (!obj.IsDead())
				obj.UpdateLogic(dt);
		}
		updatables.RemoveAll(o => o.IsDead());
	}

	/// <summary>
	/// Runs every frame, also while other states are above this one.
	/// </summary>
	public virtual void ForceUpdateLogic(float dt)
	{
		foreach (EmptyUpdatable obj in updatables.ToArray())
		{
			if (!obj.IsDead())
				obj.ForceUpdate(dt);
		}
		updatables.RemoveAll(o => o.IsDead());
	}

	public void AddGameObject(DNGameObject obj)
	{
		if (obj != null && !gameObjects.Contains(obj))
			gameObjects.Add(obj);
	}

	public void AddGameObject(EmptyUpdatable obj)
	{
		if (obj != null && !updatables.Contains(obj))
			updatables.Add(obj);
	}

	public void AddGuiObject(DNGuiObject obj)
	{
		if (obj != null && !guiObjects.Contains(obj))
			guiObjects.Add(obj);
	}

	/// <summary>
	/// Loads "prefabs/" + name, instantiates it and parents it under parent (or this state),
	/// keeping the prefab's local position.
	/// </summary>
	public GameObject CreateResource(string name, Transform parent = null)
	{
		GameObject prefab = Resources.Load<GameObject>("prefabs/" + name);
		if (prefab == null)
		{
			Debug.LogError("no resource prefabs/" + name);
			return null;
		}
		GameObject go = Instantiate(prefab, parent != null ? parent : transform);
		go.name = prefab.name;
		return go;
	}

	public void RunHideGuiTweens()
	{
		foreach (DNHideGuiTweenBase tween in GetComponentsInChildren<DNHideGuiTweenBase>(true))
		{
			if (tween)
				tween.Run();
		}
	}

	public void DisableAllButtons()
	{
		buttonsDisabled = true;
		foreach (DNGuiObject gui in GetGuiObjects())
			gui.CancelPress();
	}

	/// <summary>
	/// Live GUI objects of this state, front ones (smaller z) first.
	/// </summary>
	private List<DNGuiObject> GetGuiObjects()
	{
		List<DNGuiObject> list = new List<DNGuiObject>();
		foreach (DNGuiObject gui in GetComponentsInChildren<DNGuiObject>(true))
		{
			if (gui)
				list.Add(gui);
		}
		guiObjects.RemoveAll(g => !g);
		foreach (DNGuiObject gui in guiObjects)
		{
			if (!list.Contains(gui))
				list.Add(gui);
		}
		List<DNGuiObject> sorted = new List<DNGuiObject>(list);
		sorted.Sort((a, b) => {
			int c = a.transform.position.z.CompareTo(b.transform.position.z);
			return c != 0 ? c : list.IndexOf(a).CompareTo(list.IndexOf(b));
		});
		return sorted;
	}

	/// <summary>
	/// Returns true when a button took the press; a press no button takes goes to
	/// OnOutsideModalTouch.
	/// </summary>
	public virtual bool OnMouseDown(Vector2 pos)
	{
		DNGuiObject taken = null;
		foreach (DNGuiObject gui in GetGuiObjects())
		{
			if (taken == null && !buttonsDisabled && gui.HasAction() && gui.OnMouseDown(pos))
				taken = gui;
			else
				gui.CancelPress();
		}
		if (taken == null)
			OnOutsideModalTouch();
		return taken != null;
	}

	public virtual void OnMouseMove(Vector2 pos)
	{
		foreach (DNGuiObject gui in GetGuiObjects())
			gui.OnMouseMove(pos);
	}

	/// <summary>
	/// Fires the handler of the pressed button still under the pointer; returns whether one fired.
	/// </summary>
	public virtual bool OnMouseUp(Vector2 pos)
	{
		bool fired = false;
		foreach (DNGuiObject gui in GetGuiObjects())
		{
			if (!gui)
				continue;
			if (fired || buttonsDisabled)
				gui.CancelPress();
			else if (gui.OnMouseUp(pos))
				fired = true;
		}
		return fired;
	}

	protected virtual void OnOutsideModalTouch()
	{
	}

	public virtual void OnLostFocus()
	{
	}

	public virtual void OnAndroidBackTouch()
	{
	}

	/// <summary>
	/// Called when the state above this one was popped.
	/// </summary>
	public virtual void OnPopStateOver()
	{
	}

	/// <summary>
	/// Called when the state leaves the stack, before its root is destroyed.
	/// </summary>
	public virtual void Cleanup()
	{
	}
}
