using UnityEngine;
using System.Collections;

public class FireAtronahController : Enemy 
{
	private const float moveDirOblique = 1.5f;

	public MiniHealthBar miniHB;

	GameManager gameManager;
	Transform playerTransform;
	PlayerController player;				//Контроллер игрока;

	Rigidbody2D rig2D;						//Rigidbody2D;
	Animator anim;							//Animator;

	public float moveSpeed = 3f;			//Скорость Атронаха Пламени;

	Vector3 moveDirection;					//Нормированное направление движение элементаля;
	Vector3 perpendicularToMoveDirection;

	void Awake ()
	{
		player = FindObjectOfType<PlayerController>();				//Найти контроллер игрока;
		playerTransform = player.transform;
		gameManager = FindObjectOfType<GameManager>();
	
		rig2D = GetComponent <Rigidbody2D>();						//Найти Rigidbody2D;
		anim = GetComponent<Animator>();							//Найти Animator;  
	}

	void OnEnable () 
	{
		rig2D.isKinematic = false;							//Перевод в исхдоное состояние для объекта мертвого Атронаха;
		healthPoints = maxHealthPoints;						//Перевод в исхдоное состояние для объекта мертвого Атронаха;
		miniHB.ResetHB();
		isDead = false;										//Перевод в исхдоное состояние для объекта мертвого Атронаха;

		StartCoroutine("UpdateMoveDirOblique");
	}

	void FixedUpdate ()
	{
		if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Move"))
		{
			rig2D.MovePosition (transform.position + moveDirection * moveSpeed * Time.deltaTime);		//Двигать;

			float dist = (transform.position - playerTransform.position).magnitude;
			if (dist < 1.2f && !isDead)
			{
				isDead = true;
				gameManager.DamagePlayer(1);
			}

			if (player.playerHasMadeSwordAttackToNotBossEnemy == true && player.attackDirectionPointer.TargetInSwordAttackArea (transform.position))
			{
				DamageDeal (1);
				player.playerHasMadeSwordAttackToNotBossEnemy = false;
			}

			anim.SetFloat ("Direction X", moveDirection.normalized.x);									//Коэффициент анимации горизонтального движения;
		}	
		
		if (isDead == true)																		//Если Атронах мертв;
		{
			Explosion ();
		}
	}												

	IEnumerator UpdateMoveDirOblique ()			//Обновление направления (относительно игрока и с отклонением, которое тоже обновляется) движения Атронаха Пламени;
	{
		while (true)
		{
			moveDirection = (playerTransform.position - transform.position).normalized;			//Направление;
			perpendicularToMoveDirection = Vector3.Cross (moveDirection, Vector3.forward).normalized; //Направление, перпендикулярное основному направлению;			
			moveDirection = moveDirection + perpendicularToMoveDirection * Random.Range(-moveDirOblique, moveDirOblique);		//Новое направление движения;
			yield return new WaitForSeconds (Random.Range (0.1f, 0.8f));			//Задержка;
		}
	}

	void Explosion ()		//Действие Атронаха после смерти (перед активацией спрайта отдачи эффекта смерти);
	{
		anim.SetTrigger ("Explosion");			//Добвить анимацю смерти;
		rig2D.isKinematic = true;				//Теперь Атронах неподвижен;
		StopCoroutine ("UpdateMoveDirOblique");	//Обновление направления не нужно;
		rig2D.MovePosition (transform.position);//Отмена действия последней (перед уничтожением Атронаха) операция толчка (движение с объектом замирает);
	}

	public override void DamageDeal (int damage)
	{
		base.DamageDeal (damage);

		miniHB.UpdateHB (healthPoints);
	}
}
