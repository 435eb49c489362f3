using UnityEngine;

public class SlowingPuddle : MonoBehaviour 
{
	public float lifeTime = 5f; 
	public Transform particles;

	PlayerController player;		//Контроллер игрока;
	Animator anim;					//Animator;

	float stdPlayerSpeed;			//Стандартная скорость игрока;

	bool functionIsCalled;			//Обработка только одного действия за обработку;
	float timer;					//Таймер;
	bool playerIsSlowedByThisPuddle;

	void Awake () 
	{
		player = FindObjectOfType<PlayerController>();				//Найти контроллер игрока;
		anim = GetComponent<Animator>();							//Найти Animator;
	}

	void OnEnable ()
	{
		timer = lifeTime;												//Таймер;
		stdPlayerSpeed = player.defaultSpeed;							//Стандартная скорость игрока;
	}
	
	void Update () 
	{
		timer -= Time.deltaTime;										//Уменьшение;
		if (timer < 0)													//Если время вышло;
		{
			anim.SetTrigger ("Destroy");								//Уничтожить;
		}

		if (playerIsSlowedByThisPuddle == true)
		{
			particles.position = player.transform.position - new Vector3 (0, 0.3f, 0);
		}
	}

	void OnDisable ()
	{
		if (playerIsSlowedByThisPuddle == true)
		{
			player.RemoveSlowdown ();
			particles.gameObject.SetActive(false);
			playerIsSlowedByThisPuddle = false;
		}
	}

	void OnTriggerEnter2D (Collider2D col2D)							//Коллизия п.о.;
	{
		if (col2D.name == "Player")										//С игроком;
		{
			player.AddSlowdown ();

			if (particles.gameObject.activeSelf == false)
			{
				particles.gameObject.SetActive (true);
			}

			playerIsSlowedByThisPuddle = true;
		}
	}

	void OnTriggerExit2D (Collider2D col2D)
	{
		if (col2D.name == "Player")
		{
			player.RemoveSlowdown ();

			particles.gameObject.SetActive(false);
			playerIsSlowedByThisPuddle = false;
		}
	}
}
