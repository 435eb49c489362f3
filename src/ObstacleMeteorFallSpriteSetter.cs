using UnityEngine;

public class ObstacleMeteorFallSpriteSetter : MonoBehaviour 
{
	public int type = 1;								//Тип метеорита;
	
	Animator anim;										//Animator;

	void Awake ()
	{
		type = 1;

		anim = GetComponent<Animator>();				//Найти Animator;
	}

	void OnEnable ()
	{
		anim.SetTrigger ("Start");							//Запустить анимацию;
		anim.SetInteger ("Type", type);						//Установить тип метеорита;
	}
}
