/*
 * Builds the two game rooms in code. BuildRoom first creates the sound manager, the camera, one
 * front canvas with its gameplay, death and pause panels, and the input and game managers. It then
 * fills the HUD, button wave and death lists and hands them to InputManager, builds the hero with
 * its child colliders, and creates sorting and the pool. Last, it adds the room's own pool entries
 * and finishes through BuildMainRoom or BuildStartRoom. StateEntered switches the sword's collider
 * from animator state names, and HeroFacingClips turns the pointer and sword area with the hero's
 * facing every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

// What both game rooms hold: camera, HUD, input and game managers, the hero, the pool and sorting.
public static partial class Scenes
{
    /// <summary>
    /// Puts a SpriteRenderer ahead of any extra components and gives it a placeholder sprite named
    /// like the object; the position is local, so with a null parent it is a world position.
    /// </summary>
    static GameObject Sprite2D(string name, Transform parent, Vector3 position, params System.Type[] types)
    {
        GameObject go = Obj(name, parent, new[] { typeof(SpriteRenderer) }.Concat(types));
        go.transform.localPosition = position;
        go.GetComponent<SpriteRenderer>().sprite = Spr(name);
        return go;
    }

    /// <summary>
    /// Returns a new array with a's types followed by b's, so a builder can put its fixed
    /// components ahead of the ones its caller passes.
    /// </summary>
    static System.Type[] Concat(this System.Type[] a, params System.Type[] b) { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(a, b)); }

    static ParticleSystem Particles(string name, Transform parent)
    {
        return Obj(name, parent, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
    }

    /// <summary>
    /// A null prefab leaves pooledObject null, and ObjectPoolerSimple.Start makes no copies for
    /// that entry. Growth is capped at 200 extra copies, so an amount of 5 allows at most 205
    /// copies in all.
    /// </summary>
    static PooledElement Pooled(GameObject prefab, int amount, bool grow = true, bool ui = false, bool skill = false)
    {
        return new PooledElement { pooledObject = prefab == null ? null : Engine.Prefab(prefab), pooledAmount = amount, isPoolGrow = grow, maxGrowAmount = 200, isUIObject = ui, isSkillElement = skill };
    }

    static void BuildRoom(bool mainRoom)
    {
        SoundsManager sounds = Sounds();

        GameObject camera = Obj("Main Camera", null, typeof(Camera), typeof(Rigidbody2D), typeof(MainCameraShaking));
        camera.tag = "MainCamera";
        // At z -10 the camera sits behind the sprites at z 0, so they fall inside its view.
        camera.transform.position = new Vector3(0, 0, -10);
        // An orthographic size of 7.5 shows 15 units of height, from y -7.5 to 7.5 with the camera
        // at the origin, so the start room's door at y 7.5 sits on the top edge.
        camera.GetComponent<Camera>().orthographicSize = 7.5f;
        // With no gravity the camera body does not fall, and a drag of 10 makes any velocity given
        // to it die away quickly.
        camera.GetComponent<Rigidbody2D>().gravityScale = 0;
        camera.GetComponent<Rigidbody2D>().drag = 10;

        // All three panels and both full-screen images hang from this one canvas; the death and
        // pause panels are switched off only after their children are built.
        Transform canvas = UI("Front UI Canvas", null, typeof(Canvas)).transform;
        GameObject gameplay = UI("Gameplay UI", canvas);
        GameObject deathUI = UI("Player Death UI", canvas);
        GameObject pauseUI = UI("Pause UI", canvas);
        Image ooc = UI("OOC UI Screen", canvas, typeof(Image), typeof(Animator), typeof(TimeControl)).GetComponent<Image>();
        Image colorScreen = UI("Color UI Screen", canvas, typeof(Image), typeof(Animator)).GetComponent<Image>();

        GameObject inputObject = Obj("Input Manager", null);
        InputManager input = inputObject.AddComponent<InputManager>();
        GameObject managerObject = Obj("Game Manager", null);
        GameManager manager = managerObject.AddComponent<GameManager>();

        // The HUD.
        UIElementsList ui = new UIElementsList();
        ui.joystickMove = UI("Joystick Move", gameplay.transform).transform;
        // Both joysticks are built alike and differ only in the axis names they are given: Move
        // for one, Attack for the other.
        Add<Joystick>(UI("Handle", ui.joystickMove, typeof(Image)), j => { j.horizontalAxisName = "MoveX"; j.verticalAxisName = "MoveY"; });
        ui.joystickAttack = UI("Joystick Attack", gameplay.transform).transform;
        Add<Joystick>(UI("Handle", ui.joystickAttack, typeof(Image)), j => { j.horizontalAxisName = "AttackX"; j.verticalAxisName = "AttackY"; });
        ui.dash = Btn("Dash", gameplay.transform, input, "StartPlayerDash");
        // Sprs names these Dash State 0 to Dash State 8; each count here sets how many frames that
        // indicator has.
        ui.dashStates = Sprs("Dash State", 9);
        ui.attackType = Btn("Attack Type", gameplay.transform, input, "SwitchPlayerTypeAttack");
        ui.spriteAttackTypeSword = Spr("Attack Type Sword");
        ui.spriteAttackTypeMagic = Spr("Attack Type Magic");
        ui.spriteAttackTypeNothing = Spr("Attack Type Nothing");
        ui.pause = Btn("Pause", gameplay.transform, input, "StartPause");
        ui.spritePauseDidntWork = Spr("Pause Didn't Work");
        ui.skill = Btn("Skill", gameplay.transform, input, "StartPlayerSkill");
        ui.skillStates = Sprs("Skill State", 6);
        // The skill button starts on the first of its six state sprites.
        ui.skill.image.sprite = ui.skillStates[0];
        ui.skillReadyEffect = UI("Skill Ready Effect", gameplay.transform);
        ui.skillReadyEffect.SetActive(false);
        ui.passiveSkillSprite = Spr("Passive Skill");
        ui.playerHB = UI("Player HB", gameplay.transform, typeof(Image)).GetComponent<Image>();
        ui.playerHBFistAnim = Anim("Player HB Fist", gameplay.transform);
        ui.playerHBStates = Sprs("Player HB", 9);
        Transform stageTable = UI("Stage Table", gameplay.transform).transform;
        ui.stageTableNumImage = UI("Stage Table Num", stageTable, typeof(Image)).GetComponent<Image>();
        ui.stageTableNums = Sprs("Stage Num", 8);
        ui.stageTableContinueText = Label("Continue Text", stageTable, "continue");
        // A null target adds no click listener; the button is passed on to BuildMainRoom, and the
        // start room builder does not take it.
        Button continueButton = Btn("Continue Button Screen", stageTable, null, null);
        ui.bossHPBar = Anim("Boss HP Bar", gameplay.transform).gameObject;
        ((RectTransform)UI("Health Line", ui.bossHPBar.transform, typeof(Image)).transform).sizeDelta = new Vector2(400, 30);
        Label("Text", ui.bossHPBar.transform);
        ui.playerDialogTable = Anim("Player Dialog Table", gameplay.transform).gameObject;
        Label("Text", ui.playerDialogTable.transform);
        ui.bossDialogTable = Anim("Boss Dialog Table", gameplay.transform).gameObject;
        Label("Text", ui.bossDialogTable.transform);
        // Skip Intro, Restart and Menu call GameManager; the dash, attack type, pause, skill and
        // help buttons call InputManager, each by method name.
        ui.skipIntro = Btn("Skip Intro", gameplay.transform, manager, "SkipIntro");
        ui.help = Btn("Help", gameplay.transform, input, "ShowHelpPointers");
        // BuildStartRoom later reads the pause button through input.UIElements, so this assignment
        // has to come before that call.
        input.UIElements = ui;

        UIButtonWavesList waves = new UIButtonWavesList();
        waves.attackTypeWaveAnim = Anim("Attack Type Wave", gameplay.transform, typeof(Image));
        waves.dashWaveAnim = Anim("Dash Wave", gameplay.transform);
        waves.skillWaveAnim = Anim("Skill Wave", gameplay.transform);
        // The relive and reward waves sit in the death panel, so they appear only while it is
        // shown.
        waves.reliveWaveAnim = Anim("Relive Wave", deathUI.transform);
        waves.rewardWaveAnim = Anim("Reward Wave", deathUI.transform);
        input.UIButtonWaves = waves;

        UIPlayerDeathElementsList death = new UIPlayerDeathElementsList();
        death.deathUIParent = (RectTransform)deathUI.transform;
        death.scoreBar = Anim("Score Bar", deathUI.transform).gameObject;
        death.scoreLine = UI("Score Line", death.scoreBar.transform, typeof(Image)).GetComponent<Image>();
        death.recordLabel = UI("Record Label", deathUI.transform, typeof(Text));
        death.recordLabel.SetActive(false);
        death.stageText = Label("Stage Text", deathUI.transform);
        death.runeBalanceText = Label("Rune Balance Text", deathUI.transform);
        death.scoreText = Label("Score Text", deathUI.transform, "0");
        // The Animator is added through Btn so that the button's own animator property can fill
        // reliveButtonAnim.
        Button relive = Btn("Relive Button", deathUI.transform, input, "PlayerReliveButtonEvent", typeof(Animator));
        death.reliveButtonText = Label("Relive Button Text", relive.transform);
        death.reliveButtonAnim = relive.animator;
        death.showAdButtonAnim = Btn("Show Ad Button", deathUI.transform, input, "ShowRewardedVideo", typeof(Animator)).animator;
        Btn("Restart Button", deathUI.transform, manager, "Restart");
        Btn("Menu Button", deathUI.transform, manager, "ExitToMenu");
        input.UIPlayerDeathElements = death;
        // Resume calls the same StartPause as the HUD pause button.
        Btn("Resume Button", pauseUI.transform, input, "StartPause");
        Btn("Restart Button", pauseUI.transform, manager, "Restart");
        Btn("Menu Button", pauseUI.transform, manager, "ExitToMenu");
        // Hidden only after building, so both panels start closed with their children already in
        // place.
        deathUI.SetActive(false);
        pauseUI.SetActive(false);

        input.damageDisplayColors = new Color32[] { new Color32(200, 200, 200, 255), new Color32(255, 255, 255, 255), new Color32(255, 200, 0, 255), new Color32(255, 60, 0, 255), new Color32(120, 255, 120, 255) };
        input.bossReplies = new[] { "Ты слаб!", "Сгоришь!" };
        input.playerReplies = new[] { "Держись!", "Ещё немного!" };

        // The hero.
        GameObject player = Sprite2D("Player", null, new Vector3(0, -3, 0), typeof(Animator), typeof(Rigidbody2D), typeof(CircleCollider2D));
        player.tag = "Player";
        // The hero sits on layer 9 with gravity off, so it moves only when given velocity.
        player.layer = 9;
        player.GetComponent<Rigidbody2D>().gravityScale = 0;
        player.GetComponent<CircleCollider2D>().radius = 0.3f;
        Particles("Dust", player.transform);
        // The shell collider, with a radius of 0.35, is slightly larger than the body's 0.3, so it
        // is touched just before the body is.
        GameObject shellCollision = Obj("Player Shell Collision", player.transform, typeof(CircleCollider2D));
        shellCollision.tag = "Player Shell Collision";
        shellCollision.GetComponent<CircleCollider2D>().radius = 0.35f;
        GameObject sword = Obj("Sword Damage Area", player.transform, typeof(PolygonCollider2D));
        sword.tag = "Player Sword";
        sword.GetComponent<PolygonCollider2D>().isTrigger = true;
        sword.GetComponent<PolygonCollider2D>().enabled = false;
        // The rectangle is 2 by 1.5, running from x -1 to 1 and y 0 to 1.5 in front of the hero;
        // as a disabled trigger it reports no contacts until StateEntered enables it during a
        // swing.
        sword.GetComponent<PolygonCollider2D>().points = new[] { new Vector2(-1, 0), new Vector2(1, 0), new Vector2(1, 1.5f), new Vector2(-1, 1.5f) };
        Particles("Blood", player.transform);
        Particles("Ultimate Effect Particles", player.transform).gameObject.SetActive(false);
        // The pointer is a child of the spawn point, so switching the spawn point off in the start
        // room also hides the pointer and its sprite.
        GameObject spawnPoint = Obj("Fireballs Spawn Point", player.transform);
        GameObject pointer = Obj("Attack Direction Pointer", spawnPoint.transform);
        pointer.AddComponent<PlayerAttackDirectionPointer>();
        Add<HeroFacingClips>(player, c => { c.attackDirectionPointer = pointer.transform; c.swordDamageArea = sword.transform; });
        spawnPoint.SetActive(mainRoom);
        // The sprite is placed 1.1 units along the pointer's local up axis, which HeroFacingClips
        // aims along the facing.
        Sprite2D("Sprite", pointer.transform, new Vector3(0, 1.1f, 0));
        ParticleSystem verbalRunes = Particles("Verbal Runes", player.transform);
        // The ultimate timer starts hidden and is handed to PlayerUltimateSettings together with
        // the skill button.
        Text ultimateTimer = Label("Ultimate Timer", canvas);
        ultimateTimer.gameObject.SetActive(false);

        Add<Shadow>(player, sh => { sh.darkness = 0.5f; sh.verticleOffset = -0.4f; });
        PlayerController hero = player.AddComponent<PlayerController>();
        hero.playerStartAnimatorController = new RuntimeAnimatorController("Player Start");
        hero.playerAnimatorController = new RuntimeAnimatorController("Player");
        hero.reliveWave = Engine.Prefab(Obj("Relive Wave", null, typeof(Animator), typeof(Destroyer)));
        hero.fireballsSpawnPoint = spawnPoint.transform;
        hero.verbalRunes = verbalRunes;
        Add<PlayerUltimateSettings>(player, u => { u.ultimateUITimer = ultimateTimer; u.skillUIButton = ui.skill; });

        // Sorting comes before the pool, whose copies register their sprites with it.
        GameObject sorting = Obj("Sorting Layers", null);
        ChangingSortingLayers layers = sorting.AddComponent<ChangingSortingLayers>();
        layers.player = player.transform;
        ObjectPoolerSimple pool = Obj("Object Pooler", null).AddComponent<ObjectPoolerSimple>();

        manager.player = player;
        manager.playerGhost = Engine.Prefab(Obj("Player Ghost", null, typeof(Animator), typeof(PlayerGhostController), typeof(SpriteRenderer)));
        manager.OOCUIScreen = ooc;
        manager.colorUIScreen = colorScreen;
        manager.frontUICanvas = canvas;
        manager.inputManager = input;
        manager.maxPlayerHP = 6;
        manager.introDialogPlayerReplies = new[] { "Я пришёл за тобой!", "Пора заканчивать." };
        manager.introDialogBossReplies = new[] { "Глупец!", "Ну попробуй." };
        manager.soundManager = sounds;
        GameObject audioObject = Obj("Room Audio", null);
        // Three snapshots and three music sources share one audio object; the clips run 180, 8 and
        // 60 seconds.
        manager.audios = new Audios
        {
            defaultSnapshot = new AudioMixerSnapshot("Default"),
            pauseSnapshot = new AudioMixerSnapshot("Pause"),
            defeatSnapshot = new AudioMixerSnapshot("Defeat"),
            backgroundMusic = Audio("Background Music", audioObject.transform, Clip("Battle Music", 180f)),
            introMusic = Audio("Intro Music", audioObject.transform, Clip("Intro Music", 8f)),
            finalMusic = Audio("Final Music", audioObject.transform, Clip("Final Music", 60f))
        };

        // The order of adds sets each entry's index for GetPooledObject: the fireball is entry 0
        // in both rooms, and in the start room the damage text is entry 1.
        List<PooledElement> elements = new List<PooledElement>();
        elements.Add(Pooled(FireballPrefab(), 5));
        if (mainRoom)
        {
            BuildMainRoom(manager, input, hero, layers, elements, canvas, continueButton);
        }
        else
        {
            // The damage text is a UI entry, so the pooler places its copies under the first
            // Canvas it finds rather than under itself.
            elements.Add(Pooled(DamageTextPrefab(), 5, true, true));
            BuildStartRoom(manager, input, hero, layers, canvas);
        }
        // Both branches have added their entries by now; the pool's Start reads this same list
        // object.
        pool.pooledElements = elements;
    }

    // What the hero's animation clips switch besides the state: the sword's damage area lives only in a swing.
    public static void StateEntered(Animator animator, string state)
    {
        // Only the hero carries a PlayerController, so other animators pass through untouched.
        PlayerController hero = animator.GetComponent<PlayerController>();
        // The child is found by the name BuildRoom gives it, so that name must stay. A state such
        // as Sword Attack Up turns the area on, and any other state, such as Idle, turns it off,
        // so leaving a swing always disables it.
        if (hero != null) hero.transform.Find("Sword Damage Area").GetComponent<PolygonCollider2D>().enabled = state.StartsWith("Sword Attack");
    }

    static GameObject FireballPrefab()
    {
        GameObject fireball = Sprite2D("Player Fireball", null, Vector3.zero, typeof(Rigidbody2D), typeof(Animator), typeof(CircleCollider2D));
        fireball.GetComponent<Rigidbody2D>().gravityScale = 0;
        // As a trigger of radius 0.2 the fireball reports overlaps without pushing what it
        // touches.
        fireball.GetComponent<CircleCollider2D>().isTrigger = true;
        fireball.GetComponent<CircleCollider2D>().radius = 0.2f;
        Add<FireballController>(fireball, f => f.speed = 10f);
        fireball.AddComponent<ChangingSortLayerObject>();
        Add<Destroyer>(fireball, d => d.isPooledObject = true);
        return fireball;
    }

    static GameObject DamageTextPrefab()
    {
        GameObject text = UI("Damage Text", null, typeof(Text), typeof(Animator));
        Add<Destroyer>(text, d => d.isPooledObject = true);
        return text;
    }

    static void BuildStartRoom(GameManager manager, InputManager input, PlayerController hero, ChangingSortingLayers layers, Transform canvas)
    {
        // In this room pause is disabled and shows its failure sprite; this reads
        // input.UIElements, which BuildRoom has already filled.
        input.UIElements.pause.interactable = false;
        input.UIElements.pause.image.sprite = input.UIElements.spritePauseDidntWork;

        GameObject strokesObject = Obj("Help Strokes", null);
        StartRoomHelpStrokes strokes = strokesObject.AddComponent<StartRoomHelpStrokes>();
        strokes.gameManager = manager;
        strokes.chestStroke = Anim("Chest Stroke", strokesObject.transform);
        strokes.dummyStroke = Anim("Dummy Stroke", strokesObject.transform);
        strokes.skeletonStroke = Anim("Skeleton Stroke", strokesObject.transform);
        strokes.doorStroke = Anim("Door Stroke", strokesObject.transform);
        // All four strokes start hidden.
        foreach (Animator stroke in new[] { strokes.chestStroke, strokes.dummyStroke, strokes.skeletonStroke, strokes.doorStroke }) stroke.gameObject.SetActive(false);
        input.helpStrokesController = strokes;
        input.helpPointersForStartRoom = Anim("Help Pointers", canvas);
        Btn("Hide Help Pointers", input.helpPointersForStartRoom.transform, input, "HideHelpPointers");

        // The Animator sits on the parent at (3, 1), while the body child carries the collider,
        // the Enemy tag and the controller.
        GameObject dummyParent = Obj("Dummy", null, typeof(Animator));
        dummyParent.transform.position = new Vector3(3, 1, 0);
        GameObject dummyBody = Sprite2D("Dummy Body", dummyParent.transform, Vector3.zero, typeof(Animator), typeof(CircleCollider2D));
        dummyBody.tag = "Enemy";
        dummyBody.GetComponent<CircleCollider2D>().radius = 0.5f;
        DummyController dummy = Add<DummyController>(dummyBody, d => { d.dust = Particles("Dust", dummyBody.transform); d.helpStrokesController = strokes; });
        manager.dummy = dummy;
        // Both values are 30000, so the boss health fields start full in this room.
        manager.maxBossHP = 30000;
        manager.bossHP = 30000;
        // The dummy body fills the sorting component's boss slot.
        layers.boss = dummyBody.transform;

        GameObject chest = Sprite2D("Chest", null, new Vector3(-4, 1, 0), typeof(Animator));
        // The chest's runes start playing as soon as the room is built.
        Particles("Runes", chest.transform).Play();
        Add<ChestController>(chest, c => c.helpStrokesController = strokes);

        Animator table = Anim("Skeleton Table", canvas);
        SkeletonTable skeletonTable = Add<SkeletonTable>(table.gameObject, t =>
        {
            // Two topics, two texts and two icons, listed in the same order.
            t.topics = new[] { "Рывок", "Магия" };
            t.textes = new[] { "Рывок делает тебя неуязвимым.", "Магия бьёт издалека." };
            t.icons = Sprs("Skeleton Icon", 2);
            t.tableTopic = Label("Topic", table.transform);
            t.tableText = Label("Text", table.transform);
            t.iconImage = UI("Icon", table.transform, typeof(Image)).GetComponent<Image>();
            t.inputManager = input;
        });
        Btn("Close Button", table.transform, skeletonTable, "ChangeInfo");
        GameObject skeleton = Sprite2D("Skeleton", null, new Vector3(4, -4, 0));
        Add<SkeletonController>(skeleton, s => { s.player = hero.gameObject; s.skeletonPhraseText = table; s.helpStrokesController = strokes; });

        // At y 7.5 the door sits on the camera's top edge, and its transition point 0.5 below lies
        // at world y 7.
        GameObject doorObject = Sprite2D("Door", null, new Vector3(0, 7.5f, 0), typeof(Animator));
        DoorController door = doorObject.AddComponent<DoorController>();
        door.transitionToNextLevel = Obj("Transition Point", doorObject.transform).transform;
        door.transitionToNextLevel.localPosition = new Vector3(0, -0.5f, 0);
        door.screenDarkness = UI("Screen Darkness", canvas, typeof(Image), typeof(Animator)).GetComponent<Image>();
        door.inputManager = input;
        // In door space the walls sit at x ±1.5, the lamps at x ±1 and y 1, and the lights at x ±1
        // and y 0.5.
        door.RightWall = Sprite2D("Right Wall", doorObject.transform, new Vector3(1.5f, 0, 0), typeof(SettingSortingLayer)).GetComponent<SpriteRenderer>();
        door.LeftWall = Sprite2D("Left Wall", doorObject.transform, new Vector3(-1.5f, 0, 0), typeof(SettingSortingLayer)).GetComponent<SpriteRenderer>();
        door.RightLamp = Sprite2D("Right Lamp", doorObject.transform, new Vector3(1, 1, 0), typeof(Animator)).GetComponent<SpriteRenderer>();
        door.LeftLamp = Sprite2D("Left Lamp", doorObject.transform, new Vector3(-1, 1, 0), typeof(Animator)).GetComponent<SpriteRenderer>();
        door.RightLight = Sprite2D("Right Light", doorObject.transform, new Vector3(1, 0.5f, 0)).GetComponent<SpriteRenderer>();
        door.LeftLight = Sprite2D("Left Light", doorObject.transform, new Vector3(-1, 0.5f, 0)).GetComponent<SpriteRenderer>();
        GameObject roomAudio = Obj("Start Room Audio", null);
        // The music source starts playing before its object is passed to Engine.Prefab.
        Audio("Default Background Music", roomAudio.transform, Clip("Start Room Music", 120f)).Play();
        door.startRoomAudio = Engine.Prefab(roomAudio);
        door.helpStrokesController = strokes;
    }
}

// What the hero's clips do each frame besides the state: they turn the attack direction pointer and the
// sword's damage area with the facing (the Animator's Velocity X and Y), as FireballController turns a fireball.
public class HeroFacingClips : MonoBehaviour
{
    public Transform attackDirectionPointer;
    public Transform swordDamageArea;

    void LateUpdate()
    {
        Animator animator = GetComponent<Animator>();
        // The facing is read from the Animator floats, so it follows whatever was last written to
        // Velocity X and Y.
        Vector2 facing = new Vector2(animator.GetFloat("Velocity X"), animator.GetFloat("Velocity Y"));
        // A zero facing, as when standing still, keeps the last rotation instead of snapping to an
        // angle.
        if (facing == Vector2.zero) return;
        // Atan2 gives the angle from the +x axis, and subtracting 90 turns the pointer's local up
        // onto it. Facing (1, 0) gives 0 - 90 = -90 degrees, which aims up at +x; facing (0, 1)
        // gives 90 - 90 = 0.
        attackDirectionPointer.rotation = Quaternion.Euler(0, 0, Mathf.Atan2(facing.y, facing.x) * Mathf.Rad2Deg - 90f);
        // The sword area copies the same world rotation, so the swing lands where the pointer
        // aims.
        swordDamageArea.rotation = attackDirectionPointer.rotation;
    }
}
