/*
 * Keeps an effect stretched between the player and the boss and refreshes it every physics step
 * and on enable. It sits at their midpoint. Its y-scale is their distance divided by 3 (6 units
 * gives 2), and it is rotated so local up points at the boss. StunBoss spawns the stun sphere at
 * the player with the same angle.
 */
using UnityEngine;

public class PlyaerUltimateEffect : MonoBehaviour {

	PlayerUltimateSettings playerUltSet;
	GameManager gameManager;
	public GameObject stunSphere;
	float rot_z;

	void Awake (){
		playerUltSet = FindObjectOfType<PlayerUltimateSettings>();
		gameManager = FindObjectOfType<GameManager>();
	}

	void OnEnable (){
		SetTransform ();
	}

	void FixedUpdate () {
		SetTransform ();
	}
	void SetTransform (){
		this.transform.position = new Vector3((gameManager.player.transform.position.x + gameManager.boss.transform.position.x)/2, (gameManager.player.transform.position.y + gameManager.boss.transform.position.y)/2, 0);
		this.transform.localScale = new Vector3(1, (gameManager.player.transform.position - gameManager.boss.transform.position).magnitude / 3, 1);
		Vector3 diff = gameManager.boss.transform.position - gameManager.player.transform.position;
		diff.Normalize();
		rot_z = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
		// Atan2 measures from the x axis; subtracting 90 turns the sprite's up axis toward the
		// boss.
		transform.rotation = Quaternion.Euler(0, 0, rot_z - 90);
	}

	public void StunBoss (){
		Instantiate (stunSphere, gameManager.player.transform.position, Quaternion.Euler(0, 0, rot_z - 90));
	}
}
