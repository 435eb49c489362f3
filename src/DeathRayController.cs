using UnityEngine;

public class DeathRayController : MonoBehaviour 
{
	public float deathRaySpriteLength ;			 //Длина спрайта смертоносного луча (раньше не зависел от расстояния, брался как константа, тк не было bounce);
	public float deathRaySpriteOffset;			 //Смещение на length, чтобы не было резкого обрезания;
	public float notDamageDuration;				 //Сколько луч бездействует перед началом анимации;

	GameObject deathRaySpriteOb; 		 //Спрайт смерт-го луча (в дочернем объекте 0);
	Material deathRaySpriteMaterial;	 //Материал этого спрайта;
	GameObject boilingPlasma; 			 //Дочерний объект 1 Boss Death Ray (анимированное пятно в точке столкновения луча);	

	GameManager gameManager;			 //Игровой менеждер;

	float distance; 					 //Растояние, на которое луч может доходить (может сокращаться при столкновении с Wall);

	PlayerController player;

	float curNotDamageDurtion;

	void Awake ()
	{
		gameManager = FindObjectOfType<GameManager> ( );
		player = gameManager.player.GetComponent<PlayerController> ();

		deathRaySpriteOb = transform.GetChild (0).gameObject;
		boilingPlasma = transform.GetChild (1).gameObject;
		boilingPlasma.GetComponent<ParticleSystem>().Play ();

		deathRaySpriteMaterial = deathRaySpriteOb.GetComponent<SpriteRenderer> ().material;

		curNotDamageDurtion = notDamageDuration;
	}

	void OnEnable ( )
	{
		curNotDamageDurtion = notDamageDuration;

		boilingPlasma.transform.position = new Vector3 (20f, 20f, 0f);

		deathRaySpriteMaterial.SetFloat ("_MaxY", 0f);
	}

	void FixedUpdate ()
	{
		if (curNotDamageDurtion > 0f)
		{
			curNotDamageDurtion -= Time.deltaTime;
		}
		else
		{
			RaycastHit2D ray = Physics2D.Raycast (transform.position, transform.rotation * Vector3.up, 20f, 512);

			if (ray.collider != null && ray.collider.transform.tag != "Default")
			{
			distance = (new Vector3 (ray.point.x, ray.point.y, 0) - transform.position).magnitude;					//Получить новое расстояние;

			deathRaySpriteMaterial.SetFloat ("_MaxY", 1 - Mathf.Clamp (distance / (deathRaySpriteLength + deathRaySpriteOffset), 0f, 1f));

			boilingPlasma.transform.position = ray.point;

			if (ray.collider.name == "Player" && player.dash == false && ray.collider.name != "Sword Damage Area")
			{
					gameManager.DamagePlayer(1);
			}
			}
		}
	}

}
