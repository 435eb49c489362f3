using UnityEngine;

public class StdEnemyShell : MonoBehaviour 
{
	public float speed;						//Скорость полёта файрболла;
	public int damage;						//Урон поражения игрока файрболлом;

	public bool cameraShaking;				//Cтолкновение файрболла обуславливает камеру (при коллизии - использует MainCamera.AddImpulse;
	public float cameraShakingForce = 2f;	//Сила, с которой камера будет устремляться в сторону направления файрбола при коллизии;

	public bool hitEnemy;					//Файрболлу разрешено попадать в других врагов;

	public int damageToBoss = 300;			//Урон Боссу;
	public bool dontStunBoss;				//Запрет станить босса;
	public float bossStunDuration = 1f;		//Длительность оглушения Босса;

	public PlayerSwordInteractionMode swordInteractionMode;			//Взаимодействие меча игрока и снаряда (подробнее смотреть в Enums);

	public bool isReflectedFromWalls;										//Может ли шар отскакивать от стен;
	public int maxNumberOfWallReflections;									//Максимум отражений до взрыва;
	public int smallExplosionPoolIdx = 4;									//Взрыв внутри объекта пула;
	public bool rndExpositonRotate = true;									//Поворот взрыва на рандомный угол;

	public bool isMoveRotated;					//Снаряд будет поворачиваться во время полёта;
	public float moveRotation;					//Угловое смещение;

	public bool temporalExistence;				//Снаряд будет взрываться через определённое время вне зависимости от контакта ни с чем;
	public float existenceTime;					//Время существования снаряда;

	PlayerController _player;					//Игровой контроллер игрока;
	Rigidbody2D _rigidbody2D;					//Rigidbody2D объекта;
	Animator _animator;							//Animator для анимации взрыва;
	GameManager _gameManager;					//Игровой менеждер;
	MainCameraShaking _mainCameraShaking;		//Для импульса для камеры;
	ObjectPoolerSimple poolManager;

	int _curNumberOfWallReflections;			//Текущее количество отражений от стен;

	bool _wasContact;							//Был ли файрболл в контакте;
	bool _isContactedWithSword;					//Файрболл в контакте с мечом игрока;
	bool _isContactedWithPlayer;				//Файрболл в контакте с игроком;				
	bool _isContactedWithWall;					//Файрболл в контакте со стеной;
	bool _isContactedWithBoss;					//Файрболл в контакте с боссом;

	float moveRotatingCoeficent;				//Коэффициент для угла вращения;

	float existenceTimer;						//Таймер для времени существования;

	void Awake ()
	{
		_gameManager = FindObjectOfType<GameManager> ();
		poolManager  = FindObjectOfType<ObjectPoolerSimple> ();
		_rigidbody2D = GetComponent <Rigidbody2D> ();
		_animator = GetComponent <Animator> ();
		_player = _gameManager.player.GetComponent <PlayerController> ();

		_mainCameraShaking = Camera.main.GetComponent <MainCameraShaking> ();
	}

	void OnEnable ()											//Все переменные приведены к исхдному состоянию (для работы в пуле объектов);
	{
		_rigidbody2D.isKinematic = false;
		_rigidbody2D.velocity = transform.TransformDirection (Vector3.up)*speed;

		_wasContact = false;
		_isContactedWithSword = false;
		_isContactedWithPlayer = false;
		_isContactedWithWall = false;
		_isContactedWithBoss = false;

		_curNumberOfWallReflections = 0;

		if (isMoveRotated)
		{
			moveRotatingCoeficent = 1f;
		}

		if (temporalExistence)
		{
			existenceTimer = existenceTime;
		}
	}

	void FixedUpdate ()
	{
		if (isMoveRotated)											//Будет ли шар вращаться;
		{
			Vector3 dir = _rigidbody2D.velocity.normalized;

			float angleDirMove = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

			Vector3 newDir = Quaternion.Euler (0, 0, angleDirMove) * Vector3.up;  

			float vectorLength = _rigidbody2D.velocity.magnitude;

			_rigidbody2D.velocity = _rigidbody2D.velocity + (Vector2)newDir*moveRotation*Time.deltaTime*moveRotatingCoeficent;
			_rigidbody2D.velocity = _rigidbody2D.velocity.normalized*vectorLength;

			moveRotatingCoeficent -= 0.5f*Time.deltaTime;
		}

		if (temporalExistence)
		{
			existenceTimer -= Time.deltaTime;

			if (existenceTimer < 0 && !_rigidbody2D.isKinematic)
			{
				Explosion ();
			}
		}
	}

