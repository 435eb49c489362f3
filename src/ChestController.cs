/*
 * Opens and closes the chest by the player's distance and hands over the weapon. Each frame it
 * measures the distance from a point half a unit below the player to the chest. Crossing 2.2 units
 * flips the animator's "Opened" bool, stops or restarts the rune particles and clears the chest
 * help stroke. Awake must find the player, input manager and "Runes" child before Update runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestController : MonoBehaviour
{
    public StartRoomHelpStrokes helpStrokesController;
    public bool readyForAction;

    Animator _animator;
    PlayerController _player;
    bool _opened;
    InputManager _inputManager;
    ParticleSystem runes;

    // Use this for initialization
    void Awake()
    {
        _player = FindObjectOfType<PlayerController>();
        _inputManager = FindObjectOfType<InputManager>();
        runes = transform.FindChild("Runes").GetComponent<ParticleSystem>();
        _animator = GetComponent<Animator>();
        readyForAction = true;
    }

    public void Update()
    {
        float distance = (
                    (_player.transform.position
                    - new Vector3(0, 0.5f, 0)) - transform.position)
                    .magnitude;

        if (distance <= 2.2f && !_opened)
        {
            _opened = true;
            _animator.SetBool("Opened", _opened);

            runes.Stop();

            helpStrokesController.TurnOffChestStroke();
        }
        else if (distance > 2.2f && _opened)
        {
            _opened = false;
            _animator.SetBool("Opened", _opened);

            // Runes come back on close only while the weapon is still inside, meaning the player
            // cannot attack yet.
            if (!_player.canAttack)
            {
                runes.Play();
            }
        }

        else if (distance < 1.0f && !_player.canAttack)
        {
            // This branch runs only on frames after the chest has opened, because an unopened
            // chest at under 1 unit takes the first branch instead. Waiting for "Opened Idle"
            // stops the weapon being taken mid-animation.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("Opened Idle"))
            {
                _animator.SetBool("Weapon Inside", false);
                SetPlayerCanAttack();
            }
        }
    }

    /// <summary>
    /// Sets a flag that allows the character to attack and inflict damage (sword, spear)
    /// </summary>
    public void SetPlayerCanAttack()
    {
        // The guard makes repeated calls harmless: the sword setup on the player and the input UI
        // runs only once.
        if (!_player.canAttack)
        {
            _player.canAttack = true;
            _player.fireballsSpawnPoint.gameObject.SetActive(true);
            _inputManager.playerTypeAttack = InputManager.TypeAttack.Sword;
            _inputManager.UIElements.attackType.interactable = true;
            _inputManager.UIElements.attackType.image.sprite =
                        _inputManager.UIElements.spriteAttackTypeSword;
        }
    }
}
