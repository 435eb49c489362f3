/*
 * Makes the boss charge at a target: either a random arena point or the player's position when the
 * skill was built. The charge runs at boosted speed and doubled move-animation speed, with a
 * damage aura from pool 31 following the boss and the dust particles playing. UpdateSkill ends the
 * charge when the boss leaves the arena box or stalls. EndSkill stops the boss and undoes the
 * speed, animation, aura and dust changes, so it relies on StartSkill having run first.
 */
using UnityEngine;

public class bsRun : BossSkill
{
	private bool primaryPlayerPosIsSet;

	private Vector3 primaryPlayerPos;

	private GameObject damageAura;

	private ParticleSystem bossDust;

	private float movingOffset;

	private Vector3 lastPos;

	private int countNotMovingStateCalls;

	private float startBossMoveSpeed;

	private float accelerationCoefficent;

	public bsRun(bool rnd)
	{
		primaryPlayerPosIsSet = false;
		lastPos = Vector3.zero;
		countNotMovingStateCalls = 0;
		movingOffset = float.MaxValue;
		if (rnd)
		{
			primaryPlayerPos = new Vector3(Random.Range(-4.5f, 4.5f), Random.Range(-4.8f, 3.8f));
		}
		else
		{
			primaryPlayerPos = player.transform.position;
		}
		bossDust = boss.transform.FindChild("Dust").GetComponent<ParticleSystem>();
		accelerationCoefficent = skillSettings["Run"]["Boss Running Acceleration"].CurrentValue;
	}

	public override void UpdateSkill()
	{
		if (!primaryPlayerPosIsSet)
		{
			if (boss.transform.position.x < -4.5f || boss.transform.position.x > 4.5f || boss.transform.position.y < -4.8f || boss.transform.position.y > 3.8f)
			{
				StopMove();
			}
			// lastPos starts at the origin, so the first offset is measured from (0, 0). A stall
			// needs more than 10 consecutive updates under 0.05 units, which ends the skill on the
			// 11th.
			movingOffset = (lastPos - boss.transform.position).magnitude;
			if (movingOffset < 0.05f)
			{
				countNotMovingStateCalls++;
				if (countNotMovingStateCalls > 10)
				{
					StopMove();
				}
			}
			else
			{
				countNotMovingStateCalls = 0;
			}
			lastPos = boss.transform.position;
			damageAura.transform.position = boss.transform.position;
		}
	}

	private void StopMove()
	{
		// The flag is set first so that UpdateSkill stops checking and stops moving the aura once
		// the aura has gone back to the pool.
		primaryPlayerPosIsSet = true;
		EndSkill();
	}

	public override void EndSkill()
	{
		base.EndSkill();
		boss.StopMove();
		boss.moveSpeed = startBossMoveSpeed;
		boss.anim.SetFloat("Move Anim Speed", boss.anim.GetFloat("Move Anim Speed") / 2f);
		poolManager.DestroyPooledObject(damageAura);
		bossDust.Stop();
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.StartMove(primaryPlayerPos);
		// The speed is read after StartMove and saved so EndSkill can restore it; the halving in
		// EndSkill undoes the animation doubling here.
		startBossMoveSpeed = boss.moveSpeed;
		boss.moveSpeed *= accelerationCoefficent;
		boss.anim.SetFloat("Move Anim Speed", boss.anim.GetFloat("Move Anim Speed") * 2f);
		damageAura = poolManager.GetPooledObject(31);
		damageAura.transform.position = boss.transform.position;
		damageAura.SetActive(true);
		bossDust.Play();
	}
}
