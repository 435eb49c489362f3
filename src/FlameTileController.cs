/*
 * Counts burningTime down from each enable. Once the count is below zero, it sets the StopBurning
 * trigger on the Animator every frame.
 */
using UnityEngine;

public class FlameTileController : MonoBehaviour 
{
	public float burningTime;			//Время горения;

	Animator _anim;						//Animator;

	public float curBurningTime;
	
	void Awake ()
	{
		_anim = GetComponent<Animator> ();

		curBurningTime = burningTime;
	}

	void OnEnable ()
	{
		curBurningTime = burningTime;
	}
	
	void Update ()
	{
		curBurningTime -= Time.deltaTime;

		if (curBurningTime < 0)				//Если время горения истекло;
		{									//Конец анимации;
			_anim.SetTrigger ("StopBurning");
		}
	}
}
