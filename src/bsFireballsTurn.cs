/*
 * Fires a run of fireballs at the player, one per fourth animation event, and ends the skill once
 * the count is used up. Each shell comes from the spawn point on the side the boss faces, read
 * from the animator's Velocity X/Y floats. Each shell is cast toward the player's position at that
 * moment and given the configured speed.
 */
using UnityEngine;

public class bsFireballsTurn : BossSkill
{
	private Vector3 curPlayerPos;

	private int maxFireballsCount;

	private int curFireballsCount;

	private int functionCallsCount;

	private int animEventCallsCount;

	private float bossAnimSpeed;

	private float shellMoveSpeed;

	public bsFireballsTurn()
	{
		functionCallsCount = 0;
		// Integer Random.Range excludes its upper bound, so this gives 5 to 19 fireballs.
		maxFireballsCount = Random.Range(5, 20);
		curFireballsCount = 0;
		SkillParameters skillParameters = skillSettings["Fireballs Turn"];
		shellMoveSpeed = skillParameters["Shell Move Speed"].CurrentValue;
		bossAnimSpeed = skillParameters["Boss Anim Speed"].CurrentValue;
	}

	public bsFireballsTurn(int fireballsCount)
	{
		functionCallsCount = 0;
		maxFireballsCount = fireballsCount;
		curFireballsCount = 0;
		SkillParameters skillParameters = skillSettings["Fireballs Turn"];
		shellMoveSpeed = skillParameters["Shell Move Speed"].CurrentValue;
		bossAnimSpeed = skillParameters["Boss Anim Speed"].CurrentValue;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 12);
		boss.anim.SetTrigger("Skill");
		boss.anim.speed = bossAnimSpeed;
	}

	public override void AnimationAction()
	{
		// functionCallsCount cycles through 0, 1, 2, 3, so only the 1st, 5th, 9th and later such
		// events do anything. With maxFireballsCount 2, events 1 and 5 fire shells and event 9
		// ends the skill.
		if (functionCallsCount == 0 && boss.curBossState.curBossSkill == this && !skillComplited)
		{
			if (curFireballsCount < maxFireballsCount)
			{
				Vector3 shellOffset = Vector3.zero;
				float velocityX = boss.anim.GetFloat("Velocity X");
				float velocityY = boss.anim.GetFloat("Velocity Y");
				Transform spawnPoints = boss.transform.FindChild("Spawn Points");
				// The larger velocity component picks the spawn point, with ties going vertical:
				// (0.6, -0.8) gives Down and (0.8, 0.8) gives Up.
				if (Mathf.Abs(velocityY) >= Mathf.Abs(velocityX))
				{
					if (velocityY >= 0f)
					{
						shellOffset = spawnPoints.FindChild("Up Shell Spawn Point").localPosition;
					}
					else
					{
						shellOffset = spawnPoints.FindChild("Down Shell Spawn Point").localPosition;
					}
				}
				else if (velocityX >= 0f)
				{
					shellOffset = spawnPoints.FindChild("Right Shell Spawn Point").localPosition;
				}
				else
				{
					shellOffset = spawnPoints.FindChild("Left Shell Spawn Point").localPosition;
				}
				GameObject shell = CastEnemyShell(1, boss.transform.position + shellOffset, player.transform.position, true);
				shell.GetComponent<StdEnemyShell>().ChangeSpeed(shellMoveSpeed);
			}
			else
			{
				EndSkill();
			}
			curFireballsCount++;
		}
		functionCallsCount++;
		if (functionCallsCount >= 4)
		{
			functionCallsCount = 0;
		}
	}

	public override void EndSkill()
	{
		// The trigger is set only when the animator reports it unset, so ending the skill sends
		// the event message once.
		if (!boss.anim.GetBool("Skill Event Message"))
		{
			boss.anim.SetTrigger("Skill Event Message");
		}
		base.EndSkill();
	}
}
