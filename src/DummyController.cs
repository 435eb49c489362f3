/*
 * Turns the dummy into a damage target. Hits take randomized damage off GameManager's shared boss
 * HP and show a damage number from pool index 1. They also play hit feedback until the dummy is
 * dead. Update triggers Death once the HP reaches zero.
 */
using UnityEngine;

public class DummyController : MonoBehaviour
{
    public ParticleSystem dust;
    public StartRoomHelpStrokes helpStrokesController;

    Animator _anim;
    GameManager _gameManager;
    ObjectPoolerSimple poolManager;

    // Use this for initialization
    void Start()
    {
        _gameManager = FindObjectOfType<GameManager>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();
        _anim = GetComponent<Animator>();
        _anim.SetInteger("BossHP", _gameManager.maxBossHP);
    }

    // Update is called once per frame
    void Update()
    {
        if (_gameManager.bossHP <= 0 && !_gameManager.bossDead)
        {
            Death();
        }
    }
    public void DamageDeal(int damage, int sourceOfDamage)
    {
        // Damage is scaled by 0.5–1.5 and truncated, so 10 becomes 5 to 15.
        damage = (int)Random.Range(damage * 0.5f, damage * 1.5f);
            _gameManager.bossHP -= damage;
        _gameManager.inputManager.ShowDamageDisplayText(damage, poolManager.GetPooledObject(1), sourceOfDamage);

        // HP still drops and numbers still show after death; only the hit feedback stops.
        if (!_gameManager.bossDead)
        {
            _gameManager.inputManager.ChangeBossHP();
            _anim.SetInteger("BossHP", _gameManager.bossHP);
            transform.parent.GetComponent<Animator>().SetTrigger("Jolting");
            dust.Play();
            helpStrokesController.TurnOffDummyStroke();
        }
    }
    public void Death()
    {
        // The bossDead guard keeps the "Dead" trigger from firing twice.
        if (!_gameManager.bossDead)
        {
            _anim.SetTrigger("Dead");
            _gameManager.bossDead = true;
        }
    }
}
