/*
 * Shows a falling shell above a spot, then swaps it for the child damage area once it gets close.
 * OnEnable resets the state on each re-enable, and FixedUpdate does the swap and then counts
 * existenseTime down.
 */
using UnityEngine;

public class DamageFireCircleArea : MonoBehaviour 
{
	public float existenseTime;

	GameObject damageArea;
	Transform shellTransform;
	SpriteRenderer shellSpriteRend;

	GameManager gameManager;

	bool functionIsCalled;
	bool isEnded;

	float timer;

	void Awake ()
	{
		damageArea = transform.FindChild("Damage Area").gameObject;
		shellTransform = transform.FindChild("Falling Shell").transform;
		shellSpriteRend = shellTransform.GetComponent<SpriteRenderer>(); 

		gameManager = FindObjectOfType<GameManager>();
	}

	void OnEnable ()
	{
		damageArea.SetActive (false);
		shellTransform.gameObject.SetActive (true);
		shellTransform.localPosition = new Vector3 (0, 10, 0);

		timer = existenseTime;

		functionIsCalled = false;
		isEnded = true;
		
		// The sorting layer follows height. An area above a point 0.9 below the boss draws behind,
		// one more than 0.5 below the player draws in front, and any other draws in between.
		if(damageArea.transform.position.y > gameManager.boss.transform.position.y - 0.9f)
		{
			shellSpriteRend.sortingLayerName = "Effects Back";
		}
		else if(damageArea.transform.position.y < gameManager.player.transform.position.y - 0.5f)
		{
			shellSpriteRend.sortingLayerName = "Effects Front";
		}
		else
		{
			shellSpriteRend.sortingLayerName = "Effects Middle";
		} 
	}

	void FixedUpdate ()
	{
		if (functionIsCalled == false)
		{
			// The swap happens once per enable, when the shell's world y drops under the area's y
			// plus 0.8.
			if (shellTransform.position.y < damageArea.transform.position.y + 0.8f)
			{
				damageArea.SetActive (true);
				shellTransform.gameObject.SetActive (false);

				functionIsCalled = true;
			}
		}
		else
		{
			timer -= Time.deltaTime;

			if (timer < 0f && isEnded == true)
			{
				isEnded = false;
			}
		}
	}
}
