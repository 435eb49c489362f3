/*
 * Boss skill that launches a shell toward a random point in the arena. StartSkill picks the point
 * and turns the boss toward it through the animator velocity parameters, locking turning.
 * AnimationAction then fires a single pooled shell with that point as its aim. EndSkill releases
 * the turn lock.
 */
using UnityEngine;

public class bsVolcanicRune : BossSkill
{
    private Vector3 runePos;

    private bool functionIsCalled;
    private float shellMoveSpeed;

    public bsVolcanicRune()
    {
        functionIsCalled = false;

        // Only shell speed is read from settings; this skill leaves the animator speed unchanged.
        shellMoveSpeed = skillSettings["Volcanic Rune"]["Shell Move Speed"].CurrentValue;
    }

    public override void StartSkill()
    {
        base.StartSkill();

        boss.anim.SetInteger("Skill Number", 2);
        boss.anim.SetTrigger("Skill");

        // Float Random.Range is inclusive here: x in [−5.5, 5.5], y in [−6, 3.5]. The Vector2
        // becomes a Vector3 with z 0.
        runePos = new Vector2(Random.Range(-5.5f, 5.5f), Random.Range(-6f, 3.5f));
        var bossDir = (runePos - boss.transform.position).normalized;
        boss.anim.SetFloat("Velocity X", bossDir.x);
        boss.anim.SetFloat("Velocity Y", bossDir.y);
        // Holds the facing written above so that AnimationAction selects the spawn point on the
        // rune's side; EndSkill clears it.
        boss.blockBossTurn = true;
    }

    public override void AnimationAction()
    {
        // Runs once per instance and only while this is the current skill.
        if (!functionIsCalled && boss.curBossState.curBossSkill == this)
        {
            var shellOffset = Vector3.zero;

            var animVelX = boss.anim.GetFloat("Velocity X");
            var animVelY = boss.anim.GetFloat("Velocity Y");
            var spawnPoints = boss.transform.FindChild("Spawn Points");

            if (Mathf.Abs(animVelY) >= Mathf.Abs(animVelX))
            {
                if (animVelY >= 0)
                {
                    shellOffset = spawnPoints.FindChild("Up Shell Spawn Point").localPosition;
                }
                else
                {
                    shellOffset = spawnPoints.FindChild("Down Shell Spawn Point").localPosition;
                }
            }
            else
            {
                if (animVelX >= 0)
                {
                    shellOffset = spawnPoints.FindChild("Right Shell Spawn Point").localPosition;
                }
                else
                {
                    shellOffset = spawnPoints.FindChild("Left Shell Spawn Point").localPosition;
                }
            }

            // The direction is measured from the boss's position, not from the spawn point. The
            // −90 turns the shell's local up onto that direction: for direction (1, 0), the angle
            // is 0 and the rotation is −90°, which maps up onto +X.
            var dir = (runePos - boss.transform.position).normalized;
            float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            var shell = poolManager.GetPooledObject(9);
            // Position and rotation are set before SetActive(true), so the shell becomes active
            // already placed.
            shell.transform.position = boss.transform.position + shellOffset;
            shell.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
            shell.SetActive(true);
            var volcanicRuneShellCtrl = shell.GetComponent<VolcanicRuneShellController>();
            volcanicRuneShellCtrl.aimPos = runePos;
            volcanicRuneShellCtrl.ChangeSpeed(shellMoveSpeed);

            functionIsCalled = true;
        }
    }

    public override void EndSkill()
    {
        base.EndSkill();
        // Runs after base.EndSkill(), so turning stays blocked until the skill has fully ended.
        boss.blockBossTurn = false;
    }
}
