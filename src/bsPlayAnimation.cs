/*
 * Starts boss animation number num at the configured "Play Animation" speed. It defines no
 * animation-event action of its own.
 */
using UnityEngine;

public class bsPlayAnimation : BossSkill
{
	private int skillNumber;

	private float animSpeed;

	public bsPlayAnimation(int num)
	{
		skillNumber = num;
		animSpeed = skillSettings["Play Animation"]["Boss Anim Speed"].CurrentValue;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", skillNumber);
		boss.anim.SetTrigger("Skill");
		boss.anim.speed = animSpeed;
	}
}
