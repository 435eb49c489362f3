/*
 * Drives the start room's exit door and the walk toward the next level. Each frame it slows the
 * player and eases the camera zoom by the distance to the transition point. Once the player can
 * attack, the door opens within 3 units and closes beyond. While open, it fades the music, darkens
 * the screen, toggles the lamps, and loads "Main Room" at 0.6 units.
 */
using UnityEngine;
using UnityEngine.UI;

public class DoorController : MonoBehaviour
{
    public Transform transitionToNextLevel;
    public Image screenDarkness;

    public InputManager inputManager;
    public bool readyForAction;

    public SpriteRenderer RightWall, LeftWall;
    public SpriteRenderer RightLamp, LeftLamp;
    public SpriteRenderer RightLight, LeftLight;

    public GameObject startRoomAudio;
    public AudioSource audioSource;
    public float startPlayerSpeed;
    public StartRoomHelpStrokes helpStrokesController;

    Animator _animator;
    bool _opened;
    PlayerController _player;
    bool _functionIsCalled;

    void Awake()
    {
        _player = FindObjectOfType<PlayerController>();
        inputManager = FindObjectOfType<InputManager>();
        _animator = GetComponent<Animator>();
        
        // If no AudioSource exists, FindObjectOfType returns null and the member access throws.
        // The catch then instantiates the assigned startRoomAudio prefab.
        try
        {
            startRoomAudio = FindObjectOfType<AudioSource>().transform.parent.gameObject;
        }
        catch
        {
            startRoomAudio = Instantiate(startRoomAudio);
        }

        Transform music = startRoomAudio.transform.FindChild("Titles Music");
        if (music == null)
            music = startRoomAudio.transform.FindChild("Default Background Music");
        audioSource = music.GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_player.canAttack)
            readyForAction = true;

        float distance = (_player.transform.position - transitionToNextLevel.position).magnitude;
        if (distance <= 5.0f)
        {
          // Speed scales with closeness. At distance 5 it is about 1.01 × startPlayerSpeed, and at
          // 0.6 it is about 0.21 ×.
          _player.defaultSpeed =  (0.1f + distance / 5.5f) * startPlayerSpeed;
        }
        else
        {
            _player.defaultSpeed = startPlayerSpeed;
        }

        _player.speedDuringMagicAttack = _player.defaultSpeed * 0.8f;
        // The target size is 8 − distance × 0.25, so at 4 units it is 7. Lerping by deltaTime
        // eases toward the target, and the clamp keeps the size between 7 and 8.
        Camera.main.orthographicSize = Mathf.Clamp(Mathf.Lerp(Camera.main.orthographicSize, 8.0f - distance * 0.25f, Time.deltaTime), 7.0f, 8.0f);

        if (_opened)
        {
            if (distance <= 1.8)
            {
                // Volume falls from about 1.0 at 1.8 units to about 0.08 at 0.6 units, where the
                // level loads.
                audioSource.volume = (distance - 0.5f) * 0.77f;
                if (distance <= 0.6f)
                {
                    Destroy(startRoomAudio);
                    inputManager.ResetJoysticksPositionAndImage();
                    Application.LoadLevel("Main Room");
                }
            }

            if (distance <= 1.5f)
            {
                // _functionIsCalled makes the lamp triggers fire once per crossing of 1.5 units,
                // not every frame. The darkness animator is stopped before the script sets the
                // colour directly.
                if (!_functionIsCalled)
                {
                    screenDarkness.GetComponent<Animator>().enabled = false;
                    RightLamp.GetComponent<Animator>().SetTrigger("Turn On Or Off");
                    LeftLamp.GetComponent<Animator>().SetTrigger("Turn On Or Off");
                    _functionIsCalled = true;
                }
                    // Alpha rises as the player nears: 0.1 at 1.5 units, 1.0 at 0.6 units.
                    screenDarkness.color = new Color(0, 0, 0, 0.1f / (distance - 0.5f));
            }
            else
            {
                if (_functionIsCalled)
                {
                    RightLamp.GetComponent<Animator>().SetTrigger("Turn On Or Off");
                    LeftLamp.GetComponent<Animator>().SetTrigger("Turn On Or Off");
                    _functionIsCalled = false;
                }
                    screenDarkness.color = new Color(0, 0, 0, 0.0f);
            }

            // The lamps and lights follow the right wall onto the front sorting layer.
            if (RightWall.sortingLayerName == "Items Front")
            {
                RightLamp.sortingLayerName = "Items Front";
                LeftLamp.sortingLayerName = "Items Front";
                RightLight.sortingLayerName = "Items Front";
                LeftLight.sortingLayerName = "Items Front";
            }
        }

        if (_player.canAttack) 
        {
            if (distance <= 3.0f && !_opened)
            {
                Action();
                helpStrokesController.TurnOffDoorStroke();
            }
            else if (distance > 3.0f && _opened)
            {
                Action();
            }
        }
    }
    /// <summary>
    /// Toggles the open state, so callers invoke it only when the state must change.
    /// </summary>
    public void Action()
    {
        _opened = !_opened;
        _animator.SetBool("Opened", _opened);
    }
}
