/*
 * Fills the boss fight scene around objects the caller passes in. The camera gets following and
 * sizing, the skill settings are generated from a name table, the arena is walled in, and the boss
 * is built with its introduction, stun timer and shell spawn points. Debug buttons, the final
 * titles and a cursor come next. Then each effect the skills spawn is made and appended to the
 * caller's pool list in a fixed order, and scripts fetch those effects by index, so an effect's
 * array position, not its name, ties it to its user. The hero, the boss and the camera follower
 * start disabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The boss fight: the boss and its introduction, the arena, the skills' settings and the pool of their effects.
public static partial class Scenes
{
    /// <summary>
    /// In each row the first word is the skill's name and the rest are its parameter names;
    /// BuildMainRoom passes each parameter name through SkillParameter to get its values.
    /// </summary>
    static readonly string[][] SkillParameterNames =
    {
        new[] { "Astral Funnel", "Funnel Anim Speed", "Boss Anim Speed" },
        new[] { "Blow To Floor", "Wave Anim Speed", "Boss Anim Speed", "Boss Move Speed" },
        new[] { "Cast 3 Small Shells", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Cast Big Fireball", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Cast Small Fireball", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Fire Arrows", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Fire Arrows Turn", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Fireballs Turn", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Slugger Sphere", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Spiral Shells Turn", "Shell Move Speed", "Boss Anim Speed" },
        new[] { "Create Damage Area", "Random Offset", "Falling Shell Move Speed" },
        new[] { "Death Ray", "Ray Rotation Speed", "Change Rotation Side Time" },
        new[] { "Divided Totem", "Shell Move Speed", "Totem Anim Speed" },
        new[] { "Familyar Calling", "Fire Atronah Move Speed", "Astral Atronah Move Speed", "Flora Atronah Move Speed", "Astral Atronah Shell Move Speed" },
        new[] { "Fire Barrier", "Fire Spawn Delay", "Boss Anim Speed" },
        new[] { "Fire Wall With Empty Part", "Walls Spawn Delay", "Wall Move Speed" },
        new[] { "Idle", "Duration" },
        new[] { "Meteor Rain", "Meteors Spawn Delay", "Meteor Move Speed" },
        new[] { "Peaks Wall", "Peaks Spawn Delay" },
        new[] { "Play Animation", "Boss Anim Speed" },
        new[] { "Run", "Boss Running Acceleration" },
        new[] { "Slowing Puddle", "Shell Move Speed" },
        new[] { "Volcanic Rune", "Shell Move Speed" },
        new[] { "Walk", "Boss Move Speed" }
    };

    // Start and end values by the parameter's kind: speeds grow with the stage, delays and durations shrink.
    static Parameter SkillParameter(string name)
    {
        // Branch order matters: "Astral Atronah Shell Move Speed" hits the Shell Move Speed branch
        // and gets 6 to 9, not the atronah 3 to 4.5; "Change Rotation Side Time" gets 0.5 to 0.25;
        // "Boss Anim Speed" and the other anim speeds fall to the default 1 to 1.5.
        float start = 1f, end = 1.5f;
        if (name.Contains("Shell Move Speed") || name == "Meteor Move Speed" || name == "Falling Shell Move Speed") { start = 6f; end = 9f; }
        else if (name.Contains("Atronah Move Speed") || name == "Boss Move Speed" || name == "Wall Move Speed") { start = 3f; end = 4.5f; }
        else if (name == "Ray Rotation Speed") { start = 30f; end = 60f; }
        else if (name == "Random Offset") { start = 1f; end = 2f; }
        else if (name == "Boss Running Acceleration") { start = 3f; end = 4f; }
        else if (name.Contains("Delay") || name.Contains("Time")) { start = 0.5f; end = 0.25f; }
        else if (name == "Duration") { start = 1.5f; end = 0.8f; }
        return new Parameter { Name = name, StartValue = start, EndValue = end };
    }

    static GameObject Effect(string name, params System.Type[] types)
    {
        // Every effect gets an Animator ahead of the extra types, and its Destroyer is set to
        // pooled mode.
        GameObject go = Sprite2D(name, null, Vector3.zero, new[] { typeof(Animator) }.Concat(types));
        Add<Destroyer>(go, d => d.isPooledObject = true);
        return go;
    }

    static T Trigger<T>(GameObject go, float size) where T : Collider2D
    {
        // size becomes a circle's radius or a square box's side; other collider types only get
        // isTrigger. The cast goes through Collider2D because C# will not convert a type parameter
        // straight to a class derived from its constraint.
        T collider = go.AddComponent<T>();
        collider.isTrigger = true;
        if (collider is CircleCollider2D) ((CircleCollider2D)(Collider2D)collider).radius = size;
        if (collider is BoxCollider2D) ((BoxCollider2D)(Collider2D)collider).size = new Vector2(size, size);
        return collider;
    }

    static GameObject Shell(string name, float speed, PlayerSwordInteractionMode sword, bool reflectsFromWalls = false)
    {
        GameObject shell = Effect(name, typeof(Rigidbody2D));
        Trigger<CircleCollider2D>(shell, 0.25f);
        // Every shell deals 1 damage; only shells that bounce off walls get a limit of 3 bounces,
        // and the rest get 0.
        Add<StdEnemyShell>(shell, s => { s.speed = speed; s.damage = 1; s.hitEnemy = true; s.swordInteractionMode = sword; s.isReflectedFromWalls = reflectsFromWalls; s.maxNumberOfWallReflections = reflectsFromWalls ? 3 : 0; });
        return shell;
    }

    static GameObject Atronah<T>(string name) where T : Enemy
    {
        GameObject atronah = Effect(name, typeof(Rigidbody2D));
        atronah.tag = "Enemy";
        Trigger<CircleCollider2D>(atronah, 0.4f);
        if (typeof(T) == typeof(FloraAtronahController)) Particles("Healing Stream", atronah.transform);
        MiniHealthBar bar = Obj("Mini Health Bar", atronah.transform, typeof(MiniHealthBar)).GetComponent<MiniHealthBar>();
        bar.normalHeart = Spr("Heart");
        bar.brokenHeart = Spr("Broken Heart");
        // Heart i sits at x = i * 0.3 - 0.6, so the three hearts are at -0.3, 0 and 0.3, 0.8 above
        // the atronah, one for each of its 3 health points.
        bar.healthSprites = Enumerable.Range(1, 3).Select(i => Sprite2D("Heart " + i, bar.transform, new Vector3(i * 0.3f - 0.6f, 0.8f, 0)).GetComponent<SpriteRenderer>()).ToArray();
        T controller = atronah.AddComponent<T>();
        controller.maxHealthPoints = 3;
        // Set by reflection, so each atronah type must declare a public instance field named
        // miniHB.
        typeof(T).GetField("miniHB").SetValue(controller, bar);
        return atronah;
    }

    static void BuildMainRoom(GameManager manager, InputManager input, PlayerController hero, ChangingSortingLayers layers, List<PooledElement> elements, Transform canvas, Button continueButton)
    {
        // The hero starts with its controller off but with canAttack already set.
        hero.enabled = false;
        hero.canAttack = true;
        GameObject camera = Camera.main.gameObject;
        Add<SetCameraSize>(camera, c => c.useSetting = true);
        CameraFollow follow = Add<CameraFollow>(camera, c =>
        {
            // The chained assignment gives all four camera moves the same 30 steps.
            c.stepsCountDeath = c.stepsCountPause = c.stepsCountCinematic = c.stepsCountFinal = 30;
            c.cinematicCameraPosition = new Vector2(0, 1);
            c.finalCameraPosition = new Vector2(0, -0.5f);
            c.deathEndPauseCameraSize = 4f;
        });
        follow.enabled = false;
        manager.cameraFollow = follow;
        manager.maxBossHP = 100000;

        GameObject titleObject = Anim("Inform Title", canvas).gameObject;
        follow.informTitleManager = titleObject.AddComponent<InformTitleManager>();
        Label("Stage Inform", titleObject.transform);
        // The continue button the caller passes in is wired to resume through the inform title
        // manager.
        continueButton.onClick.AddPersistentListener(follow.informTitleManager, "ContinueGame");

        GameObject settingsObject = Obj("Skills Settings", null);
        // Every row of SkillParameterNames becomes one SkillParameters entry, in table order.
        Add<SkillsSettings>(settingsObject, s => s.Skills = SkillParameterNames.Select(p => new SkillParameters { Name = p[0], Parameters = p.Skip(1).Select(SkillParameter).ToList() }).ToList());

        GameObject pictograph = Obj("Pictograph", null);
        PictographController pictographController = pictograph.AddComponent<PictographController>();
        // Rune i sits at x = i - 4.5, so the eight runes span -3.5 to 3.5 at height 4.5.
        for (int i = 1; i <= 8; i++) Sprite2D("Rune " + i, pictograph.transform, new Vector3(i - 4.5f, 4.5f, 0), typeof(Animator));
        // The first child is Rune 1, the first one created under the pictograph.
        pictographController.selectedRuneAnim = pictograph.transform.GetChild(0).GetComponent<Animator>();

        foreach (string wall in new[] { "Wall Left", "Wall Right", "Wall Top", "Wall Bottom" })
        {
            GameObject w = Obj(wall, null, typeof(BoxCollider2D));
            w.tag = "Wall";
            w.layer = 9;
            bool side = wall == "Wall Left" || wall == "Wall Right";
            // The side walls stand at x = ±6.5 and y = -1.5, and at 14 high they span y -8.5 to
            // 5.5; the top and bottom walls lie at y 5 and -7.5, 14 wide from x -7 to 7.
            w.transform.position = side ? new Vector3(wall == "Wall Left" ? -6.5f : 6.5f, -1.5f, 0) : new Vector3(0, wall == "Wall Top" ? 5f : -7.5f, 0);
            w.GetComponent<BoxCollider2D>().size = side ? new Vector2(1, 14) : new Vector2(14, 1);
        }

        GameObject uiRoot = Obj("UI", null);
        uiRoot.tag = "UI";
        UI("Stage UI", Obj("UI Canvas", uiRoot.transform, typeof(Canvas)).transform);

        // The boss.
        GameObject bossObject = Sprite2D("Boss", null, new Vector3(0, 2, 0), typeof(Animator), typeof(Rigidbody2D), typeof(BoxCollider2D));
        bossObject.tag = "Enemy";
        // With zero gravity the boss's body does not fall.
        bossObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        bossObject.GetComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.6f);
        Particles("Verbal Runes", bossObject.transform);
        Particles("Blood", bossObject.transform);
        Particles("Dust", bossObject.transform);
        Transform spawns = Obj("Spawn Points", bossObject.transform).transform;
        // The four spawn points sit 0.9 from the boss's centre, one on each side.
        Obj("Up Shell Spawn Point", spawns).transform.localPosition = new Vector3(0, 0.9f, 0);
        Obj("Down Shell Spawn Point", spawns).transform.localPosition = new Vector3(0, -0.9f, 0);
        Obj("Left Shell Spawn Point", spawns).transform.localPosition = new Vector3(-0.9f, 0, 0);
        Obj("Right Shell Spawn Point", spawns).transform.localPosition = new Vector3(0.9f, 0, 0);
        Text stunTimer = Label("Stun Timer", canvas);
        // The stun timer lives on the front canvas and starts hidden.
        stunTimer.gameObject.SetActive(false);

        Add<Shadow>(bossObject, sh => { sh.darkness = 0.5f; sh.verticleOffset = -0.8f; });
        BossController boss = bossObject.AddComponent<BossController>();
        boss.enabled = false;
        boss.bossStartAnimatorController = new RuntimeAnimatorController("Boss Start");
        boss.bossAnimatorController = new RuntimeAnimatorController("Boss");
        boss.bossChangeStageController = new RuntimeAnimatorController("Boss Change Stage");
        boss.bossFinalController = new RuntimeAnimatorController("Boss Final");
        boss.splitEffect = Obj("Split Effect", bossObject.transform, typeof(Animator));
        boss.moveSpeed = 3f;
        boss.stunTimerUIText = stunTimer;
        // The stage order starts empty; the alternatives below are three strings that each hold
        // the digits 1 to 8 exactly once.
        boss.stagesOrder = new int[0];
        boss.newbsStageOrders = new[] { "12345678", "21436587", "81726354" };

        BossIntroduction intro = bossObject.AddComponent<BossIntroduction>();
        intro.backgroundAnim = Obj("Background", null, typeof(Animator), typeof(SpriteRenderer)).GetComponent<Animator>();
        intro.informTitle = titleObject.GetComponent<Animator>();
        intro.sortLayersManager = layers;
        intro.frontCanvas = canvas.GetComponent<Canvas>();
        // These introduction pieces become prefabs through Engine.Prefab; the boss split effect is
        // the one kept as an object in the scene.
        intro.vsScreen = Engine.Prefab(UI("VS Screen", null, typeof(Animator), typeof(Image)));
        intro.finalFlash = Engine.Prefab(UI("Final Flash", null, typeof(Animator), typeof(Image)));
        intro.changeStateDestroingSkillsWave = Engine.Prefab(Sprite2D("Skills Destroing Wave", null, Vector3.zero, typeof(Animator), typeof(SkillsDestroingWave), typeof(Destroyer)));
        intro.bossSplitEffect = Obj("Boss Split Effect", null, typeof(Animator));
        intro.finalMagicWave = Engine.Prefab(Sprite2D("Final Magic Wave", null, Vector3.zero, typeof(Animator)));
        intro.finalUltimateEffect = Engine.Prefab(Sprite2D("Final Ultimate Effect", null, Vector3.zero, typeof(Animator)));

        manager.boss = boss;
        layers.boss = bossObject.transform;
        // A second reward window, separate from the menu's, is built for the input manager.
        input.rewardWindow = RewardWindowPrefab().transform;

        // Debug tools and the final titles.
        GameObject cheats = UI("Cheats", canvas);
        // The buttons built next call methods on the CheatingManager and TimeControl components
        // added here.
        CheatingManager cheating = Add<CheatingManager>(cheats.gameObject, c => c.gameManager = manager);
        TimeControl time = cheats.AddComponent<TimeControl>();
        Btn("Kill Player", cheats.transform, cheating, "KillPlayer");
        Btn("Godlike", cheats.transform, cheating, "MakePlayerGodlike");
        Btn("Add Money", cheats.transform, cheating, "AddMoney");
        Btn("Stop Time", cheats.transform, time, "StopTime");
        Btn("Normal Speed", cheats.transform, time, "SetNormalTimeSpeed");
        Add<FPSDisplay>(cheats.gameObject, f => f.textDisplay = Label("FPS Text", cheats.transform));
        Add<CustomizeCursor>(Obj("Cursor", null), c => c.cursorTexture = new Texture2D(32, 32) { name = "Cursor" });
        GameObject titles = UI("Final Titles", null, typeof(Animator), typeof(TransitionToStartRoom));
        Add<FinalTitlesCreator>(UI("Final Titles Creator", canvas), f => f.titles = Engine.Prefab(titles));
        Obj("Final Level Loader", null, typeof(FinalLevelLoader));

        GameObject stunSphere = Effect("Stun Sphere", typeof(Rigidbody2D), typeof(StunSphere));
        Trigger<CircleCollider2D>(stunSphere, 0.3f);
        // The stun sphere is made into a prefab here; the stun ray below takes it as its
        // stunSphere.
        Engine.Prefab(stunSphere);

        // The pool, by the indexes the scripts take.
        GameObject flameTile = Effect("Flame Tile", typeof(FlameTileController), typeof(DamageSoild));
        flameTile.GetComponent<FlameTileController>().burningTime = 3f;
        Trigger<BoxCollider2D>(flameTile, 0.8f);
        GameObject meteor = Obj("Meteor", null, typeof(BossMeteorController));
        GameObject meteorShell = Effect("Meteor Shell", typeof(Rigidbody2D), typeof(Mover), typeof(DamageSoild));
        // The moving, damaging shell is a child of the meteor, and the Aim sprite is its sibling.
        meteorShell.transform.SetParent(meteor.transform, false);
        meteorShell.GetComponent<Mover>().direction = Vector3.down;
        meteorShell.GetComponent<Destroyer>().isPooledObject = true;
        Trigger<CircleCollider2D>(meteorShell, 0.5f);
        Sprite2D("Aim", meteor.transform, Vector3.zero);
        GameObject rune = Effect("Volcanic Rune", typeof(VolcanicRuneController));
        // The rune's trigger collider starts switched off.
        Trigger<CircleCollider2D>(rune, 0.6f).enabled = false;
        GameObject runeShell = Effect("Volcanic Rune Shell", typeof(Rigidbody2D), typeof(VolcanicRuneShellController));
        GameObject deathRay = Obj("Death Ray", null);
        GameObject raySprite = Effect("Ray Sprite");
        raySprite.transform.SetParent(deathRay.transform, false);
        raySprite.GetComponent<SpriteRenderer>().material = new Material("Death Ray");
        Particles("Boiling Plasma", deathRay.transform);
        Add<DeathRayController>(deathRay, d => { d.deathRaySpriteLength = 20f; d.deathRaySpriteOffset = 1f; d.notDamageDuration = 1f; });
        GameObject stunRay = Effect("Stun Ray", typeof(PlyaerUltimateEffect));
        stunRay.GetComponent<PlyaerUltimateEffect>().stunSphere = stunSphere;
        GameObject totem = Effect("Divided Totem", typeof(DividedTotem));
        // All three shot spawn points share the local position (0, 0.5).
        foreach (string point in new[] { "First Shot Spawn Point", "Second Shot Spawn Point", "Third Shot Spawn Point" }) Obj(point, totem.transform).transform.localPosition = new Vector3(0, 0.5f, 0);
        GameObject obstacle = Obj("Obstacle Meteor", null);
        GameObject fall = Obj("Fall", obstacle.transform, typeof(Animator), typeof(ObstacleMeteorFallSpriteSetter));
        Add<Destroyer>(fall, d => d.isPooledObject = true);
        GameObject stone = Sprite2D("Stone", fall.transform, Vector3.zero);
        // The obstacle keeps 3 health points and three sets of three stone sprites.
        Add<ObstacleMeteorDestroyer>(Obj("Destroyer", fall.transform), o =>
        {
            o.maxHealthPoints = 3;
            o.stone = stone.GetComponent<SpriteRenderer>();
            o.destructionStates1 = Sprs("Stone 1", 3);
            o.destructionStates2 = Sprs("Stone 2", 3);
            o.destructionStates3 = Sprs("Stone 3", 3);
        });
        GameObject damageArea = Obj("Falling Damage Area", null, typeof(DamageFireCircleArea));
        damageArea.GetComponent<DamageFireCircleArea>().existenseTime = 3f;
        Trigger<CircleCollider2D>(Obj("Damage Area", damageArea.transform, typeof(DamageArea)), 1f);
        GameObject fallingShell = Sprite2D("Falling Shell", damageArea.transform, Vector3.zero, typeof(Mover), typeof(Rigidbody2D));
        fallingShell.GetComponent<Mover>().direction = Vector3.down;
        // A kinematic body is moved by the Mover rather than by physics forces.
        fallingShell.GetComponent<Rigidbody2D>().isKinematic = true;
        GameObject puddle = Effect("Slowing Puddle", typeof(SlowingPuddle));
        Trigger<CircleCollider2D>(puddle, 1f);
        GameObject puddleParticles = Particles("Slow Particles", puddle.transform).gameObject;
        // The slow particles start inactive; the puddle receives their transform.
        puddleParticles.SetActive(false);
        puddle.GetComponent<SlowingPuddle>().particles = puddleParticles.transform;
        GameObject puddleShell = Effect("Slowing Puddle Shell", typeof(Rigidbody2D), typeof(VolcanicRuneShellController));
        // Index 24 is where the slowing puddle goes in the array below, so this shell's pool index
        // points at the puddle.
        puddleShell.GetComponent<VolcanicRuneShellController>().idxOfCreatingPrefabInPoolManager = 24;
        GameObject fireWall = Effect("Fire Wall", typeof(Rigidbody2D), typeof(Mover), typeof(FireWallWithEmptyPartDestroyer), typeof(DamageSoild));
        fireWall.GetComponent<Mover>().direction = Vector3.down;
        Trigger<BoxCollider2D>(fireWall, 1f);
        GameObject aura = Effect("Run Damage Aura", typeof(DamageArea));
        Trigger<CircleCollider2D>(aura, 1.2f);

        // Index 0 is never used because the loop starts at 1; indexes 22, 27 and 32 stay null, and
        // index 10 is filled in the loop.
        GameObject[] prefabs = new GameObject[35];
        prefabs[1] = Shell("Small Fireball", 6f, PlayerSwordInteractionMode.Reflection);
        prefabs[2] = Shell("Big Fireball", 5f, PlayerSwordInteractionMode.Destruction);
        prefabs[3] = Shell("Fire Arrow", 8f, PlayerSwordInteractionMode.Destruction);
        prefabs[4] = Effect("Small Explosion");
        prefabs[5] = Effect("Astral Funnel", typeof(SpringJoint2D), typeof(AstralFunnelController));
        prefabs[5].GetComponent<SpringJoint2D>().enabled = false;
        prefabs[6] = flameTile;
        prefabs[7] = meteor;
        prefabs[8] = rune;
        prefabs[9] = runeShell;
        prefabs[11] = Atronah<FireAtronahController>("Fire Atronah");
        prefabs[12] = Atronah<AstralAtronahController>("Astral Atronah");
        prefabs[13] = Atronah<FloraAtronahController>("Flora Atronah");
        prefabs[14] = Effect("Impact Wave");
        prefabs[15] = deathRay;
        prefabs[16] = stunRay;
        prefabs[17] = Effect("Ultimate Effect");
        prefabs[18] = Effect("Heal Ray", typeof(HealRayUltimate));
        prefabs[19] = Shell("Slugger Sphere", 5f, PlayerSwordInteractionMode.Reflection, true);
        prefabs[20] = totem;
        prefabs[21] = obstacle;
        prefabs[23] = damageArea;
        prefabs[24] = puddle;
        prefabs[25] = puddleShell;
        prefabs[26] = fireWall;
        prefabs[28] = Effect("Fire On Perimeter", typeof(DamageSoild));
        prefabs[29] = Effect("Skull", typeof(DamageSoild));
        prefabs[30] = Effect("Skull Line", typeof(DamageSoild));
        prefabs[31] = aura;
        prefabs[33] = Shell("Spiral Shell", 6f, PlayerSwordInteractionMode.Destruction);
        prefabs[34] = Effect("Peak", typeof(DamageSoild));
        // These effects have no collider of their own, so the box triggers are added once they are
        // in the array.
        foreach (int i in new[] { 28, 29, 30, 34 }) Trigger<BoxCollider2D>(prefabs[i], 0.8f);

        // Each index from 1 to 34 appends exactly one element, so list order follows the indexes.
        // Index 10 is the damage text with a count of 8. The null gaps get a count of 0, and every
        // other prefab gets 3. The last argument is false only for index 4 and for 14 to 18.
        for (int i = 1; i < prefabs.Length; i++)
        {
            if (i == 10) elements.Add(Pooled(DamageTextPrefab(), 8, true, true));
            else elements.Add(Pooled(prefabs[i], prefabs[i] == null ? 0 : 3, true, false, i != 4 && (i < 14 || i > 18)));
        }
    }
}
