/*
 * A timed hazard that expires on its own: OnEnable resets the countdown from lifeTime, Update
 * counts it down, and once it runs out the code enables the circle collider and plays the
 * "Destroy" animation. A touch from the player deals damage, plays "Explosion" and shakes the
 * camera.
 */
using UnityEngine;

public class VolcanicRuneController : MonoBehaviour {

	private float curLifeTime;
    public float lifeTime = 20;
    public float cameraShakingForce = 8f;
    private bool functionIsCalled;

    private void OnEnable()
    {
        // Resetting both fields here lets a pooled object run its countdown again each time it is
        // re-enabled.
        functionIsCalled = false;
        curLifeTime = lifeTime;
    }

	// Update is called once per frame
	void Update () {
        curLifeTime -= Time.deltaTime;
        // The flag keeps the collider switch and the "Destroy" trigger to a single time, even
        // though the timer keeps dropping below zero on later frames.
        if (curLifeTime<0 && !functionIsCalled)
        {
            GetComponent<CircleCollider2D>().enabled = true;
            GetComponent<Animator>().SetTrigger("Destroy");
            functionIsCalled = true;
        }
	}

    private void OnTriggerEnter2D(Collider2D col2D)
    {
        // Only objects tagged "Player" react. Each trigger entry deals one point of damage, so
        // repeated contacts deal repeated damage.
        if (col2D.tag == "Player")
        {
            FindObjectOfType<GameManager>().DamagePlayer(1);
            this.GetComponent<Animator>().SetTrigger("Explosion");
            Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector2.up, cameraShakingForce);

        }
    }
}
