// Level pieces, each arranged as a level's scene would hold it, inside a running level.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class LevelTests
{
    /// <summary>
    /// Reads the integer "state" parameter of the component's Animator. The tests compare it only
    /// with the values each piece is expected to set, so a changed animator contract shows up here
    /// first.
    /// </summary>
    static int State(Component c) { return c.GetComponent<Animator>().GetInteger("state"); }
    /// <summary>
    /// Wraps a fresh empty GameObject of the given name in Engine.Prefab. Unity names each spawned
    /// copy with a "(Clone)" suffix, which is how tests later find "Cloud(Clone)" or
    /// "Wings(Clone)".
    /// </summary>
    static GameObject Prefab(string name) { return Engine.Prefab(() => new GameObject(name)); }
    /// <summary>
    /// Only sources that are playing right now and whose clip has this name are returned. The
    /// null-conditional on clip skips sources with no clip instead of throwing. Callers use Single
    /// or Empty on the result, so a clip playing on two sources fails a Single check.
    /// </summary>
    static AudioSource[] Sounds(string clip) { return Object.FindObjectsOfType<AudioSource>().Where(s => s.clip?.name == clip && s.isPlaying).ToArray(); }

    // A level object: made inactive with a box collider, a body if it moves, an Animator (its
    // "animator" field) and its fields set, then woken.
    static Component Piece(Type type, string name, float x, float y, Action<Component> set = null, bool body = true, float w = 1, float h = 1)
    {
        var g = new GameObject(name);
        // While the object is inactive, Unity holds back Awake and OnEnable of every component
        // added to it. They run at the SetActive(true) below, after the animator field and the set
        // callback have filled in the fields. Adding the components while active would wake them
        // with default fields.
        g.SetActive(false);
        g.transform.position = new Vector3(x, y, 0);
        g.AddComponent<BoxCollider2D>().size = new Vector2(w, h);
        if (body) g.AddComponent<Rigidbody2D>();
        var animator = g.AddComponent<Animator>();
        // GetComponent comes first so that Block, which asks for a BoxCollider2D, gets back the
        // sized collider added above instead of a second, unsized one.
        var c = g.GetComponent(type) ?? g.AddComponent(type);
        // GetField finds only a public instance field named "animator". When there is none, as for
        // BoxCollider2D, it returns null and the assignment is skipped. The Animator is still
        // added either way.
        type.GetField("animator")?.SetValue(c, animator);
        // The callback runs while the object is still asleep, so anything it sets is in place
        // before the component's wake-up code reads it.
        set?.Invoke(c);
        g.SetActive(true);
        return c;
    }

    static T Piece<T>(string name, float x, float y, Action<T> set = null, bool body = true, float w = 1, float h = 1) where T : Component
    {
        // The typed set is wrapped in a lambda that casts the component back to T. The result is
        // cast the same way, so callers keep typed access.
        return (T)Piece(typeof(T), name, x, y, c => set?.Invoke((T)c), body, w, h);
    }

    /// <summary>
    /// A static collider with no body and no script logic. Its centre and size give its edges, for
    /// example Block(31, -1, 6, 1) spans x 28 to 34 and y -1.5 to -0.5.
    /// </summary>
    static void Block(float x, float y, float w, float h) { Piece<BoxCollider2D>("Block", x, y, null, false, w, h); }

    // Level_1_1 as the host lays it out, plus what build adds to the scene.
    static void LevelWith(Action build)
    {
        Play.Menu();
        // The build delegate is registered before the Play commands load Level_1_1. This way the
        // host's layout and the extra pieces are all present from the scene's first frame.
        Engine.AddScene("Level_1_1", _ => { Scenes.Level(); build(); });
        Play.Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip");
    }

    /// <summary>
    /// This is passed as a set callback, so the collider is already a trigger when the piece wakes.
    /// </summary>
    static void Trigger(Component c) { c.GetComponent<Collider2D>().isTrigger = true; }

    [Fact]
    public void PortalsSendMonstersMonoclesJuniorAndJennyToTheNextPortalWithNoBounceBack()
    {
        LevelWith(() =>
        {
            // The two portals are 2 by 2 triggers with no body, at x 30 and x 40, and each names
            // the other as its destination.
            var a = Piece<Portal>("PortalA", 30, 0, Trigger, false, 2, 2);
            var b = Piece<Portal>("PortalB", 40, 0, Trigger, false, 2, 2);
            (a.nextPortal, b.nextPortal) = (b.gameObject, a.gameObject);
            // This floor under PortalB, spanning x 38 to 42, gives arrivals something to land on
            // inside the portal. The later checks then show that standing in PortalB does not send
            // them back.
            Block(40, -2, 4, 1);
        });
        // Two portals share one looping portal_loop source.
        Assert.True(Sounds("portal_loop").Single().loop);

        foreach (var type in new[] { typeof(Monster), typeof(Monocle), typeof(Junior), typeof(Jenny) })
        {
            // Each traveller wakes inside PortalA. After 0.1 s it must be at PortalB's x 40 with
            // isTeleporting set. A second later the flag must be cleared and the traveller must
            // still be at x 40.
            var traveller = Piece(type, "Traveller", 30, 0);
            // isTeleporting is read by reflection so that one loop covers all four unrelated
            // types.
            var teleporting = type.GetField("isTeleporting");
            Engine.RunFor(0.1f);
            Assert.Equal(40f, traveller.transform.position.x);
            Assert.True((bool)teleporting.GetValue(traveller));
            Assert.Single(Sounds("portal"));
            Engine.RunFor(1f);
            Assert.False((bool)teleporting.GetValue(traveller));
            Assert.Equal(40f, traveller.transform.position.x);
            // Deactivating the traveller leaves only the next one in play for the following
            // round's single portal sound.
            traveller.gameObject.SetActive(false);
        }
        Play.NoErrors();
    }

    [Fact]
    public void AnElevatorCarriesWhatStandsOnItUntilItLeavesAndATapTurnsIt()
    {
        Rigidbody2D[] riders = null;
        LevelWith(() =>
        {
            // The elevator is 6 wide and centred at x 40, so it spans x 37 to 43. It has no body.
            Piece<Elevator>("Elevator", 40, 0, null, false, 6, 1);
            // This wall spans x 36 to 37 and y 0.5 to 2.5, just left of the elevator's edge, so
            // riders moving at -2 are held on the elevator.
            Block(36.5f, 1.5f, 1, 2);
            // The floor spans x 42 to 52 at y -3.5 to -2.5. The wall after it spans x 52 to 53,
            // which stops riders that leave the elevator rightwards.
            Block(47, -3, 10, 1);
            Block(52.5f, -2, 1, 2);
            // Index i places each rider at x 38 + 1.5i, that is 38, 39.5, 41 and 42.5, all on the
            // elevator at y 1.
            riders = new[] { typeof(Junior), typeof(Jenny), typeof(Monster), typeof(Monocle) }
                .Select((t, i) => Piece(t, "Rider", 38 + 1.5f * i, 1).GetComponent<Rigidbody2D>()).ToArray();
        });
        Assert.True(Sounds("elevator_loop").Single().loop);
        Assert.True(Sounds("elevator_loop_2").Single().loop);
        var elevator = Play.Find<Elevator>();
        Assert.Equal(0, State(elevator));
        Assert.All(riders, r => Assert.Equal(-2f, r.velocity.x));

        // SendMessage calls the elevator's OnMouseDown as a tap would. The tap turns the elevator
        // to state 1, plays "elevator" and uses up the level's single tap, shown as "0".
        elevator.SendMessage("OnMouseDown");
        Assert.Equal(1, State(elevator));
        Assert.Single(Sounds("elevator"));
        Assert.Equal("0", Play.GameMenu.iconTapText.text);
        // One frame lets the turned elevator apply its new speed of +2 to every rider.
        Engine.Frame();
        Assert.All(riders, r => Assert.Equal(2f, r.velocity.x));

        Play.Do("wait 0");
        // After the run to idle, every rider has left the elevator and stopped. Each is right of x
        // 45, below y -1, and has no x velocity, so leaving the elevator ends the carrying.
        Assert.All(riders, r => Assert.True(r.position.x > 45 && r.position.y < -1 && r.velocity.x == 0));
        Play.NoErrors();
    }

    [Fact]
    public void MonstersOnAButtonOpenTheDoorsOfItsColourUntilTheLastOneLeaves()
    {
        Play.Level();
        // Both red doors keep the default colorDoor. The blue door is set to Blue and must stay
        // shut.
        var red = new[] { 30f, 32f }.Select(x => Piece<DoorPhysic>("RedDoor", x, 5, null, false)).ToList();
        var blue = Piece<DoorPhysic>("BlueDoor", 34, 5, d => d.colorDoor = ButtonPhysic.BColor.Blue, false);
        // The trigger button spans x 29 to 33, so both monsters at x 30 and 32 stand on it.
        var button = Piece<ButtonPhysic>("Button", 31, 0, Trigger, false, 4, 1);
        Block(31, -1, 6, 1);
        // The animator event on state 3 calls DoCloud, the step at which a tapped monster bursts
        // into burst_fx and leaves the button.
        foreach (var x in new[] { 30, 32 }) Piece<Monster>("Blob" + x, x, 0, m => m.burst_fx = Prefab("Cloud")).animator.AddEvent(3, "DoCloud");

        Engine.RunFor(0.5f);
        Assert.Equal(1, State(button));
        Assert.Single(Sounds("elevator"));
        Assert.All(red, d => Assert.Equal(1, State(d)));
        Assert.Equal(0, State(blue));

        // Removing one of two monsters keeps the button pressed. Only the last one leaving
        // releases it and closes the red doors.
        Play.Do("touch Blob30");
        Assert.Equal(1, State(button));
        Assert.All(red, d => Assert.Equal(1, State(d)));
        Play.Do("touch Blob32");
        Assert.Equal(0, State(button));
        Assert.All(red, d => Assert.Equal(0, State(d)));
        Play.NoErrors();
    }

    [Fact]
    public void AJumperMonsterThrowsJuniorAlongItsAngleAtMostEveryTenthOfASecond()
    {
        Play.Level();
        Monster Jumper(float x)
        {
            // The jumper is identified by its "jumper" tag. Its kinematic body is tilted 30
            // degrees and it is 2 wide. The event on state 2 returns it to its default state, so
            // it can throw again.
            var m = Piece<Monster>("Jumper", x, 0, j => (j.tag, j.GetComponent<Rigidbody2D>().isKinematic, j.GetComponent<Rigidbody2D>().rotation) = ("jumper", true, 30), true, 2);
            m.animator.AddEvent(2, "ReturnDefaultState");
            return m;
        }
        // Each rider is a Junior with a JumperChecker added before it wakes.
        Rigidbody2D Rider(float x, float y) { return Piece<Junior>("Rider", x, y, j => j.gameObject.AddComponent<JumperChecker>()).GetComponent<Rigidbody2D>(); }

        var first = Jumper(30);
        var thrown = Rider(30, 1.6f);
        // Up to 60 frames are allowed for the first throw to begin.
        for (int i = 0; i < 60 && State(first) != 2; i++) Engine.Frame();
        Assert.Equal(2, State(first));
        Engine.RunFor(0.05f);
        // The expected x velocity is -55 × 0.5 × fixedDeltaTime, compared to 3 decimals. With a
        // fixedDeltaTime of 0.02 it is -0.55.
        Assert.Equal(-55 * 0.5f * Time.fixedDeltaTime, thrown.velocity.x, 3);
        Assert.True(thrown.velocity.y > 0);
        thrown.gameObject.SetActive(false);

        var held = Jumper(36);
        Rider(36, 1);
        // This block spans y 1.5 to 2.5, just above the rider at y 1, so the rider cannot fly off
        // and stays on the jumper.
        Block(36, 2, 2, 1);
        int jumps = 0;
        // This counts frames spent in state 2 over 60 frames. The 8 to 10 range shows that throws
        // repeat but are limited in rate.
        for (int i = 0; i < 60; i++, Engine.Frame()) if (State(held) == 2) jumps++;
        Assert.InRange(jumps, 8, 10);
        Play.NoErrors();
    }

    [Fact]
    public void MonstersIdleAndBurstIntoACloudWhenTappedOrSpikedButIceOnesStay()
    {
        Play.Level();
        var idle = Play.Find<Monster>();
        int last = State(idle), changes = 0;
        // 720 frames are stepped, counting each change of the level monster's state. At least four
        // changes show it cycles through idle animations on its own.
        for (int i = 0; i < 720; i++, Engine.Frame())
            if (State(idle) != last) { changes++; last = State(idle); }
        Assert.True(changes >= 4);

        PhysicsMaterial2D ice = new PhysicsMaterial2D(), dynamic = new PhysicsMaterial2D();
        Monster Blob(string name, float x, bool isIce)
        {
            // Every blob shares the same two material instances, so Assert.Same can tell which one
            // its collider got on waking.
            var m = Piece<Monster>(name, x, 0, b => (b.isIce, b.iceMaterial, b.dynamicMaterial, b.burst_fx) = (isIce, ice, dynamic, Prefab("Cloud")));
            m.animator.AddEvent(3, "DoCloud");
            return m;
        }
        Block(31, -1, 6, 1);
        var plain = Blob("Plain", 30, false);
        var frozen = Blob("Frozen", 32, true);
        // An ice monster wakes in state 5 with the ice material. A plain one gets the dynamic
        // material.
        Assert.Equal(5, State(frozen));
        Assert.Same(ice, frozen.GetComponent<Collider2D>().sharedMaterial);
        Assert.Same(dynamic, plain.GetComponent<Collider2D>().sharedMaterial);

        // Tapping an ice monster plays tapByOther and leaves the tap count at "1", so no tap is
        // spent.
        frozen.SendMessage("OnMouseDown");
        Assert.Single(Sounds("tapByOther"));
        Assert.Equal("1", Play.GameMenu.iconTapText.text);
        plain.SendMessage("OnMouseDown");
        Assert.Equal(3, State(plain));
        Assert.Equal("0", Play.GameMenu.iconTapText.text);
        // One frame after the tap, the plain blob is inactive and its cloud sits at its old
        // position (30, 0). The cloud is gone within 2.1 s.
        Engine.Frame();
        Assert.False(plain.gameObject.activeSelf);
        Assert.Equal(new Vector3(30, 0, 0), Play.Obj("Cloud(Clone)").transform.position);
        Engine.RunFor(2.1f);
        Assert.Null(Play.Obj("Cloud(Clone)"));

        // Neither blob here has a floor under it. The plain one at x 5 must be gone after 1.5 s,
        // while the ice one falling onto Spike2 at x 8 survives.
        var spiked = Blob("Spiked", 5, false);
        var iceOnSpike = Blob("IceOnSpike", 8, true);
        Piece<Spike>("Spike2", 8, -3, null, false);
        Engine.RunFor(1.5f);
        Assert.False(spiked.gameObject.activeSelf);
        Assert.True(iceOnSpike.gameObject.activeSelf);
        Play.NoErrors();
    }

    [Fact]
    public void AFlyingJuniorDropsWhenTappedAndWinsOnlyLyingLevelOnSenior()
    {
        Play.Level();
        // Hiding the level's own Junior leaves the flyer as the only Junior.
        Play.Obj("Junior").SetActive(false);
        var junior = Piece<Junior>("Junior", 0, 1, j => (j.isFly, j.burstWings_fx) = (true, Prefab("Wings")));
        var rb = junior.GetComponent<Rigidbody2D>();
        rb.rotation = 45;
        Engine.RunFor(0.5f);
        // A flying Junior is in state 5 and holds y 1 against gravity.
        Assert.Equal(5, State(junior));
        Assert.Equal(1f, junior.transform.position.y);

        // The tap makes the body dynamic, resets the state to 0, bursts wings at the Junior's spot
        // and spends the level's tap.
        junior.SendMessage("OnMouseDown");
        Assert.False(rb.isKinematic);
        Assert.Equal(0, State(junior));
        Assert.Equal(new Vector3(0, 1, 0), Play.Obj("Wings(Clone)").transform.position);
        Assert.Equal("0", Play.GameMenu.iconTapText.text);
        Engine.RunFor(1.5f);
        // After the fall, Junior rests near y -2, still tilted 45 degrees. That is not lying
        // level, so there is no preWin. A further tap changes nothing.
        Assert.Equal(-2f, junior.transform.position.y, 2);
        Assert.False(Universe.instance.preWin);
        junior.SendMessage("OnMouseDown");
        Assert.Equal("0", Play.GameMenu.iconTapText.text);

        // At a rotation of 90 the landing counts. Winning snaps the rotation to 0, makes the body
        // kinematic, sets state 3 and shows the win menu.
        rb.rotation = 90;
        Play.Do("wait 0");
        Assert.True(Universe.instance.preWin);
        Assert.Equal(0f, rb.rotation);
        Assert.True(rb.isKinematic);
        Assert.Equal(3, State(junior));
        Assert.True(Play.Menus.winMenu.onScene);
        Play.NoErrors();
    }

    [Fact]
    public void JennyOnTheHatStartsHerWinJumpLaughsAndTheDestroyedHatFallsApart()
    {
        Play.Level();
        // The fx prefab holds two parts, each with a Rigidbody2D and a SpriteRenderer, for
        // HatDestroing to spin and fade.
        var fx = Engine.Prefab(() =>
        {
            var h = new GameObject("HatDestroing").AddComponent<HatDestroing>();
            foreach (var name in new[] { "Brim", "Top" })
            {
                h.partsOfHat.Add(new GameObject(name, typeof(Rigidbody2D), typeof(SpriteRenderer)));
                h.partsOfHat.Last().transform.SetParent(h.transform, false);
            }
            return h.gameObject;
        });
        var hat = Piece<Hat>("hat", 60, 0, h => h.hat_destroing_fx = fx, false, 2);
        var jenny = Piece<Jenny>("Jenny", 60, 1);
        var laugh = new GameObject("Laugh").AddComponent<JennyLaugh>();
        Block(60, -3, 4, 1);
        // Jenny is dropped onto the hat over a floor. Within 0.2 s she starts her win jump, and
        // both she and the hat go to state 3.
        Engine.RunFor(0.2f);
        Assert.True(jenny.startJump);
        Assert.Equal(3, State(jenny));
        Assert.Equal(3, State(hat));

        // Destroy opens the MadHat achievement, hides the hat and places the pieces at the hat's
        // position.
        hat.Destroy();
        Assert.True(SocialManager.instance.getAchievementByName("MadHat").isOpen);
        Assert.False(hat.gameObject.activeSelf);
        var pieces = Play.Find<HatDestroing>();
        Assert.Equal(new Vector3(60, 0, 0), pieces.transform.position);
        Engine.RunFor(0.3f);
        // At 0.3 s every part spins and has faded partway, with alpha strictly between 0.71 and
        // 0.95.
        Assert.All(pieces.partsOfHat, p => Assert.True(p.GetComponent<Rigidbody2D>().angularVelocity > 0 && p.GetComponent<SpriteRenderer>().color.a is > 0.71f and < 0.95f));
        Assert.True(jenny.animator.GetBool("afterWin"));
        Engine.RunFor(0.4f);
        Assert.False(pieces.gameObject.activeSelf);
        Engine.RunFor(0.4f);
        // Unity's overloaded == reports a destroyed object as null, which Assert.Null on the
        // reference would not.
        Assert.True(pieces == null);

        laugh.MakeJennyLaugh();
        Assert.Equal(4, State(jenny));
        Assert.False(jenny.startJump);
        Play.NoErrors();
    }

    [Fact]
    public void ACookieMovesByItsPointsIsPickedOnceByJuniorOrJennyAndFreezesAtThePreWin()
    {
        Play.Level();
        // This is the level's own cookie, found before the moving one exists.
        var cookie = Play.Find<Cookie>();
        var points = new[] { 5f, 7f }.Select(y => { var p = new GameObject("Point"); p.transform.position = new Vector3(32, y, 0); return p; }).ToList();
        var moving = Piece<Cookie>("Cookie2", 30, 5, c =>
        {
            (c.cookies, c.GetComponent<Rigidbody2D>().isKinematic) = (Play.GameMenu.cookies, true);
            c.gameObject.AddComponent<SpriteRenderer>();
            var mover = c.gameObject.AddComponent<MoveObjectByPoints>();
            (mover.points, mover.delayInPoint) = (points, 0.5f);
        });
        Assert.Same(Play.GameMenu.cookies[0], moving.GetComponent<SpriteRenderer>().sprite);
        Assert.All(points, p => Assert.False(p.activeSelf));
        var track = new List<Vector3>();
        // The position is recorded before each of 230 frames, so track[f] is where the cookie
        // stood at frame f.
        for (int i = 0; i < 230; i++, Engine.Frame()) track.Add(moving.transform.position);
        // At each stop (first point, second point, start, first point again) it waits half a second.
        foreach (var (x, y, from) in new[] { (32, 5, 30), (32, 7, 85), (30, 5, 150), (32, 5, 205) })
            for (int f = from; f <= from + 20; f += 5) Assert.True((track[f] - new Vector3(x, y, 0)).magnitude < 0.1f, "frame " + f);

        // A Monocle over the level cookie does not collect it. Jenny at the same spot does.
        var monocle = Piece<Monocle>("Monocle", 0, 0, m => m.GetComponent<Rigidbody2D>().isKinematic = true);
        Engine.RunFor(0.1f);
        Assert.False(Universe.instance.cookieCollected);
        monocle.gameObject.SetActive(false);
        var jenny = Piece<Jenny>("Jenny", 0, 0, m => m.GetComponent<Rigidbody2D>().isKinematic = true);
        Engine.RunFor(0.1f);
        Assert.True(Universe.instance.cookieCollected);
        Assert.Equal(1, State(cookie));
        Assert.False(cookie.GetComponent<MoveObjectByPoints>().enabled);
        Assert.True(Play.GameMenu.iconCookieUp.activeSelf);
        Assert.Single(Sounds("cookie"));
        // Moving Jenny away and back does not play "cookie" again, so the cookie is picked only
        // once.
        foreach (var x in new[] { 3, 0 }) { jenny.transform.position = new Vector3(x, 0, 0); Engine.RunFor(0.1f); }
        Assert.Single(Sounds("cookie"));
        jenny.gameObject.SetActive(false);

        // Popping the monster reaches preWin. Both cookies go to state -1, and the moving one's
        // MoveObjectByPoints is disabled.
        Play.Do("touch Monster");
        Assert.True(Universe.instance.preWin);
        Assert.Equal(-1, State(cookie));
        Assert.Equal(-1, State(moving));
        Assert.False(moving.GetComponent<MoveObjectByPoints>().enabled);
        Play.NoErrors();
    }

    [Fact]
    public void TutorialsShowAtTheirTurnAndHideAfterAndTheirSpritesFadeAfterTheFirstTap()
    {
        Play.Level();
        // Each hand wakes in state -1, and they stand 4 apart from x 30.
        TutorialHand Hand(int i) { return Piece<TutorialHand>("Hand" + i, 30 + 4 * i, 3, h => h.animator.SetInteger("state", -1), false); }
        var hands = Enumerable.Range(0, 4).Select(Hand).ToList();
        // The event on state 0 calls NextState, so the first hand moves on to state 1 by itself.
        hands[0].animator.AddEvent(0, "NextState");
        Block(36, -1, 16, 1);
        // Pupil and Other keep the default tutorialQue. The Lift is queued 1 and the Flyer 2.
        Piece<Monster>("Pupil", 30, 0, m => (m.tutorial, m.burst_fx) = (hands[0].gameObject, Prefab("Cloud"))).animator.AddEvent(3, "DoCloud");
        Piece<Monster>("Other", 34, 0, m => m.tutorial = hands[1].gameObject);
        Piece<Elevator>("Lift", 38, 0, e => (e.tutorial, e.tutorialQue) = (hands[2].gameObject, 1), false);
        Piece<Junior>("Flyer", 42, 0, j => (j.tutorial, j.tutorialQue, j.isFly, j.burstWings_fx) = (hands[3].gameObject, 2, true, Prefab("Wings")));
        var sprite = new GameObject("Arrow").AddComponent<SpriteRenderer>();
        new GameObject("Tutorial").AddComponent<Tutorial>().sprites.Add(sprite.gameObject);

        Engine.RunFor(0.1f);
        // After 0.1 s the two unqueued hands are shown, in states 1 and 0, and the queued ones are
        // still hidden at -1.
        Assert.Equal(new[] { 1, 0, -1, -1 }, hands.Select(State));
        Assert.Equal(1f, sprite.color.a);

        // Popping Pupil hides both hands of its turn, shows the Lift's hand and fades the
        // Tutorial's sprite to alpha 0.
        Play.Do("touch Pupil");
        Assert.False(hands[0].gameObject.activeSelf);
        Assert.False(hands[1].gameObject.activeSelf);
        Assert.Equal(0, State(hands[2]));
        Assert.Equal(0f, sprite.color.a, 3);
        Play.Do("touch Lift");
        Assert.False(hands[2].gameObject.activeSelf);
        Assert.Equal(0, State(hands[3]));
        Play.Do("touch Flyer");
        Assert.False(hands[3].gameObject.activeSelf);
        // After the Flyer's turn, the universe's tutorialQue is 3.
        Assert.Equal(3, Universe.instance.tutorialQue);
        Play.NoErrors();
    }

    [Fact]
    public void StonesAttachmentsDeadLineCameraKidsModeVersionAndParticlesDoTheirPart()
    {
        Play.Menu();
        // coefCamera is set before the level loads so the level's camera picks it up, giving the
        // orthographicSize of 6.
        GameManager.instance.coefCamera = 1;
        Play.Do("call MainMenu BT_Play", "tap Stage1", "call CartoonMenu BT_Skip");
        Assert.Equal(6f, Camera.main.orthographicSize);
        Assert.Equal(0f, Play.Obj("DeadLine").GetComponent<SpriteRenderer>().color.a);
        Assert.Null(Play.Obj("CountOfPops"));
        // This level's own layout starts neither loop, so the loops come from elevator and portal
        // pieces.
        Assert.Empty(Sounds("elevator_loop"));
        Assert.Empty(Sounds("portal_loop"));

        var stones = Enumerable.Range(0, 12).Select(i => Piece<Stone>("Stone", 30 + 2 * i, 0, null, false)).ToList();
        // Each stone wakes in a state from 0 to 6. More than one distinct value among 12 stones
        // shows the choice varies.
        Assert.All(stones, s => Assert.InRange(State(s), 0, 6));
        Assert.True(stones.Select(State).Distinct().Count() > 1);
        stones[0].SendMessage("OnMouseDown");
        Assert.Single(Sounds("tapByOther"));

        // AddAttachementOnScene spawns the attachment at the holder's position.
        Piece<Attachment>("Holder", 3, 4, a => a.attachement = Prefab("Leaf"), false).AddAttachementOnScene();
        Assert.Equal(new Vector3(3, 4, 0), Play.Obj("Leaf(Clone)").transform.position);

        // A KidsMode piece deactivates its own object on waking.
        Assert.False(Piece<KidsMode>("Kids", 0, 9, null, false).gameObject.activeSelf);
        var version = new GameObject("Version").AddComponent<Text>();
        version.text = "1.0";
        version.gameObject.AddComponent<CurrentVersion>();
        var particles = new GameObject("Sparks").AddComponent<ParticleSystem>();
        particles.gameObject.AddComponent<UnscaledTimeParticle>();
        Engine.Frame();
        // One frame is enough for CurrentVersion to replace the text, here with "".
        Assert.Equal("", version.text);
        Assert.Equal(0f, particles.time);
        // The pause sets timeScale to 0, yet the particle time still advances by the 0.5 s of
        // unscaled time, to 2 decimals.
        Play.Do("call GameMenu BT_Pause");
        float before = particles.time;
        Engine.RunFor(0.5f);
        Assert.Equal(before + 0.5f, particles.time, 2);
        Play.NoErrors();
    }
}
