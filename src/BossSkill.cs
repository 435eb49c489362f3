/*
 * Base for boss attacks: subclasses override the start, update, animation and end hooks. They fire
 * projectiles by taking an object from the shared pool, placing and rotating it, then activating
 * it. Scene objects are found lazily on first access and cached. EndSkill marks the skill finished
 * and restores normal boss animation speed.
 */
using UnityEngine;

public abstract class BossSkill {
    /// <summary>
    /// Set by EndSkill; nothing in this class clears it again.
    /// </summary>
    public bool skillComplited;

    private BossController _boss;
    private PlayerController _player;
    private ObjectPoolerSimple _poolManager;
    private ChangingSortingLayers _sortLayersManager;
    private static SkillsSettings _skillSettings;

    protected BossController boss {
        // Looks the controller up in the scene on first use and caches it; if none exists, each
        // later read searches again.
        get {
            if (_boss == null) {
                _boss = Object.FindObjectOfType<BossController>();
            }
            return _boss;
        }
    }

    protected PlayerController player {
        get {
            if (_player == null) {
                _player = Object.FindObjectOfType<PlayerController>();
            }
            return _player;
        }
    }

    protected ObjectPoolerSimple poolManager {
        get {
            if (_poolManager == null) {
                _poolManager = Object.FindObjectOfType<ObjectPoolerSimple>();
            }
            return _poolManager;
        }
    }

    protected ChangingSortingLayers sortLayersManager {
        get {
            if (_sortLayersManager == null) {
                _sortLayersManager = Object.FindObjectOfType<ChangingSortingLayers>();
            }
            return _sortLayersManager;
        }
    }

    protected static SkillsSettings skillSettings {
        get {
            if (_skillSettings == null) {
                _skillSettings = Object.FindObjectOfType<SkillsSettings>();
            }
            return _skillSettings;
        }
    }

    public virtual void StartSkill() {

    }

    public virtual void EndSkill() {
        skillComplited = true;
        boss.anim.speed = 1;
    }

    public virtual void UpdateSkill() {

    }

    public virtual void AnimationAction() {

    }

    /// <summary>
    /// Stopping early runs the same cleanup as a normal finish.
    /// </summary>
    public virtual void StopSkill() {
        EndSkill();
    }

    public GameObject CastEnemyShell(int idxOfObjectFromPoolManager, Vector3 castPos, Vector3 targetPos, bool shootWithDeflection = true) {
        Vector3 vDiff = targetPos - castPos;
        Vector3 direction;
        if (shootWithDeflection) {
            // Leads the moving player, with the lead growing with distance: for vDiff (0,-10) and
            // movement (1,0) the aim becomes (16,-10) before normalizing.
            direction = (vDiff + _player._movement * (vDiff).magnitude * 1.6f).normalized;
        } else {
            direction = (vDiff).normalized;
        }
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

        GameObject newObj = poolManager.GetPooledObject(idxOfObjectFromPoolManager);
        newObj.transform.position = castPos;
        // Subtracting 90 turns the object's local up axis toward the direction: direction (1,0)
        // gives angle 0 and rotation -90.
        newObj.transform.rotation = Quaternion.Euler(0.0f, 0.0f, angle - 90);
        newObj.SetActive(true);
        return newObj;
    }

    protected GameObject CastEnemyShell(int idxOfObjectFromPoolManager, Vector3 castPos, Quaternion rotation) {
        GameObject newObj = poolManager.GetPooledObject(idxOfObjectFromPoolManager);
        newObj.transform.position = castPos;
        newObj.transform.rotation = rotation;
        newObj.SetActive(true);
        return newObj;
    }
}
