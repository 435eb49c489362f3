/*
 * Moves a ghost straight up or down at 1.5 units per second. When it is descending and within 0.65
 * units above the player, it plays "Return Soul". Within 0.02 units it clears the player's "Dead"
 * flag, turns off the death camera mode, puts the boss into a bsIdle state and destroys itself.
 */
using UnityEngine;

public class PlayerGhostController : MonoBehaviour
{
    public enum direction
    {
        Up,
        Down
    };

    direction _directionOfFlight;
    Transform _player;
    Animator _anim;
    GameManager gameManager;

    /// <summary>
    /// Uses the Animator cached in Start, so it must be called after this object's Start has run.
    /// </summary>
    public void SetDirectionOfFlight(direction dir)
    {
        _directionOfFlight = dir;
        _anim.SetBool ("Direction Of Flight", dir == direction.Up ? true : false);
    }

    void Start ()
    {
        _player = FindObjectOfType <PlayerController> ().transform;
        _anim = GetComponent<Animator> ();
    }

    void Update ()
    {
        transform.Translate ((_directionOfFlight == direction.Up ? Vector3.up : Vector3.down) * 1.5f * Time.deltaTime);

        //После того, как призрак вернулся обратно в тело, которое было перемещено в комнату с боссом, выполняется воскрешение игрока.
        if (_directionOfFlight == direction.Down)
        {
            // Only the vertical gap counts. A frame that crosses below the player still passes the
            // <= checks.
            if (transform.position.y - _player.transform.position.y <= 0.65f )
            {
                _anim.SetTrigger ("Return Soul");

                if (transform.position.y - _player.transform.position.y <= 0.02f)
                {
                    _player.GetComponent<Animator> ().SetBool ("Dead", false);

                    gameManager = FindObjectOfType<GameManager> ();
                    gameManager.cameraFollow.SwitchOffDeathCameraMode ();

                    gameManager.boss.anim.SetBool ("Idle",false);
                    gameManager.boss.curBossState.ChoiseOfAction (new bsIdle (1f));

                    Destroy (gameObject);
                }
            }
        }
    }
}
