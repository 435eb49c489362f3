/*
 * Plays skill animation 0, and on the first animation event while this is the boss's current
 * skill, activates one object from pool 28 at the world origin.
 */
using UnityEngine;

public class bsFireOnPerimeter : BossSkill
{
	private bool functionIsCalled;

	public bsFireOnPerimeter()
	{
		functionIsCalled = false;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 0);
		boss.anim.SetTrigger("Skill");
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			GameObject pooledObject = poolManager.GetPooledObject(28);
			pooledObject.transform.position = Vector3.zero;
			pooledObject.SetActive(true);
			// The flag is set after spawning so that later animation events do not create a second
			// object.
			functionIsCalled = true;
		}
	}

	public override void EndSkill()
	{
		base.EndSkill();
	}
}
