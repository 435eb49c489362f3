/*
 * Runs the boss intro and the between-stage sequences as a set of public steps that move the boss
 * and player, swap sprite layers, spawn effects and drive the UI titles. Awake caches the scene
 * managers and turns gameplay buttons off. EndIntroduction or EndChangeState later hands control
 * back by re-enabling the player, the boss and the buttons, then starting the current boss stage.
 * ShowStageTitle has to run before either of them, because it advances the stage number and builds
 * the new state through BossController.ChangeState. Coroutines started by name refill the boss HP
 * bar and rain meteors around the arena.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BossIntroduction : MonoBehaviour
{
    // Animators and Animator Controllers
    public Animator backgroundAnim;
    public Animator informTitle;

    public ChangingSortingLayers sortLayersManager;

    // UI elements prefabs
    public Canvas frontCanvas;
    public GameObject vsScreen;
    public GameObject changeStateDestroingSkillsWave;
    public GameObject bossSplitEffect;
    public GameObject finalFlash;
    public GameObject finalMagicWave;

    public GameObject finalUltimateEffect;
	
	// References to the managers
    private BossController bossController;
    private PlayerController playerController;
    private InputManager inputManager;
    private ObjectPoolerSimple poolManager;
    private GameManager gameManager;
    private CameraFollow cameraFollow;
	
	
	// Introduction (intro) is displaying in the beginning of each boss state
    private bool introStageDisplay = true;               

    void Awake()
    {
        bossController = GetComponent<BossController>();
        playerController = FindObjectOfType<PlayerController>();
        sortLayersManager.enabled = false;
        inputManager = FindObjectOfType<InputManager>();
        poolManager = FindObjectOfType<ObjectPoolerSimple>();
        gameManager = FindObjectOfType<GameManager>();
        cameraFollow = FindObjectOfType<CameraFollow>();

        // Buttons stay off until EndIntroduction or EndChangeState turns them back on.
        inputManager.SetGameplayButtonInteractable(false);
    }

    public void StartRunesGlow()
    {
        bossController.pictograph.StartRunesGlow();
    }

    public void EndRunesGlow()
    {
        bossController.pictograph.EndRunesGlow();
    }

    public void BossSayStartReply()
    {
        inputManager.ShowBossDialogTable(gameManager.introDialogBossReplies[gameManager.introDialogRepliesIdx], 2f);
        bossController.verbalRunes.Play();
    }

    public void FloorGLow()
    {
        backgroundAnim.SetTrigger("Floor Glow");
    }

    public void ShowVSPortraits()
    {
        GameObject vsScr = Instantiate(vsScreen);
        RectTransform trans = vsScr.GetComponent<RectTransform>();
        trans.SetParent(frontCanvas.transform);

        // SetParent keeps the world scale by default, so the local scale is reset to 1, and zero
        // offsets make the rect match its anchors inside the canvas.
        trans.offsetMin = new Vector2(0.0f, 0.0f);
        trans.offsetMax = new Vector2(0.0f, 0.0f);
        trans.localScale = new Vector3(1, 1, 1);
    }

    public void ShowStageTitle()
    {
        // The number is raised before ChangeState, which picks the stage from
        // stagesOrder[numOfCurState - 1]; starting from 0, the first call builds the stage stored
        // in stagesOrder[0].
        bossController.numOfCurState++;
        bossController.ChangeState();

        informTitle.SetTrigger("Display Stage Inform");
        informTitle.transform.FindChild("Stage Inform").GetComponent<Text>().text = "STAGE " + bossController.numOfCurState;
        inputManager.SetStageTableNum(bossController.numOfCurState);
        
        if (introStageDisplay)
        {
            inputManager.UIElements.stageTableContinueText.enabled = false;
            inputManager.UIElements.stageTableContinueText.transform.parent.FindChild("Continue Button Screen").GetComponent<Image>().raycastTarget = false;
            introStageDisplay = false;
        }
        else
        {
            inputManager.UIElements.stageTableContinueText.enabled = true;
            inputManager.UIElements.stageTableContinueText.transform.parent.FindChild("Continue Button Screen").GetComponent<Image>().raycastTarget = true;
        }
    }

    public void ShowFightTitle()
    {
        informTitle.SetTrigger("Display Fight Title");
    }

    public void CreateImpactWave()
    {
        GameObject impcWave = poolManager.GetPooledObject(14); // impact wave fx
        impcWave.transform.position = transform.position + new Vector3(0.0f, -0.6f, 0);
        impcWave.SetActive(true);

        Camera.main.GetComponent<MainCameraShaking>().AddImpulse(Vector3.up, 4);

        inputManager.UIElements.skipIntro.gameObject.SetActive(false);
        // Restores normal time and hides the skip button once the impact lands, whatever time
        // scale was set before.
        Time.timeScale = 1;
    }

    public void EndIntroduction()
    {
        playerController.enabled = true;
        bossController.enabled = true;
        sortLayersManager.enabled = true;
        inputManager.SetGameplayButtonInteractable(true);
        cameraFollow.enabled = true;		
        bossController.StartBossStage();
    }

    // set properties after the boss died, and start came to center anim exactly
    public void EndChangeState()
    {
        playerController.enabled = true;
        bossController.enabled = true;
        inputManager.SetGameplayButtonInteractable(true);
        playerController.canSaing = true;
        gameManager.playerIsInvulnerable = false;
        // Clearing the cinematic flag lets CameraFollow.Update resume tracking the midpoint
        // between player and boss.
        cameraFollow.cinematicCameraMode = false;
        bossController.StartBossStage();
    }

    public void MoveBossToCenter()
    {
        bossController.transform.position = new Vector3(0.0f, 3.0f, 0.0f);
        bossController.anim.SetTrigger("Boss Relive");
    }

    public void DestroyAllSkillEffects()
    {
        Instantiate(changeStateDestroingSkillsWave, Vector3.zero, Quaternion.identity);
    }

    public void TeleportPlayer()
    {
        playerController.transform.position = new Vector3(0, -5, 0);
        playerController.animator.SetFloat("Velocity X", 0);
        playerController.animator.SetFloat("Velocity Y", 1);
    }

    public void TeleportBoss()
    {
        bossController.transform.position = new Vector3(0, -1, 0);
    }

    public void PlaceBossSpriteToFrontLayer()
    {
        // The sorting manager is switched off first so it cannot reassign the layer while the boss
        // sits on Wall; PlaceBossSpriteToNormalLayer switches it back on.
        sortLayersManager.enabled = false;
        bossController.GetComponent<SpriteRenderer>().sortingLayerName = "Wall";
    }

    public void PlaceBossSpriteToNormalLayer()
    {
        sortLayersManager.enabled = true;
    }

    public void BossRelive()
    {
        gameManager.bossDead = false;
        // Started by name so it can also be stopped by name; it runs alongside the caller instead
        // of blocking it.
        StartCoroutine("RestorationBossHP");
    }

    public void TurnOffGameplayButtons()
    {
        inputManager.SetGameplayButtonInteractable(false);

        bossSplitEffect.SetActive(false);
    }

    IEnumerator RestorationBossHP()
    {
        // Adds 1700 per step and clamps on the last one, e.g. max 10000 from 0 goes 1700, 3400,
        // 5100, 6800, 8500, then 10000 because 8500 + 1700 is not below the max.
        while (gameManager.bossHP < gameManager.maxBossHP)
        {
            if (gameManager.bossHP + 1700 < gameManager.maxBossHP)
            {
                gameManager.bossHP += 1700;
            }
            else
            {
                gameManager.bossHP = gameManager.maxBossHP;
            }
            inputManager.ChangeBossHP();

            // One step per physics update, so the bar visibly fills over several frames.
            yield return new WaitForFixedUpdate();
        }
    }

    public void StartMeteorsFalling()
    {
        StartCoroutine("SpawnMeteors");
    }

    IEnumerator SpawnMeteors()
    {
        float cooldown = 1.0f;
        // Fifty meteors; the wait ceiling shrinks by 2% each time, so the last one is about
        // 0.98^49 ≈ 0.37 s, with waits drawn between 20% of the ceiling and the ceiling itself.
        for (int i = 0; i < 50; i++)
        {
            SpawnMeteor();
            // Re-sorts the meteor pool (index 21) after each spawn so overlapping meteors draw in
            // a consistent order.
            sortLayersManager.SortPooledObjectsWithinOneLayer(21, true, 0, true, true);
            // WaitForSeconds uses scaled time, so the spacing follows Time.timeScale.
            yield return new WaitForSeconds(Random.Range(cooldown * 0.2f, cooldown));
            cooldown *= 0.98f;
        }
    }

    void SpawnMeteor()
    {
        Vector2 pos = new Vector2(Random.Range(-5.2f, 5.2f), Random.Range(-6.1f, 3.3f));

        // Rejected positions are retried by calling the method again until a random position
        // passes the check.
        if (!MeteorSpawnPosIsCorrect(pos))
        {
            SpawnMeteor();
            return;
        }

        GameObject meteor = poolManager.GetPooledObject(21); // meteor
        // The integer Range excludes its upper bound, giving type 1, 2 or 3; the same value goes
        // to both the destroyer and the sprite setter so they match.
        int type = Random.Range(1, 4);
        Transform child = meteor.transform.GetChild(0);
        ObstacleMeteorDestroyer meteorDestroyer = child.GetChild(1).GetComponent<ObstacleMeteorDestroyer>();
        meteorDestroyer.type = type;
        meteorDestroyer.aprioryDestroing = true;
        child.GetComponent<ObstacleMeteorFallSpriteSetter>().type = type;
        meteor.transform.position = new Vector3(Mathf.Clamp(pos.x, -5.2f, +5.2f), Mathf.Clamp(pos.y, -6.1f, +3.3f), 0);
        meteor.SetActive(true);
    }

    bool MeteorSpawnPosIsCorrect(Vector2 pos)
    {
        // Rejects four rectangles, x in (-4.2, -1.7) or (1.7, 4.2) crossed with y in (-2.7, -1.4)
        // or (0.3, 1.4); e.g. (-3, -2) is rejected while (0, -2) passes because x is in neither
        // band.
        if ((pos.x > -4.2 && pos.x < -1.7f) || (pos.x > 1.7 && pos.x < 4.2f))
        {
            if ((pos.y > -2.7f && pos.y < -1.4f) || (pos.y > 0.3f && pos.y < 1.4f))
            {
                return false;
            }
        }

        return true;
    }

    public void TurnOffPlayerAndBossColliders()
    {
        bossController.gameObject.GetComponent<BoxCollider2D>().enabled = false;
        playerController.gameObject.GetComponent<CircleCollider2D>().enabled = false;
        // The player's second child carries its own circle collider, which is switched off as
        // well.
        playerController.gameObject.transform.GetChild(1).GetComponent<CircleCollider2D>().enabled = false;
    }

    public void TurnOffUI()
    {
        // Hides the first grandchild under the object tagged UI.
        GameObject.FindGameObjectWithTag("UI").transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
    }

    public void StartFloorGlowing()
    {
        backgroundAnim.SetTrigger("Floor Final Glow");
        // The selected rune's glow is turned off before the final glow of all runes starts.
        bossController.pictograph.selectedRuneAnim.SetBool("Glow", false);
        bossController.pictograph.StartFinalRunesGlow();
    }

    public void CreateFinalFlash()
    {
        GameObject flash = Instantiate(finalFlash);
        flash.transform.SetParent(frontCanvas.transform);
        flash.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
    }

    public void CreateFinalMagicWave()
    {
        GameObject wave = Instantiate(finalMagicWave);
        wave.transform.position = new Vector3(0, 0, 0);
    }

    public void CreateFinalUltimateEffect()
    {
        GameObject ultEff = Instantiate(finalUltimateEffect);
        ultEff.transform.position = new Vector3(0, -0.83f, 0);
    }
}
