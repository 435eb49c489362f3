/*
 * Tracks with one flag, not a count, whether an Enemy-tagged collider is in this trigger, so the
 * last enter or exit decides it; SetActiveTrigger switches the circle collider.
 */
using UnityEngine;

public class PlayerSwordAttackTrigger : MonoBehaviour
{
    public bool damageToEnemyIsPossible;

    CircleCollider2D _collider;

    void Awake ()
    {
        _collider = GetComponent<CircleCollider2D> ();
    }

    void OnTriggerEnter2D(Collider2D col2D)
    {
        if (col2D.transform.tag == "Enemy")
        {
            damageToEnemyIsPossible = true;
        }
    }

    void OnTriggerExit2D(Collider2D col2D)
    {
        if (col2D.transform.tag == "Enemy")
        {
            damageToEnemyIsPossible = false;
        }
    }

    public void SetActiveTrigger(bool state)
    {
        _collider.enabled = state;
    }
}
