/*
 * Moves toward the boss every physics step at speed. The first trigger contact with an object
 * named "Boss" stuns it for 3 seconds, plays the hit animation, and stops the sphere by making it
 * kinematic. functionIsCalled keeps later contacts from stunning again.
 */
using UnityEngine;

public class StunSphere : MonoBehaviour {

	BossController boss;
	Rigidbody2D rgbd2D;
	public float speed = 15;
	bool moves = true;
	bool functionIsCalled;

	void Awake () {
		boss = FindObjectOfType<BossController>();
		rgbd2D = GetComponent<Rigidbody2D>();
	}


	void FixedUpdate () {
		if (moves)
			rgbd2D.MovePosition(transform.position + (boss.transform.position - transform.position).normalized * speed * Time.deltaTime);
	}

	void OnTriggerEnter2D (Collider2D col2d){
		if (col2d.name == "Boss" && !functionIsCalled) {
			boss.Stun(3);
			GetComponent<Animator>().SetTrigger("Hit");
			rgbd2D.isKinematic = true;
			moves = false;
			functionIsCalled = true;
		}
	}
}
