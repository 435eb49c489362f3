/*
 * Spawns one or two lines of fire tiles that march away from the boss toward the player.
 * StartSkill triggers the boss animation only while the boss stands inside the arena box, and
 * otherwise ends the skill at once. The animation event then calls AnimationAction, which aims the
 * lines and starts one coroutine per line on the boss. Each coroutine steps its spawn position by
 * the tile spacing, takes a tile from pool 6, re-sorts that pool and waits the configured delay,
 * stopping when the position leaves the arena bounds.
 */
using System.Collections;
using UnityEngine;

public class bsFireBarrier : BossSkill
{
	private float fireSpawnDelay;

	private float distanceBetweenFireTiles;

	private float bossAnimationSpeed;

	private Vector3 primaryDirection;

	private Vector3 nextFireSpawnPos;

	private bool functionIsCalled;

	private GameObject fireBarrierDamageArea;

	private bool createOnlyOneBarrier;

	private Vector3 directionOf1Barrier;

	private Vector3 directionOf2Barrier;

	private Vector3 nexFireSpawnPosForBarrier1;

	private Vector3 nexFireSpawnPosForBarrier2;

	private bool fireLineStarted;

	/// <summary>
	/// Spawn delay and animation speed come from the "Fire Barrier" settings, and distance becomes
	/// the step between consecutive tiles.
	/// </summary>
	public bsFireBarrier(bool onlyOneBarrier, float spawnDelay = 0.1f, float distance = 0.9f)
	{
		SkillParameters skillParameters = skillSettings["Fire Barrier"];
		fireSpawnDelay = skillParameters["Fire Spawn Delay"].CurrentValue;
		bossAnimationSpeed = skillParameters["Boss Anim Speed"].CurrentValue;
		distanceBetweenFireTiles = distance;
		createOnlyOneBarrier = onlyOneBarrier;
		functionIsCalled = false;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		// With x outside (-5.2, 5.2) or y outside (-5.5, 4.5), the skill ends before any animation
		// starts, so AnimationAction never spawns fire for it.
		if (!(boss.transform.position.x > -5.2f) || !(boss.transform.position.x < 5.2) || !(boss.transform.position.y > -5.5) || !(boss.transform.position.y < 4.5f))
		{
			EndSkill();
			return;
		}
		boss.anim.SetInteger("Skill Number", 3);
		boss.anim.SetTrigger("Skill");
		boss.anim.speed = bossAnimationSpeed;
	}

	public override void AnimationAction()
	{
		// The flag and the current-skill check make the fire spawn only once, and only while this
		// is the boss's active skill, even if the event fires again.
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			if (createOnlyOneBarrier)
			{
				primaryDirection = (player.transform.position - boss.transform.position).normalized;
				// The line starts 2 units from the boss, but the coroutine steps before spawning,
				// so with a spacing of 0.9 the first tile lands 2.9 units away.
				nextFireSpawnPos = boss.transform.position + primaryDirection * 2f;
				Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 4f);
				boss.StartCoroutine(CreateFireLine());
				functionIsCalled = true;
				// StartCoroutine runs the coroutine up to its first yield before returning, so
				// fireLineStarted is normally already true here; it is then reset for the next
				// use.
				if (!fireLineStarted)
				{
					Debug.LogError("Корутин bsFireBarrier не вызвался по непонятным причинам!");
				}
				else
				{
					fireLineStarted = false;
				}
				return;
			}
			primaryDirection = (player.transform.position - boss.transform.position).normalized;
			float playerAngle = Mathf.Atan2(primaryDirection.y, primaryDirection.x) * Mathf.Rad2Deg;
			// Vector3.down points at -90 degrees, so rotating it by playerAngle+110 gives
			// playerAngle+20, and by +70 gives playerAngle-20. The two lines therefore open 20
			// degrees to either side of the player: with the player due right, they run at +20 and
			// -20 degrees.
			directionOf1Barrier = Quaternion.AngleAxis(playerAngle + 110f, Vector3.forward) * Vector3.down;
			directionOf2Barrier = Quaternion.AngleAxis(playerAngle + 70f, Vector3.forward) * Vector3.down;
			nexFireSpawnPosForBarrier1 = boss.transform.position + directionOf1Barrier * 2f;
			nexFireSpawnPosForBarrier2 = boss.transform.position + directionOf2Barrier * 2f;
			Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 6f);
			boss.StartCoroutine(CreateFireLineForBarrier1());
			boss.StartCoroutine(CreateFireLineForBarrier2());
			functionIsCalled = true;
		}
	}

	private IEnumerator CreateFireLine()
	{
		fireLineStarted = true;
		// Bounds are checked before each step, so the last tile placed can lie up to one spacing
		// outside the box.
		while (nextFireSpawnPos.x > -5.5f && nextFireSpawnPos.x < 5.5f && nextFireSpawnPos.y > -5.5f && nextFireSpawnPos.y < 4.7f)
		{
			nextFireSpawnPos += primaryDirection * distanceBetweenFireTiles;
			GameObject pooledObject = poolManager.GetPooledObject(6);
			pooledObject.transform.position = nextFireSpawnPos;
			pooledObject.SetActive(true);
			sortLayersManager.SortPooledObjectsWithinOneLayer(6, true, 0, false, false);
			yield return new WaitForSeconds(fireSpawnDelay);
		}
	}

	/// <summary>
	/// Uses the same stepping as CreateFireLine, but on the first barrier's own position and
	/// direction fields, so both lines advance independently.
	/// </summary>
	private IEnumerator CreateFireLineForBarrier1()
	{
		while (nexFireSpawnPosForBarrier1.x > -5.5f && nexFireSpawnPosForBarrier1.x < 5.5f && nexFireSpawnPosForBarrier1.y > -5.5f && nexFireSpawnPosForBarrier1.y < 4.7f)
		{
			nexFireSpawnPosForBarrier1 += directionOf1Barrier * distanceBetweenFireTiles;
			GameObject pooledObject = poolManager.GetPooledObject(6);
			pooledObject.transform.position = nexFireSpawnPosForBarrier1;
			pooledObject.SetActive(true);
			sortLayersManager.SortPooledObjectsWithinOneLayer(6, true, 0, false, false);
			yield return new WaitForSeconds(fireSpawnDelay);
		}
	}

	private IEnumerator CreateFireLineForBarrier2()
	{
		while (nexFireSpawnPosForBarrier2.x > -5.5f && nexFireSpawnPosForBarrier2.x < 5.5f && nexFireSpawnPosForBarrier2.y > -5.5f && nexFireSpawnPosForBarrier2.y < 4.7f)
		{
			nexFireSpawnPosForBarrier2 += directionOf2Barrier * distanceBetweenFireTiles;
			GameObject pooledObject = poolManager.GetPooledObject(6);
			pooledObject.transform.position = nexFireSpawnPosForBarrier2;
			pooledObject.SetActive(true);
			sortLayersManager.SortPooledObjectsWithinOneLayer(6, true, 0, false, false);
			yield return new WaitForSeconds(fireSpawnDelay);
		}
	}
}
