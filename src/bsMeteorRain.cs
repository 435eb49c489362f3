/*
 * After the animation event, spawns pairs of meteors from pool 7 on a configured delay, setting
 * each meteor's Mover to the configured speed. About one meteor in three lands near the player;
 * the rest land anywhere in the arena. The coroutine handle is kept so EndSkill can stop spawning,
 * which also happens once the game manager's boss HP reaches zero.
 */
using System.Collections;
using UnityEngine;

public class bsMeteorRain : BossSkill
{
	private Vector3 primaryPlayerPos;

	private int numberOfMeteorits;

	private float spawnDelay;

	private bool functionIsCalled;

	private float meteorMoveSpeed;

	private Coroutine spawning;

	public bsMeteorRain(int meteorsCount)
	{
		numberOfMeteorits = meteorsCount;
		SkillParameters skillParameters = skillSettings["Meteor Rain"];
		spawnDelay = skillParameters["Meteors Spawn Delay"].CurrentValue;
		meteorMoveSpeed = skillParameters["Meteor Move Speed"].CurrentValue;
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
			spawning = boss.StartCoroutine(SpawnMeteors());
			functionIsCalled = true;
		}
	}

	private IEnumerator SpawnMeteors()
	{
		// Two meteors are spawned per pass, so meteorsCount 5 spawns 10 meteors.
		for (int i = 0; i < numberOfMeteorits; i++)
		{
			SpawnMeteor();
			SpawnMeteor();
			sortLayersManager.SortPooledObjectsWithinOneLayer(7, true, 0, true, false);
			// EndSkill stops this same coroutine through the stored handle, so no further meteors
			// follow.
			if (boss.gameManager.bossHP <= 0)
			{
				EndSkill();
			}
			yield return new WaitForSeconds(spawnDelay);
		}
	}

	private void SpawnMeteor()
	{
		Vector2 spawnPos;
		// Random.Range(0, 3) returns 0, 1 or 2, so this branch is taken about one time in three.
		if (Random.Range(0, 3) == 0)
		{
			spawnPos = player.transform.position + new Vector3(Random.Range(-1.5f, 1.5f), Random.Range(-1.5f, 1.5f), 0f);
		}
		else
		{
			spawnPos = new Vector2(Random.Range(-5.2f, 5.2f), Random.Range(-6.2f, 3.2f));
		}
		GameObject pooledObject = poolManager.GetPooledObject(7);
		// Clamping pulls player-centred spots that spill past the arena edge back inside; the
		// random arena spots already fall within range.
		pooledObject.transform.position = new Vector3(Mathf.Clamp(spawnPos.x, -5.2f, 5.2f), Mathf.Clamp(spawnPos.y, -6.2f, 3.2f), 0f);
		Transform meteorShell = pooledObject.transform.FindChild("Meteor Shell");
		meteorShell.GetComponent<Mover>().speed = meteorMoveSpeed;
		pooledObject.SetActive(true);
	}

	public override void EndSkill()
	{
		if (spawning != null)
		{
			boss.StopCoroutine(spawning);
		}
		base.EndSkill();
	}
}
