/*
 * Shows the skeleton's phrase once the player, standing still, comes within distance. It also
 * turns off the joysticks and the help stroke. playerWasFar starts false, so the player must first
 * be at least distance away. Each time the player leaves again, the phrase is re-armed.
 */
using UnityEngine;

public class SkeletonController : MonoBehaviour
{
    public GameObject player;
    public Animator skeletonPhraseText;
    public StartRoomHelpStrokes helpStrokesController;

    public float distance = 1.6f;

    int curIdxOfPhrases;
    bool playerWasFar;
    PlayerController playerController;

    // Use this for initialization
    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
    }

    // Update is called once per frame
    void Update()
    {
        float distanceOfPlayer = (player.transform.position - transform.position).magnitude;
        if (distanceOfPlayer < distance && playerWasFar && !playerController._moves)
        {
            playerWasFar = false;
            skeletonPhraseText.SetTrigger("Show");
            skeletonPhraseText.GetComponent<SkeletonTable>().TurnOffJoysticks();
            helpStrokesController.TurnOffSkeletonStroke();
        }
        if (!playerWasFar)
        {
            if (distanceOfPlayer >= distance)
                playerWasFar = true;
        }
    }
}
