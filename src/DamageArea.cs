using UnityEngine;
using System.Collections;

public class DamageArea : MonoBehaviour 
{
	private GameManager _gameManager;			//Private ссылка на игровой менеджер;
	private PlayerController _player;

	public float dealDamageDelay = 1f;
	public bool damageToPlayerDuringDash = true;

	void Awake ()
	{
		_gameManager = FindObjectOfType<GameManager> ();
		_player = _gameManager.player.GetComponent<PlayerController> ();
	}

	void OnTriggerEnter2D (Collider2D col2D) 				//Если в триггерную зону заходит объект;
	{
		if (col2D.transform.tag == "Player") 				//Если это объект игрока;
		{
			if (damageToPlayerDuringDash == true) 			//Если ниндзя может получать урон во время дэша;
			{
				StartCoroutine ("DamageToPlayer");			//Запустить нанесение урона
			} 
			else 											//Если ниндзя не может получать урон во время дэша;
			{
				StartCoroutine ("DamageToPlayerWithoutDuringDash");			//Запустить нанесение урона
			}
		}
	}

	void OnTriggerExit2D(Collider2D col2D) 					//Если из триггерной зоны выходит объект;
	{
		if (col2D.transform.tag == "Player") 				//Если это объект игрока;
		{
			if (damageToPlayerDuringDash == true) 			//Если ниндзя может получать урон во время дэша;
			{
				StopCoroutine ("DamageToPlayer");			//Остановить нанесение урона;
			} 
			else 											//Если ниндзя не может получать урон во время дэша;
			{
				StopCoroutine ("DamageToPlayerWithoutDuringDash");			//Остановить нанесение урона;
			}
		}
	}

	IEnumerator DamageToPlayer () 						//Нанесение урона игроку во время дэша;
	{
		while (true)
		{
			_gameManager.DamagePlayer (1);				//Вызвать у игрового менеджера функцию нанесения урона (+ звук урона);

			yield return new WaitForSeconds (dealDamageDelay);  	//Задержка в несколько секунд. 
		}
	}

	IEnumerator DamageToPlayerWithoutDuringDash ()		//Нанесение урона игроку вне дэша;
	{		
		while (true)
		{
			if (_player.dash == false)					//Если ниндзя не в дэше;
			{
				_gameManager.DamagePlayer (1);			//Вызвать у игрового менеджера функцию нанесения урона (+ звук урона);
			}

			yield return new WaitForSeconds (dealDamageDelay);  	//Задержка в несколько секунд. 
		}
	}
}
