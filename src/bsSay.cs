/*
 * Plays talking animation 5 and opens the boss dialog box for the given duration, passing the
 * supplied text or, from the text-less constructor, using the overload without text. The first
 * animation event while this skill is current plays the boss's verbal runes once.
 */
using UnityEngine;

public class bsSay : BossSkill
{
	private string text;

	private float duration;

	private bool rndFrase;

	private bool functionIsCalled;

	public bsSay(string t, float dur)
	{
		text = t;
		duration = dur;
		rndFrase = false;
	}

	public bsSay(float dur)
	{
		duration = dur;
		rndFrase = true;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 5);
		boss.anim.SetTrigger("Skill");
		if (rndFrase)
		{
			player.inputManager.ShowBossDialogTable(duration);
		}
		else
		{
			player.inputManager.ShowBossDialogTable(text, duration);
		}
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			boss.verbalRunes.Play();
			functionIsCalled = true;
		}
	}
}
