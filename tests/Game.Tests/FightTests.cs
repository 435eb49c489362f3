/*
 * Runs fight scenes through a Session, whose script commands passed to Type advance time, fire
 * animation events, drag and click controls. Each test starts a fight with MainRoomTests.Fight, or
 * with WithUltimate when an ultimate is chosen first. It then spawns pooled hazards near the hero
 * with Spawn and checks hit points, invulnerability, sprite names, speeds, boss stun and the
 * effects of each ultimate. All six tests end with NoErrors.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    /// <summary>
    /// Takes pool entry index from the pooler named Object Pooler, places it and turns it angle
    /// degrees about z, and activates it only after that, so it is already at its place when it
    /// comes alive.
    /// </summary>
    public static GameObject Spawn(Session s, int index, Vector3 position, float angle = 0)
    {
        GameObject ob = s.Get<ObjectPoolerSimple>("Object Pooler").GetPooledObject(index);
        ob.transform.position = position;
        ob.transform.rotation = Quaternion.Euler(0, 0, angle);
        ob.SetActive(true);
        return ob;
    }

    static Vector3 HeroAt(Session s) { return s.Find("Player").transform.position; }

    [Fact]
    public void R4_ShellsAreasRaysAndAtronahsHurtTheHero()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        // A shell 2.5 above the hero, turned 180 degrees, hits within half a second: HP goes from
        // 5 to 4, and the hero is invulnerable and tinted grey for a while.
        Spawn(s, 1, HeroAt(s) + new Vector3(0, 2.5f, 0), 180);
        s.Type("wait 0.5");
        Assert.Equal(4, manager.playerHP);
        Assert.Equal("Player HB 4", s.Get<Image>("Player HB").sprite.name);
        Assert.True(manager.playerIsInvulnerable);
        Assert.Equal((Color)new Color32(200, 200, 200, 255), s.Get<SpriteRenderer>("Player").color);
        // Two seconds let the invulnerability run out, so the next hazard can hurt again.
        s.Type("wait 2");
        Assert.False(manager.playerIsInvulnerable);

        Spawn(s, 31, HeroAt(s));
        s.Type("wait 0.1");
        Assert.Equal(3, manager.playerHP);
        s.Type("wait 2");
        Spawn(s, 15, HeroAt(s) + new Vector3(0, -2, 0));
        s.Type("wait 1.2");
        Assert.Equal(2, manager.playerHP);
        // The aura and ray clones are ended through their own events before the atronah comes, so
        // the next HP loss, 2 to 1, can come only from the atronah.
        s.Type("wait 2", "event \"Run Damage Aura(Clone)\" DestroyThis", "event \"Death Ray(Clone)/Ray Sprite\" DestroyForParent");
        GameObject atronah = Spawn(s, 11, HeroAt(s) + new Vector3(1, 0, 0));
        s.Type("play \"Fire Atronah(Clone)\" Move", "wait 0.1");
        Assert.Equal(1, manager.playerHP);
        Assert.Contains("Explosion", atronah.GetComponent<Animator>().triggers);
        // HP still 1 two seconds after the explosion shows the atronah hurts only once.
        s.Type("wait 2");
        Assert.Equal(1, manager.playerHP);

        // A hazard spawned at y 30, far from the hero, must run its course without errors.
        Spawn(s, 15, new Vector3(0, 30, 0));
        s.Type("wait 1.2");
        s.NoErrors();
    }

    [Fact]
    public void R4_TheSwordReflectsOrDestroysShellsAndAReflectedShellStunsTheBoss()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        // A downward sword swing started just before a big shell appears 2.3 below the hero hits
        // the shell, and HP stays at 5.
        s.Type("drag \"Joystick Attack/Handle\" 0 -100", "play Player \"Sword Attack 1\"", "wait 0.1");
        GameObject big = Spawn(s, 2, HeroAt(s) + new Vector3(0, -2.3f, 0));
        s.Type("wait 0.2");
        Assert.Contains("Hit", big.GetComponent<Animator>().triggers);
        Assert.Equal(5, manager.playerHP);

        Vector3 boss = s.Find("Boss").transform.position;
        // Set 3.2 left of the boss and swinging right, the hero meets a shell 1.8 to its right;
        // the shell's x velocity must turn positive, back toward the boss.
        s.Find("Player").transform.position = boss - new Vector3(3.2f, 0, 0);
        s.Type("drag \"Joystick Attack/Handle\" 100 0", "wait 0.05", "release \"Joystick Attack/Handle\"");
        GameObject small = Spawn(s, 1, HeroAt(s) + new Vector3(1.8f, 0, 0), 90);
        s.Type("wait 0.05");
        Assert.True(small.GetComponent<Rigidbody2D>().velocity.x > 0);
        s.Type("wait 0.5");
        Assert.True(s.Get<BossController>("Boss").isStunned);
        // Damage is taken from 100000, so a bossHP of 99700 counts as 300 and passes.
        Assert.InRange(100000 - manager.bossHP, 150, 450);
        Assert.True(s.Find("Stun Timer").activeSelf);
        Assert.Equal(5, manager.playerHP);
        s.NoErrors();
    }

    [Fact]
    public void R4_ThePuddleSlowsAndAtronahsDieOrHealTheBoss()
    {
        Session s = MainRoomTests.Fight();
        GameManager manager = s.Get<GameManager>("Game Manager");
        PlayerController hero = s.Get<PlayerController>("Player");
        // Forces the boss into the slowing puddle action; the event then launches the shell, which
        // must land within 1 unit of its aim point.
        s.Get<BossController>("Boss").curBossState.ChoiseOfAction(new bsSlowingPuddle());
        s.Type("event Boss CallSkillAnimationAction");
        VolcanicRuneShellController shell = s.Get<VolcanicRuneShellController>("Slowing Puddle Shell(Clone)");
        s.Type("wait 2");
        Vector3 burst = shell.transform.position;
        Assert.True((burst - shell.aimPos).magnitude < 1);
        s.Type("wait 0.5", "event \"Slowing Puddle Shell(Clone)\" CreateRune");
        Assert.Equal(burst, shell.transform.position);
        Assert.Equal(burst, s.Find("Slowing Puddle(Clone)").transform.position);
        s.Find("Player").transform.position = burst;
        s.Type("wait 0.1");
        // 2.4 is 0.4 of the speed of 6 that comes back once the puddle is ended.
        Assert.Equal(2.4f, hero.defaultSpeed, 3);
        s.Type("event \"Slowing Puddle(Clone)\" DestroyThis");
        Assert.Equal(6f, hero.defaultSpeed, 3);

        GameObject fire = Spawn(s, 11, HeroAt(s) + new Vector3(0, 1.6f, 0));
        // A speed of 0 keeps the atronah 1.6 above the hero, within reach of the sword events.
        fire.GetComponent<FireAtronahController>().moveSpeed = 0;
        s.Type("play \"Fire Atronah(Clone)\" Move");
        // Three rounds of four SwordHit events, twelve hits in all, must kill it and leave a
        // Broken Heart sprite last among its renderers.
        for (int i = 0; i < 3; i++) s.Type("event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "wait 0.05");
        Assert.True(fire.GetComponent<FireAtronahController>().isDead);
        Assert.Equal("Broken Heart", fire.GetComponentsInChildren<SpriteRenderer>().Last().sprite.name);

        // From 50000, the flora atronah must heal the boss by 1000 to 4000 within 1.1 seconds and
        // show a "+ " text from pool entry 10.
        manager.bossHP = 50000;
        GameObject flora = Spawn(s, 13, new Vector3(4, -4, 0));
        s.Type("play \"Flora Atronah(Clone)\" Move", "wait 1.1");
        Assert.InRange(manager.bossHP, 51000, 54000);
        Assert.Contains(s.Get<ObjectPoolerSimple>("Object Pooler").pooledElements[10].pooledObjectsList, o => o.activeSelf && o.GetComponent<Text>().text.StartsWith("+ "));
        s.NoErrors();
    }

    /// <summary>
    /// The ultimate number goes into PlayerPrefs before Fight runs on the new session;
    /// invulnerability keeps hazards from ending the run during the checks.
    /// </summary>
    static Session WithUltimate(int number)
    {
        Session s = new Session();
        PlayerPrefs.SetInt("Choosed Ultimate", number);
        MainRoomTests.Fight(s);
        s.Get<GameManager>("Game Manager").playerIsInvulnerable = true;
        return s;
    }

    [Fact]
    public void R5_TheStunRayChargedByDamage()
    {
        Session s = WithUltimate(1);
        Button skill = s.Get<Button>("Skill");
        GameObject ready = s.Find("Skill Ready Effect");
        Assert.False(skill.interactable);
        Assert.Equal("Skill State 0", skill.image.sprite.name);
        MainRoomTests.HitBoss(s);
        Assert.False(ready.activeSelf);
        // Hits continue, at most 40 more, until the ready effect shows; the skill sprite must go
        // from state 0 to 5 when charged and back to 0 once used.
        for (int i = 0; i < 40 && !ready.activeSelf; i++) MainRoomTests.HitBoss(s);
        s.Type("event Boss TurnOffGameplayButtons", "event Boss EndChangeState");
        Assert.True(skill.interactable);
        Assert.Equal("Skill State 5", skill.image.sprite.name);
        s.Type("click Skill");
        Assert.False(skill.interactable);
        Assert.Equal("Skill State 0", skill.image.sprite.name);
        Assert.True(s.Find("Stun Ray(Clone)").activeSelf);
        Assert.True(s.Find("Relive Wave(Clone)") != null);
        s.Type("event \"Stun Ray(Clone)\" StunBoss", "wait 1");
        Assert.True(s.Get<BossController>("Boss").isStunned);
        s.NoErrors();
    }

    [Fact]
    public void R5_TheOtherUltimates()
    {
        Session s = WithUltimate(2);
        PlayerUltimateSettings settings = s.Get<PlayerUltimateSettings>("Player");
        // Ultimate 2 slows time below a scale of 1 and shows its timer; after 11 more seconds the
        // scale is 1 again.
        settings.AddUltimatePoints(75000);
        s.Type("click Skill", "wait 0.3");
        Assert.True(Time.timeScale < 1f);
        Assert.True(s.Find("Ultimate Timer").activeSelf);
        s.Type("wait 11");
        Assert.Equal(1f, Time.timeScale);

        // Ultimate 3 must switch off an active pooled shell and stun the boss.
        s = WithUltimate(3);
        s.Get<PlayerUltimateSettings>("Player").AddUltimatePoints(55000);
        GameObject shell = s.Get<ObjectPoolerSimple>("Object Pooler").GetPooledObject(1);
        shell.SetActive(true);
        s.Type("click Skill", "event \"Skills Destroing Wave(Clone)\" DestroyPoolingSkillEffects");
        Assert.False(shell.activeSelf);
        Assert.True(s.Get<BossController>("Boss").isStunned);

        s = WithUltimate(5);
        GameManager manager = s.Get<GameManager>("Game Manager");
        manager.playerIsInvulnerable = false;
        s.Type("click \"Kill Player\"");
        // Ultimate 5 heals by one point, so HP set to 3 becomes 4 after the HealPlayer event.
        manager.playerHP = 3;
        s.Get<PlayerUltimateSettings>("Player").AddUltimatePoints(75000);
        s.Type("click Skill", "event \"Heal Ray(Clone)\" HealPlayer");
        Assert.Equal(4, manager.playerHP);

        // Ultimate 6 scales the hero to 1.2 and makes it invulnerable; after 10.5 more seconds
        // both are undone.
        s = WithUltimate(6);
        s.Get<PlayerUltimateSettings>("Player").AddUltimatePoints(120000);
        s.Type("click Skill", "wait 0.1");
        Assert.Equal(1.2f, s.Find("Player").transform.localScale.x, 3);
        Assert.True(s.Get<GameManager>("Game Manager").playerIsInvulnerable);
        Assert.True(s.Find("Ultimate Timer").activeSelf);
        s.Type("wait 10.5");
        Assert.False(s.Get<GameManager>("Game Manager").playerIsInvulnerable);
        Assert.Equal(1f, s.Find("Player").transform.localScale.x, 3);
        s.NoErrors();
    }

    [Fact]
    public void R5_ThePassiveUltimateEndsWithTheRelive()
    {
        Session s = WithUltimate(4);
        GameManager manager = s.Get<GameManager>("Game Manager");
        PlayerController hero = s.Get<PlayerController>("Player");
        Assert.False(s.Get<Button>("Skill").interactable);
        manager.playerIsInvulnerable = false;
        // The passive ultimate fires on the hit that takes HP from 2 to 1: damage becomes 8000 and
        // 6000, four times the 2000 and 1500 left after the relive.
        manager.playerHP = 2;
        Spawn(s, 31, HeroAt(s));
        s.Type("wait 0.1");
        Assert.Equal(1, manager.playerHP);
        Assert.True(manager.playerIsInvulnerable);
        Assert.Equal(8000, hero.swordDamage);
        Assert.Equal(6000, hero.magicDamage);
        Assert.Equal("Passive Skill", s.Get<Button>("Skill").image.sprite.name);
        s.Type("wait 2", "click \"Add Money\"", "click \"Add Money\"", "click \"Add Money\"");
        Assert.True(manager.playerDead);
        s.Type("event Player CreateGhost", "click \"Relive Button\"");
        Assert.Equal(2000, hero.swordDamage);
        Assert.Equal(1500, hero.magicDamage);
        s.NoErrors();
    }
}
