/*
 * Rains meteor obstacles. On the skill's animation event while it is current, a coroutine on the
 * boss places the given number of objects from pool 21 at random arena positions, 0.2 seconds
 * apart, and re-sorts that pool after each one.
 */
using System.Collections;
using UnityEngine;

public class bsMeteorObstaclesRain : BossSkill
{
	private Vector3 primaryPlayerPos;

	private int numberOfMeteorits;

	private float spawnDelay;

	private bool functionIsCalled;

	public bsMeteorObstaclesRain(int meteorsCount)
	{
		numberOfMeteorits = meteorsCount;
		spawnDelay = 0.2f;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 10);
		boss.anim.SetTrigger("Skill");
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			boss.StartCoroutine(SpawnMeteors());
			functionIsCalled = true;
		}
	}

	private IEnumerator SpawnMeteors()
	{
		for (int i = 0; i < numberOfMeteorits; i++)
		{
			SpawnMeteor();
			sortLayersManager.SortPooledObjectsWithinOneLayer(21, true, 0, true, true);
			sortLayersManager.SortPooledObjectsWithinOneLayer(21, true, 0, true, true);
			yield return new WaitForSeconds(spawnDelay);
		}
	}

	private void SpawnMeteor()
	{
		Vector2 spawnPos = new Vector2(Random.Range(-5.2f, 5.2f), Random.Range(-6.2f, 3.2f));
		GameObject pooledObject = poolManager.GetPooledObject(21);
		// The integer range gives type 1, 2 or 3. The same value goes to both the destroyer and
		// the fall sprite setter on the child objects, so they agree on the meteor type.
		int type = Random.Range(1, 4);
		pooledObject.transform.GetChild(0).GetChild(1).GetComponent<ObstacleMeteorDestroyer>().type = type;
		pooledObject.transform.GetChild(0).GetComponent<ObstacleMeteorFallSpriteSetter>().type = type;
		pooledObject.transform.position = new Vector3(Mathf.Clamp(spawnPos.x, -5.2f, 5.2f), Mathf.Clamp(spawnPos.y, -6.2f, 3.2f), 0f);
		pooledObject.SetActive(true);
	}
}
