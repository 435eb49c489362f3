using UnityEngine;
using System.Collections;

public class FloraAtronahController : Enemy 
{
	private const float moveDirOblique = 2f;

	public float moveSpeed = 3f;			//Скорость Атронаха;

	public MiniHealthBar miniHB;

	Transform healingStream;							//Луч лечения;

	PlayerController player;							//Контороллер игрока;
	ParticleSystem healingStreamParticleSystem;			//Particle система луча лечения;
	ParticleSystem.Particle[] healingStreamParticles;	//Масиив частиц системы луча лечения;
	GameManager gameManager;

	Rigidbody2D rig2D;						//Rigidbody2D;
	Animator anim;							//Animator;
	ObjectPoolerSimple poolManager;			//Скрипт пула объектов;

	Vector3 moveDirection;					//Нормированное направление движение элементаля;

	bool flagForStartHealing;				//Единсвенный раз включить луч лечения;

	Vector3 diffHealingStream;	//Направление луча лечения (относительно босса);

	bool behaviourIsActive;

	void Awake ()
	{
		poolManager = FindObjectOfType<ObjectPoolerSimple> ();
		gameManager = FindObjectOfType<GameManager> ();
		player = gameManager.player.GetComponent<PlayerController>();			//Найти контроллер игрока;

		rig2D = GetComponent <Rigidbody2D>();						//Найти Rigidbody2D;
		anim = GetComponent<Animator>();							//Найти Animator;

		healingStream = transform.GetChild (0);
		healingStreamParticleSystem = healingStream.gameObject.GetComponent <ParticleSystem> ();
	}

	void OnEnable () 
	{
		rig2D.isKinematic = false;							//Перевод в исхдоное состояние для объекта мертвого Атронаха;
		healthPoints = maxHealthPoints;						//Перевод в исхдоное состояние для объекта мертвого Атронаха;
		miniHB.ResetHB();
		isDead = false;										//Перевод в исхдоное состояние для объекта мертвого Атронаха;

		flagForStartHealing = false;


		StartCoroutine("UpdateMoveDirOblique");
		StartCoroutine("HealingCycle");
	}

	void FixedUpdate () 
	{
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Move"))
		{
			if (behaviourIsActive == true)
			{
				rig2D.MovePosition (transform.position + moveDirection * moveSpeed * Time.deltaTime);		//Двигать;
			}

			anim.SetFloat ("Direction X", moveDirection.normalized.x);									//Коэффициент анимации горизонтального движения;

			if (flagForStartHealing == false)										//Только один раз на цикл;
			{
				flagForStartHealing = true;											//Флаг - выполнено;

				healingStream.gameObject.SetActive (true);							//Теперь луч лечения активируется;
			}
			else																	//Если луч лечения уже активирован;
			{
				Vector3 toBoss = gameManager.boss.transform.position - transform.position;		//Разница м/д Боссом и положением Атронаха;
				diffHealingStream = toBoss.normalized;																		//Направление луча лечения; 
				float angle = Mathf.Atan2 (diffHealingStream.y, diffHealingStream.x) * Mathf.Rad2Deg;										//Угол относительно вверха;

				healingStream.transform.position = transform.position;										//Луч теперь следует за Атронахом;	
				healingStream.transform.rotation = Quaternion.Euler(0, 0, angle-90);						//Повернуть луч в сторону Босса;

				healingStreamParticleSystem.startLifetime = toBoss.magnitude/10f-0.1f;		//Lifetime зависит от расстояния;

				if (player.playerHasMadeSwordAttackToNotBossEnemy == true && player.attackDirectionPointer.TargetInSwordAttackArea (transform.position))
				{
					DamageDeal (1);
					player.playerHasMadeSwordAttackToNotBossEnemy = false;
				}
			}

			if (behaviourIsActive == true && gameManager.playerDead == true)					//Игрок мертв;
			{
				behaviourIsActive = false;
			}
			else if (behaviourIsActive == false && gameManager.playerDead == false)				//Игрок не мертв;
			{
				behaviourIsActive = true;
			}
		}	
		
		if (isDead == true)																		//Если Атронах мертв;
		{
			Explosion ();
		}
	}												

	IEnumerator UpdateMoveDirOblique ()			//Обновление направления (относительно игрока и с отклонением, которое тоже обновляется) движения Атронаха Цветка;
	{
		int rnd = 0;
		while (true)
		{
			if (behaviourIsActive == true)
			{
				rnd = Random.Range (0, 3);
				if (rnd == 0)
				{
					moveDirection = diffHealingStream * Random.Range(-moveDirOblique, moveDirOblique);		//Новое направление движения;
				}
				else if (rnd == 1)
				{
					moveDirection = Vector3.Cross (diffHealingStream, Vector3.forward).normalized * Random.Range(-moveDirOblique, moveDirOblique);//Новое направление движения;
				}
				else
				{
					moveDirection = (gameManager.player.transform.position - transform.position).normalized * Random.Range(-moveDirOblique, moveDirOblique);		//Новое направление движения;
				}
			}
			yield return new WaitForSeconds (Random.Range (0.1f, 0.8f));			//Задержка;
		}
	}

	IEnumerator HealingCycle ()
	{
		InputManager inptMan = gameManager.inputManager;
		while (true)
		{
			if (behaviourIsActive == true && gameManager.bossHP < gameManager.maxBossHP && behaviourIsActive == true)
			{
				int healCount = Random.Range (1000, 2000);

				gameManager.bossHP = Mathf.Clamp (gameManager.bossHP + healCount, 0, gameManager.maxBossHP);
				inptMan.ChangeBossHP ();
				inptMan.ShowHealDisplayText (healCount, poolManager.GetPooledObject (10));
			}

			yield return new WaitForSeconds (0.5f);
		}
	}

	void Explosion()		//Действие Атронаха после смерти (перед активацией спрайта отдачи эффекта смерти);
	{
		healingStream.gameObject.SetActive (false);		//Больше не вестись лечение;
		anim.SetTrigger ("Explosion");			//Добвить анимацю смерти;
		rig2D.isKinematic = true;				//Теперь Атронах неподвижен;
		StopCoroutine ("UpdateMoveDirOblique");	//Обновление направления не нужно;
		StopCoroutine ("HealingCycle");			//Лечение тоже;
		rig2D.MovePosition (transform.position);//Отмена действия последней (перед уничтожением Атронаха) операция толчка (движение с объектом замирает);
	}

	public override void DamageDeal (int damage)
	{
		base.DamageDeal (damage);

		miniHB.UpdateHB (healthPoints);
	}
}
