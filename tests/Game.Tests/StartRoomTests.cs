/*
 * Tests the Start Room tutorial through a Session and moves the hero with joystick drags rather
 * than by setting positions. WalkTo steers toward a point step by step until it is within 0.1.
 * Armed uses WalkTo to reach the chest and then plays the chest's Opened Idle state, which is what
 * turns on attacking. The sword, magic and door tests build on Armed. Animation events such as
 * SwordHit and MagicShot are fired by hand, and HP and pooled objects are checked after them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class StartRoomTests
{
    // Walks the hero with the move joystick until it stands at the point, then lets go.
    static void WalkTo(Session s, Vector2 target)
    {
        // At most 400 steps of 0.02 s are tried, 8 seconds of game time; if the point is never
        // reached, the loop just ends and the joystick is still released.
        for (int i = 0; i < 400; i++)
        {
            Vector2 d = target - (Vector2)s.Find("Player").transform.position;
            if (d.magnitude < 0.1f) break;
            // The drag is capped at 100 and shrinks near the point: at 2 units away it is 100, at
            // 0.4 units it is 40 in the same direction, so the approach eases off.
            Vector2 step = d.normalized * Mathf.Min(100f, d.magnitude * 100f);
            // Invariant culture keeps "." as the decimal point in the command text, for example
            // 42.5 rather than 42,5, whatever the machine's culture.
            s.Type("drag \"Joystick Move/Handle\" " + step.x.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + step.y.ToString(System.Globalization.CultureInfo.InvariantCulture), "wait 0.02");
        }
        s.Type("release \"Joystick Move/Handle\"", "wait 0.1");
    }

    public static Session Armed()
    {
        Session s = new Session("Start Room");
        WalkTo(s, new Vector2(-4, 1.5f));
        // Playing Opened Idle directly is what enables attacking; as S2 shows, standing at (-4,
        // 1.5) alone leaves canAttack false.
        s.Type("play Chest \"Opened Idle\"", "wait 0.1");
        return s;
    }

    [Fact]
    public void S1_WalkingAndDashing()
    {
        Session s = new Session("Start Room");
        s.Type("drag \"Joystick Move/Handle\" 100 0", "wait 0.5");
        Assert.InRange(s.Find("Player").transform.position.x, 2.8f, 3.2f);
        Assert.Equal(1f, s.Get<Animator>("Player").GetFloat("Velocity X"));
        // Dash is clicked while Unarmed Move plays. Invulnerability starts at once, and during
        // Dash the shell-collision child is switched off.
        s.Type("play Player \"Unarmed Move\"", "click Dash", "wait 0.05");
        Assert.True(s.Get<GameManager>("Game Manager").playerIsInvulnerable);
        s.Type("play Player Dash", "wait 0.1");
        Assert.False(s.Find("Player/Player Shell Collision").activeSelf);
        Assert.True(s.Get<GameManager>("Game Manager").playerIsInvulnerable);
        Assert.False(s.Get<Button>("Dash").interactable);
        Assert.InRange(s.Find("Player").transform.position.x, 3.8f, 5.2f);
        s.Type("play Player \"Unarmed Move\"", "wait 0.1");
        Assert.True(s.Find("Player/Player Shell Collision").activeSelf);
        Assert.False(s.Get<GameManager>("Game Manager").playerIsInvulnerable);
        // The dash button is still locked 2.4 s later and is ready after another 0.5 s, showing
        // the last cooldown sprite "Dash State 8".
        s.Type("wait 2.4");
        Assert.False(s.Get<Button>("Dash").interactable);
        s.Type("wait 0.5");
        Assert.Equal("Dash State 8", s.Get<Button>("Dash").image.sprite.name);
        Assert.True(s.Get<Button>("Dash").interactable);
        s.NoErrors();
    }

    [Fact]
    public void S2_ArmingAtTheChestAndTheHelpStrokes()
    {
        Session s = new Session("Start Room");
        // The help pointers show on entry while Help is locked. Hiding them reveals the chest
        // stroke and unlocks Help, which shows them again.
        Assert.Contains("Show", s.Get<Animator>("Help Pointers").triggers);
        Assert.False(s.Get<Button>("Help").interactable);
        s.Type("click \"Hide Help Pointers\"");
        Assert.True(s.Find("Chest Stroke").activeSelf);
        Assert.True(s.Get<Button>("Help").interactable);
        s.Type("click Help");
        Assert.Contains("Show", s.Get<Animator>("Help Pointers").triggers);

        // Walking up to (-4, 3.6) opens the chest and reveals the next strokes, but the hero can't
        // attack until Opened Idle is played.
        WalkTo(s, new Vector2(-4, 3.6f));
        Assert.True(s.Get<Animator>("Chest").GetBool("Opened"));
        Assert.True(s.Find("Dummy Stroke").activeSelf);
        Assert.True(s.Find("Skeleton Stroke").activeSelf);
        Assert.False(s.Get<PlayerController>("Player").canAttack);
        WalkTo(s, new Vector2(-4, 1.5f));
        Assert.False(s.Get<PlayerController>("Player").canAttack);
        Assert.False(s.Find("Fireballs Spawn Point").activeSelf);
        s.Type("play Chest \"Opened Idle\"", "wait 0.1");
        Assert.True(s.Get<PlayerController>("Player").canAttack);
        Assert.True(s.Get<Button>("Attack Type").interactable);
        Assert.Equal(InputManager.TypeAttack.Sword, s.Get<InputManager>("Input Manager").playerTypeAttack);
        Assert.True(s.Find("Fireballs Spawn Point").activeSelf);
        s.NoErrors();
    }

    [Fact]
    public void S3_TrainingOnTheDummyWithSwordAndMagic()
    {
        Session s = Armed();
        WalkTo(s, new Vector2(2, 1));
        // The dummy starts at 30000 HP, and four SwordHit events must take 1000 to 3000 of it;
        // 28000 left means 2000 dealt, shown as "- 2000".
        s.Type("drag \"Joystick Attack/Handle\" 100 0", "play Player \"Sword Attack 1\"", "wait 0.1", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "wait 0.05");
        GameManager manager = s.Get<GameManager>("Game Manager");
        int afterSword = manager.bossHP;
        Assert.InRange(30000 - afterSword, 1000, 3000);
        Text popup = s.Get<Text>("Damage Text(Clone)");
        Assert.StartsWith("- " + (30000 - afterSword), popup.text);
        // The HP text uses "##,#" with commas swapped for dots, so 28500 becomes "28.500".
        Assert.Equal(afterSword.ToString("##,#").Replace(',', '.'), s.Get<Text>("Boss HP Bar/Text").text);

        string[] shot = { "event Player MagicShot", "event Player MagicShot", "event Player MagicShot", "event Player MagicShot", "wait 0.3" };
        // Attack Type switches from sword to magic, and each volley of four MagicShot events must
        // take 750 to 2250 HP.
        s.Type("release \"Joystick Attack/Handle\"", "click \"Attack Type\"", "drag \"Joystick Attack/Handle\" 100 0", "play Player \"Magic Attack\"", "wait 0.1").Type(shot);
        Assert.InRange(afterSword - manager.bossHP, 750, 2250);
        Assert.Contains("Hit", s.Get<Animator>("Player Fireball(Clone)").triggers);
        int afterMagic = manager.bossHP;
        // Destroying the first fireball before the second volley leaves exactly one active object
        // in pool element 0.
        s.Type("event \"Player Fireball(Clone)\" DestroyThis").Type(shot);
        Assert.InRange(afterMagic - manager.bossHP, 750, 2250);
        Assert.Single(s.Get<ObjectPoolerSimple>("Object Pooler").pooledElements[0].pooledObjectsList, o => o.activeSelf);

        s.Type("release \"Joystick Attack/Handle\"", "play Player \"Sword Attack 1\"", "click \"Attack Type\"", "drag \"Joystick Attack/Handle\" 100 0");
        // Up to 40 rounds of four sword hits are tried, stopping as soon as bossDead is set.
        for (int i = 0; i < 40 && !manager.bossDead; i++) s.Type("event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "event Player SwordHit", "wait 0.05");
        Assert.True(manager.bossDead);
        Assert.Contains("Dead", s.Get<Animator>("Dummy Body").triggers);
        s.NoErrors();
    }

    [Fact]
    public void S4_TheSkeletonsHintLocksTheJoysticks()
    {
        Session s = new Session("Start Room");
        // At (3.5, -3.5) the skeleton's table shows and the move joystick is disabled, so a drag
        // leaves MoveX at 0 until the table is closed.
        WalkTo(s, new Vector2(3.5f, -3.5f));
        Assert.Contains("Show", s.Get<Animator>("Skeleton Table").triggers);
        Assert.False(s.Get<Joystick>("Joystick Move/Handle").enabled);
        s.Type("drag \"Joystick Move/Handle\" 100 0", "wait 0.2");
        Assert.Equal(0f, CrossPlatformInputManager.GetAxis("MoveX"));
        s.Type("release \"Joystick Move/Handle\"", "click \"Skeleton Table/Close Button\"");
        Assert.True(s.Get<Joystick>("Joystick Attack/Handle").enabled);
        s.Type("drag \"Joystick Move/Handle\" 100 0", "wait 0.1");
        Assert.Equal(1f, CrossPlatformInputManager.GetAxis("MoveX"));
        s.NoErrors();
    }

    [Fact]
    public void S5_TheDoorOpensForAnArmedHeroAndLeadsToTheMainRoom()
    {
        Session s = new Session("Start Room");
        WalkTo(s, new Vector2(0, 4.5f));
        Assert.False(s.Get<Animator>("Door").GetBool("Opened"));
        // The unarmed walk leaves the door shut; s is then replaced by an armed session for the
        // rest of the test.
        s = Armed();
        WalkTo(s, new Vector2(0, 4.5f));
        Assert.True(s.Get<Animator>("Door").GetBool("Opened"));
        // Near the open door the hero's defaultSpeed is below 6. Walking on to y 6.2 starts
        // darkening the screen, and an upward drag then loads the Main Room.
        Assert.True(s.Get<PlayerController>("Player").defaultSpeed < 6f);
        WalkTo(s, new Vector2(0, 6.2f));
        Assert.True(s.Get<Image>("Screen Darkness").color.a > 0);
        s.Type("drag \"Joystick Move/Handle\" 0 100", "wait 1");
        Assert.Equal("Main Room", Application.loadedLevelName);
        Assert.True(s.Get<PlayerController>("Player").canAttack);
    }
}
