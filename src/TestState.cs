/*
 * Declares an empty game state that adds nothing to its DNGameState base.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestState : DNGameState
{
}
