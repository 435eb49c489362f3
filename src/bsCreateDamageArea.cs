/*
 * Drops a falling shell near the spot where the player is predicted to be. It all happens in
 * StartSkill: the code predicts the player's position, adds a random offset, clamps the result to
 * the arena and sets the speed of the child "Falling Shell" mover.
 */
using UnityEngine;

/// <summary>
/// Босс создает на поле падающий снаряд рядом с предполагаемой позицией игрока.
/// </summary>
public class bsCreateDamageArea : BossSkill
{
    public float offsetSize;
    public float fallingShellMoveSpeed;

    public bsCreateDamageArea()
    {
        SkillParameters param = skillSettings["Create Damage Area"];
        offsetSize = param["Random Offset"].CurrentValue;
        fallingShellMoveSpeed = param["Falling Shell Move Speed"].CurrentValue;
    }

    /// <summary>
    /// Начало умения. Создается падающий снаряд и происходит встряска камеры.
    /// </summary>
    public override void StartSkill()
    {
        base.StartSkill();
        boss.anim.SetInteger("Skill Number", 9);
        boss.anim.SetTrigger("Skill");
        GameObject falling_shell = poolManager.GetPooledObject(23);
        // Normalizing the random vector puts the offset on a circle, so the offset is exactly
        // offsetSize long rather than anywhere inside it.
        Vector2 v = Random.insideUnitCircle.normalized * offsetSize;
        // The prediction extends the player's movement vector by speed times 2. For example, with
        // movement (1, 0) and speed 3, the target is 6 units to the right before the offset is
        // added.
        Vector3 pos = player.transform.position + player._movement * player.speed * 2f + new Vector3(v.x, v.y, 0);
        // Clamping keeps the shell inside x of -5.5 to 5.5 and y of -6 to 3. The two-argument
        // constructor also sets z to 0.
        falling_shell.transform.position = new Vector3(Mathf.Clamp(pos.x, -5.5f, 5.5f), Mathf.Clamp(pos.y, -6f, 3f));
        falling_shell.transform.rotation = Quaternion.identity;
        falling_shell.transform.FindChild("Falling Shell").GetComponent<Mover>().speed = fallingShellMoveSpeed;
        falling_shell.SetActive(true);
        Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 2);
    }

    public override void EndSkill()
    {
        base.EndSkill();
    }
}
