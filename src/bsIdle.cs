/*
 * Holds the boss in its Idle animation for a set time, taken from the argument or from the "Idle"
 * Duration setting. It counts down by frame time and clears the Idle flag when the time runs out.
 */
using UnityEngine;

public class bsIdle : BossSkill
{
	private float timeIdle;

	public bsIdle(float time)
	{
		timeIdle = time;
	}

	public bsIdle()
	{
		timeIdle = skillSettings["Idle"]["Duration"].CurrentValue;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetBool("Idle", true);
	}

	public override void UpdateSkill()
	{
		timeIdle -= Time.deltaTime;
		if (timeIdle < 0f)
		{
			EndSkill();
		}
	}

	public override void EndSkill()
	{
		boss.anim.SetBool("Idle", false);
		base.EndSkill();
	}
}
