/*
 * Declares no members, so it adds no behaviour to its object.
 */
using DG.Tweening;

using UnityEngine;

public class ScareCrowController : MonoBehaviour {
	public ScareCrowController() {
	}
}