	void OnTriggerEnter2D (Collider2D col2D)					//По его тэгу устанавливает определённую логику дейтсвия;
	{
		if (col2D.tag != "IgnoreFireball") 						//Шар был выпущен с тэгом врага, поэтому бывают случаи, когда файрболл коллизирует со собтвенным источником;
		{
			if (col2D.tag == "Wall")							//Если столкновение со стеной;
			{
				_isContactedWithWall = true;

				if (!isReflectedFromWalls)
				{
					_mainCameraShaking.AddImpulse(transform.position.normalized, cameraShakingForce);

					Explosion ();
				}

				else if (_curNumberOfWallReflections < maxNumberOfWallReflections)
				{
					_curNumberOfWallReflections++;

					CreateSmallExplosion ();
					
					_mainCameraShaking.AddImpulse(transform.position.normalized, cameraShakingForce*0.75f);

					ReflectFromWall (col2D.name);
				}
				else
				{
					_mainCameraShaking.AddImpulse(transform.position.normalized, cameraShakingForce);

					Explosion ();
				}
			} 			

			else if (col2D.tag == "Player Sword" && _isContactedWithWall == false 				//Если не в контакте со стеной;
			         && _isContactedWithBoss == false)											//Если не в контакте с боссом;
			{
				if (_isContactedWithPlayer == false || swordInteractionMode == PlayerSwordInteractionMode.Nothing)
				{
					_isContactedWithSword = true;											//В этом случае зпрещаем уничтожение шара при достижении им игрока, если до этого был зафиксирован меч;

					switch (swordInteractionMode)											
					{
						case PlayerSwordInteractionMode.Reflection:											//Отражение шара:
							Vector3 swordPos = _player.playerSwordCollider.transform.position;				//Позиция мечика;
							Vector3 swordDir = (swordPos - transform.position).normalized;					//Направление точки попадания шара и мечика;
							Vector3 curDir = transform.rotation * Vector3.up;								//Текущее направление шара;
							Vector3 reflectedVector = Vector3.Reflect (curDir, swordDir);					//Отражение для шара;
							transform.rotation = Quaternion.LookRotation (new Vector3 (0, 0, 1), reflectedVector);
							_rigidbody2D.velocity = _rigidbody2D.transform.TransformDirection (Vector3.up) * speed;

							CreateSmallExplosion();

							_mainCameraShaking.AddImpulse (transform.position.normalized, cameraShakingForce * 0.5f);
							break;

						case PlayerSwordInteractionMode.Destruction:											//Уничтожение шара с взрывом:
							Explosion ();
							break;
					}
				}
			}
			else if (col2D.tag == "Enemy")					//Если коллизия с врагом;
			{
				if (_wasContact == true && _isContactedWithBoss == false && hitEnemy)				//Если не в контакте с боссом + был контакт;
				{
					if (col2D.name == "Boss" && dontStunBoss == false)
					{
						_isContactedWithBoss = true;
						
						_gameManager.DamageBoss (damageToBoss, 2);
						_gameManager.boss.Stun (bossStunDuration);
						
						Explosion ();
					}
									
					else if (col2D.name != "Boss" && swordInteractionMode == PlayerSwordInteractionMode.Nothing)
					{
						_mainCameraShaking.AddImpulse (transform.position.normalized, cameraShakingForce * 0.5f);
						Explosion ();
						
						col2D.GetComponent<Enemy>().DamageDeal (1);
					}
				}
			}
			else if (col2D.tag == "Player")											//Если коллизия с игроком;
			{
				if (_isContactedWithSword == false || swordInteractionMode == PlayerSwordInteractionMode.Nothing)
				{
					_isContactedWithPlayer = true;
					
					_gameManager.DamagePlayer (1);
					_mainCameraShaking.AddImpulse (transform.position.normalized, cameraShakingForce*0.75f);
					
					Explosion ();
				}
			}
			
			_wasContact = true; //Файрболл уже был в контакте;
		}
	}

	void OnTriggerExit2D (Collider2D col2D)					//По его тэгу устанавливает определённую логику дейтсвия (только для оконч-го столкновения с Wall, Enemy & Boss);
	{
		if (col2D.tag != "IgnoreFireball") 					//Шар был выпущен с тэгом врага, поэтому бывают случаи, когда файрболл коллизирует со собтвенным источником;
		{
			if (col2D.tag == "Wall")						//Если столкновение со стеной;
			{
				_isContactedWithWall = false;
			} 			
			else if (col2D.tag == "Player Sword")			//Если множественные столкновения с мечом игрока;
			{
				_isContactedWithSword = false;
			}
			else if (col2D.tag == "Player")							//Выход из триггерной зоны игрока;
			{
				_isContactedWithPlayer = false;			
			}
			else if (col2D.tag == "Boss")						//Если попадание в босса;
			{
				_isContactedWithBoss = false;
			}
		}
	}

	void Explosion ()												//Действие при поражении (перед активацией спрайта отдачи эффекта фаерболла);
	{
		_animator.SetTrigger ("Hit");

		_rigidbody2D.isKinematic = true;

		if (rndExpositonRotate)
		{
			transform.rotation = Quaternion.Euler (0, 0, Random.Range (0f, 360f));						//Взрыв возникает на рандомном под углом (0-360);
		}

		if (cameraShaking)			//Тряска камеры;
		{
			_mainCameraShaking.AddImpulse (transform.position.normalized, cameraShakingForce);
		}
	}

	void CreateSmallExplosion ()
	{
		GameObject smallExplosion = poolManager.GetPooledObject (smallExplosionPoolIdx);
		smallExplosion.transform.position = transform.position;
		smallExplosion.SetActive (true);
	}

	void ReflectFromWall (string col2DObjectName)
	{
		Vector3 curDir = transform.rotation * Vector3.up;								//Текущее направление шара;

		if (col2DObjectName == "Wall Left" || col2DObjectName == "Wall Right")
		{
			transform.rotation = Quaternion.LookRotation (new Vector3 (0, 0, 1), curDir - new Vector3 (curDir.x*2, 0, 0));
		}
		else
		{
			transform.rotation = Quaternion.LookRotation (new Vector3 (0, 0, 1), curDir - new Vector3 (0, curDir.y*2, 0));
		}

		_rigidbody2D.velocity =_rigidbody2D.transform.TransformDirection(Vector3.up)*speed;					//Придать скорость телу;
	}

	public void ChangeSpeed (float newSpeed)
	{
		speed = newSpeed;
		_rigidbody2D.velocity = transform.TransformDirection (Vector3.up)*speed;					//Придать скорость телу;
	}
	

}
