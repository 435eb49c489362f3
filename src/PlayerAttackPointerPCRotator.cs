/*
 * Caches the scene's InputManager at start; Update has an empty body.
 */
using UnityEngine;

public class PlayerAttackPointerPCRotator : MonoBehaviour {

	public Transform attackDirectionPointer;
	InputManager inputManager;

	void Start () {
		inputManager = FindObjectOfType<InputManager>();
	}

	void Update () {
	}
}
