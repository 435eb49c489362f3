using UnityEngine;

public class ObstacleMeteorDestroyer : Enemy 
{
	private float aprioryDestroingTime = 0.15f;
	public SpriteRenderer stone;					//Вершина камня в положении target;
	public SpriteRenderer parentSpriteRend;			//Основа камня - всегда одна и та же (можно в любом случае не ставить, но здесь есть заход в фоновую часть);
	
	public int type = 1;										//Тип обстекла;
	public Sprite[] destructionStates1 = new Sprite[3];			//Спрайты столкновения 1-го типа;
	public Sprite[] destructionStates2 = new Sprite[3];			//Аналогично;
	public Sprite[] destructionStates3 = new Sprite[3];			//Аналогично;

	public bool aprioryDestroing;

	PlayerController player;

	bool fucntionIsCalled;
	Animator parentAnim;								//Animator родителя (его собираются уничтожить);
	Sprite[] destructionStates;							//Спрайты камня;
	float aprioryDestroingTimer;

	void Awake ()
	{
		player = FindObjectOfType<PlayerController> ();

		parentAnim = transform.parent.GetComponent<Animator>();
	}

	void OnEnable ()
	{
		healthPoints = maxHealthPoints;													//Для объектного пула;
		isDead = false;																	//Для объектного пула;

		fucntionIsCalled = false;														//Функция обработки объекта;
		parentAnim.SetTrigger ("Start");												//Старт анимации;
		parentAnim.SetInteger ("Type", type);											//Установить тип;
		if (type == 1)
		{
			destructionStates = destructionStates1;										//Установить спрайты повреждений;
		}
		else if (type == 2)
		{
			destructionStates = destructionStates2;										//Установить спрайты повреждений;
		}
		else if (type == 3)
		{
			destructionStates = destructionStates3;										//Установить спрайты повреждений;
		}

		stone.sprite = destructionStates [maxHealthPoints - healthPoints];					//Установит спрайт камня;
	}

	void FixedUpdate ()
	{
		if (player.playerHasMadeSwordAttackToNotBossEnemy == true && player.attackDirectionPointer.TargetInSwordAttackArea (transform.position))
		{
			DamageDeal (1);
			player.playerHasMadeSwordAttackToNotBossEnemy = false;
		}

		if (aprioryDestroing == true)
		{
			aprioryDestroingTimer -= Time.deltaTime;
			if (aprioryDestroingTimer < 0)
			{
				aprioryDestroingTimer = aprioryDestroingTime;
				DamageDeal (1);
			}
		}

		if (isDead == true && fucntionIsCalled == false)									//Если мертвы;
		{
			parentAnim.SetTrigger ("Destroy");												//Уничтожить;												
			fucntionIsCalled = true;														//Функция обработки закончена;
		}
	}

	public override void DamageDeal (int damage)
	{
		base.DamageDeal (damage);

		if (healthPoints > 0)
		{
			stone.sprite = destructionStates [maxHealthPoints - healthPoints];					//Установит спрайт камня;
		}
	}

}
