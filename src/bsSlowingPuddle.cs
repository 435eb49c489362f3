/*
 * Fires a shell from pool 25 that flies to a puddle spot ahead of the player. StartSkill picks the
 * spot, points the animator's facing at it and sets blockBossTurn. The animation event then picks
 * the spawn point on the facing side and launches the shell rotated toward the spot, with its aim
 * position and configured speed. EndSkill clears blockBossTurn.
 */
using UnityEngine;

public class bsSlowingPuddle : BossSkill
{
	private Vector3 puddlePos;

	private bool functionIsCalled;

	private float shellMoveSpeed;

	public bsSlowingPuddle()
	{
		functionIsCalled = false;
		shellMoveSpeed = skillSettings["Slowing Puddle"]["Shell Move Speed"].CurrentValue;
	}

	public override void StartSkill()
	{
		base.StartSkill();
		boss.anim.SetInteger("Skill Number", 2);
		boss.anim.SetTrigger("Skill");
		Vector2 randomOffset = Random.insideUnitCircle.normalized * 2f;
		// The target leads the player by three times movement times speed, then shifts 2 units in
		// a random direction. For example, a player at (0, 0) moving (1, 0) at speed 1, with
		// offset (0, 2), gives (3, 2). The result is clamped to x in [-5.5, 5.5] and y in [-6, 3],
		// so it stays (3, 2).
		Vector3 predictedPos = player.transform.position + player._movement * player.speed * 3f + new Vector3(randomOffset.x, randomOffset.y);
		puddlePos = new Vector3(Mathf.Clamp(predictedPos.x, -5.5f, 5.5f), Mathf.Clamp(predictedPos.y, -6f, 3f), 0f);
		Vector3 puddleDir = (puddlePos - boss.transform.position).normalized;
		boss.anim.SetFloat("Velocity X", puddleDir.x);
		boss.anim.SetFloat("Velocity Y", puddleDir.y);
		// This stays set until EndSkill; AnimationAction reads the Velocity X/Y values set above
		// to choose the spawn point.
		boss.blockBossTurn = true;
	}

	public override void AnimationAction()
	{
		if (!functionIsCalled && boss.curBossState.curBossSkill == this)
		{
			Vector3 shellOffset = Vector3.zero;
			float velocityX = boss.anim.GetFloat("Velocity X");
			float velocityY = boss.anim.GetFloat("Velocity Y");
			Transform spawnPoints = boss.transform.FindChild("Spawn Points");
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
			Vector3 puddleDir = (puddlePos - boss.transform.position).normalized;
			float angle = Mathf.Atan2(puddleDir.y, puddleDir.x) * Mathf.Rad2Deg;
			GameObject pooledObject = poolManager.GetPooledObject(25);
			pooledObject.transform.position = boss.transform.position + shellOffset;
			// The angle - 90 rotation turns the shell's up axis toward the puddle; a spot due
			// right of the boss gives a rotation of -90 degrees.
			pooledObject.transform.rotation = Quaternion.Euler(0f, 0f, angle - 90f);
			pooledObject.SetActive(true);
			VolcanicRuneShellController puddleShell = pooledObject.GetComponent<VolcanicRuneShellController>();
			puddleShell.aimPos = puddlePos;
			puddleShell.ChangeSpeed(shellMoveSpeed);
			functionIsCalled = true;
		}
	}

	public override void EndSkill()
	{
		base.EndSkill();
		boss.blockBossTurn = false;
	}
}
