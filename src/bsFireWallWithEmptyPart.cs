/*
 * Drops a given number of walls from pool 26 at random x along the top edge (y = 6), one per
 * configured period, gives each wall's Mover the configured speed, and ends the skill after the
 * last wall.
 */
using UnityEngine;

public class bsFireWallWithEmptyPart : BossSkill
{
	private bool functionIsCalled;

	private float periodOfCreatingWaves;

	private int countOfFireWallCount;

	private float timer;

	private float wallMoveSpeed;

	public bsFireWallWithEmptyPart(int wavesCount)
	{
		functionIsCalled = false;
		countOfFireWallCount = wavesCount;
		SkillParameters skillParameters = skillSettings["Fire Wall With Empty Part"];
		periodOfCreatingWaves = skillParameters["Walls Spawn Delay"].CurrentValue;
		wallMoveSpeed = skillParameters["Wall Move Speed"].CurrentValue;
	}

	public override void StartSkill()
	{
		base.StartSkill();
	}

	public override void UpdateSkill()
	{
		// timer starts at 0, so the first wall appears on the first update. With 3 waves and
		// period P, walls appear at 0, P and 2P, and the skill ends on the first update at or
		// after 3P.
		timer -= Time.fixedDeltaTime;
		if (timer <= 0f)
		{
			if (countOfFireWallCount == 0)
			{
				EndSkill();
				return;
			}
			CreateWall();
			timer = periodOfCreatingWaves;
			countOfFireWallCount--;
		}
		base.UpdateSkill();
	}

	public override void EndSkill()
	{
		base.EndSkill();
	}

	private void CreateWall()
	{
		GameObject pooledObject = poolManager.GetPooledObject(26);
		pooledObject.transform.position = new Vector3(Random.Range(-4.8f, 4.8f), 6f, 0f);
		pooledObject.GetComponent<Mover>().speed = wallMoveSpeed;
		pooledObject.SetActive(true);
	}
}
