using UnityEngine;

public class FireWallWithEmptyPartDestroyer : MonoBehaviour 
{
	ObjectPoolerSimple poolManager;				//Скрипт объектного менеджера;
	
	void Awake ()
	{
		poolManager = FindObjectOfType<ObjectPoolerSimple>();		//Найти скрипт объектного менеджера;
	}

	void Update ()
	{
		if (transform.position.y < -8f)
		{
			poolManager.DestroyPooledObject (gameObject);
		}
	}
}
