/*
 * Fires aimed shells from three child spawn points. Each public shot method passes its point to
 * Shot, which leads the player's position by their movement and takes the shell from pool slot 2.
 */
using UnityEngine;

public class DividedTotem : MonoBehaviour 
{
	public float shellSpeed;

	ObjectPoolerSimple poolManager;		//Скрипт пула объектов;
	PlayerController player;

	float rndAngle;

	Vector3 shot1Pos;
	Vector3 shot2Pos;
	Vector3 shot3Pos;

	void Awake ()
	{
		poolManager = FindObjectOfType<ObjectPoolerSimple> ( );
		player = FindObjectOfType<PlayerController> ();
	}

	/// <summary>
	/// Spawn positions are read once per enable.
	/// </summary>
	void OnEnable ()
	{
		shot1Pos = transform.FindChild ("First Shot Spawn Point").position;
		shot2Pos = transform.FindChild ("Second Shot Spawn Point").position;
		shot3Pos = transform.FindChild ("Third Shot Spawn Point").position;
	}

	public void FirstShot()
	{
				Shot (shot1Pos, 3);
	}

	public void SecondShot()
	{
		Shot(shot2Pos, 3);
	}

	public void ThirdShot()
	{
			Shot (shot3Pos, 3);
	}

	void Shot (Vector3 pos, int shellsCount)
	{
		Vector3 dir;
		float angle;

		Vector3 diffPlayer = player.transform.position - pos;
		// The lead grows with distance: a player 5 units away moving at (1,0) shifts the aim 8
		// units along x before normalizing.
		dir = (diffPlayer +player._movement* diffPlayer.magnitude*1.6f).normalized;
			
		angle = Mathf.Atan2 (dir.y, dir.x) *Mathf.Rad2Deg;

			GameObject tempInstance = poolManager.GetPooledObject (2);
			tempInstance.transform.position = pos;
			// Subtracting 90 points the shell's local up along dir.
			tempInstance.transform.rotation = Quaternion.Euler (0, 0, angle - 90);
			tempInstance.GetComponent<StdEnemyShell> ().ChangeSpeed (shellSpeed);
			tempInstance.SetActive (true);
	}
}
