/*
 * IncreaseSpeed sets the parent Animator's speed to 5, and ReturnDefaultSpeed sets it back to 1.
 */
using UnityEngine;

public class SubtitelsSpeedController : MonoBehaviour 
{
	Animator animator;

	void Start ()
	{
		animator = transform.parent.GetComponent < Animator > ();
	}


	public void IncreaseSpeed ()
	{
		animator.speed = 5f;
	}

	public void ReturnDefaultSpeed ()
	{
		animator.speed = 1f;
	}
}
