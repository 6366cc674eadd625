// One test a job of shared/jobs.md, played through the host's scenes and frames, with the rules and
// mistakes that each job rests on grouped into it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a fresh instance for each test, so every test starts from Host.Start with an
    /// empty log; Console is process-wide, which is why parallel test runs are turned off for the
    /// assembly.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(log);
        Host.Start();
    }

    /// <summary>
    /// Feeds each line to Host.Play in order and keeps only the last line's returned status; with
    /// no lines it returns an empty string. A line starts with a frame count, followed by the
    /// inputs held during those frames.
    /// </summary>
    static string Play(params string[] lines) => lines.Aggregate("", (status, line) => Host.Play(line));
    /// <summary>
    /// First throws when no object of the type is found, so a missing component fails the test at
    /// once.
    /// </summary>
    static T One<T>() => Host.Find<T>().First();
    /// <summary>
    /// Move and Player query afresh on each use, so they follow the new player after a scene load
    /// or Host.Start.
    /// </summary>
    static CharacterMovementScript Move => One<CharacterMovementScript>();
    static Transform Player => Move.transform;
    static Transform Tagged(string tag) => GameObject.FindWithTag(tag).transform;
    /// <summary>
    /// Loads the level from the menu, which answers with scene 1, and runs one more frame.
    /// </summary>
    static void Level() => Play("click GameManager.Mission0", "1");
    /// <summary>
    /// Bounds are inclusive: Near(3f, 3.1f) passes with the default tolerance of 0.1.
    /// </summary>
    static void Near(float expected, float actual, float tolerance = 0.1f) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

    // Stands the player at a spot of the level, as a setup, and runs a frame.
    static void Place(float x, float z)
    {
        Player.position = new Vector3(x, 0f, z);
        Play("1");
    }

    /// <summary>
    /// Plays the given lines, or one frame when none are given, until done holds, at most 2000
    /// times; the final assertion turns a condition never reached into a failure instead of an
    /// endless loop.
    /// </summary>
    static void Until(Func<bool> done, params string[] lines)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Play(lines.Length > 0 ? lines : new[] { "1" });
        }
        Assert.True(done());
    }

    [Fact]
    public void MenuShowsOnePanelAtATimeAndLoadsTheMissions()
    {
        // Each click answers with the one panel now shown.
        Assert.Contains("panel Missions Menu |", Play("click GameManager.MissionsMenu"));
        Assert.Contains("panel Options Menu |", Play("click GameManager.OptionsMenu"));
        Assert.Contains("panel Main Menu |", Play("click GameManager.MainMenu"));
        Assert.StartsWith("scene 2 ", Play("click GameManager.Mission1"));
        // Mission1 left the menu, so the host restarts before Mission0 can be clicked.
        Host.Start();
        Assert.StartsWith("scene 1 ", Play("click GameManager.Mission0"));
        Play("click GameManager.Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void VolumeIsSetLoggedAndKeptToTheNextStart()
    {
        // The status shows volume and slider both at the slid value; after Host.Start the slider
        // still reads 0.4, so the value outlives the restart.
        Assert.Contains("volume 0.4 slider 0.4", Play("slide 0.4"));
        Assert.Contains("Volume changed to: 0.4", log.ToString());
        Host.Start();
        Assert.Contains("slider 0.4", Play("1"));
    }

    [Fact]
    public void PlayerWalksSprintsCrouchesOnATapCrawlsOnAHoldAndDives()
    {
        Level();
        var animator = Tagged("PlayerBody").GetComponent<Animator>();
        var aimTarget = Tagged("EnemyAimTarget");
        // Thirty frames of backing up move the player about 3 units along -z and settle it just
        // below ground, at -0.05.
        Play("30 Vertical=-1");
        Near(-3f, Player.position.z);
        Near(-0.05f, Player.position.y, 0.01f);
        Assert.True(animator.GetBool("isMoving"));
        Play("30 Vertical=-1 Sprint");
        Near(-7.9f, Player.position.z);
        Assert.True(animator.GetBool("isSprinting"));
        float z = Player.position.z;
        // A single-frame Crouch is a tap and gives crouching, slower than walking, with the enemy
        // aim target 0.4 above the player; a 30-frame hold gives crawling, slower still, with the
        // target at 0.1.
        Play("1 Crouch", "30 Vertical=-1");
        Near(z - 1.55f, Player.position.z);
        Assert.True(animator.GetBool("isCrouching") && !Move.isCrawling);
        Near(Player.position.y + 0.4f, aimTarget.position.y, 0.01f);
        z = Player.position.z;
        Play("30 Crouch", "30 Vertical=-1");
        Near(z - 1f, Player.position.z);
        Assert.True(animator.GetBool("isCrawling"));
        Near(Player.position.y + 0.1f, aimTarget.position.y, 0.01f);
        // Two taps from crawling bring the player back to standing.
        Play("1 Crouch", "1", "1 Crouch", "1 Vertical=-1");
        Assert.False(Move.isCrouching || Move.isCrawling);
        z = Player.position.z;
        // Jump while moving is a dive: it sets Dive, leaves the player crawling and carries it
        // about 2.6 forward, checked with a wider 0.2 tolerance.
        Play("1 Jump Vertical=-1", "15", "1");
        Assert.True(animator.GetBool("Dive") && Move.isCrawling);
        Near(z - 2.6f, Player.position.z, 0.2f);
    }

    [Fact]
    public void PlayerClimbsTheBoxAheadAfterTheAnimation()
    {
        Level();
        // Turns 45 degrees left, walks to the box and presses E; 70 frames later the player is
        // still below 0, mid-animation, and only 10 frames after that does it stand on top at
        // 0.95.
        Play("1 Mouse_X=-45", "40 Vertical=1", "1 E");
        Assert.True(Tagged("PlayerBody").GetComponent<Animator>().GetBool("Climb"));
        Play("70");
        Assert.True(Player.position.y < 0f);
        Play("10");
        Near(0.95f, Player.position.y, 0.01f);
    }

    [Fact]
    public void CoverIsTakenOnlyWithACoverAheadAndSlidAlong()
    {
        Level();
        // Q with no cover ahead logs nothing, and walking goes on freely to z 2.
        Play("1 Q", "20 Vertical=1");
        Assert.DoesNotContain("InCover", log.ToString());
        Near(2f, Player.position.z);
        // With the cover ahead, Q takes cover; after 30 frames of backing input the player is at z
        // 3, and sideways input slides it along the cover to x 1.
        Play("30 Vertical=1", "1 Q", "30 Vertical=-1");
        Assert.Contains("InCover", log.ToString());
        Near(3f, Player.position.z);
        Play("30 Horizontal=1");
        Near(1f, Player.position.x);
        Play("1 Q");
        Assert.Contains("OutOfCover", log.ToString());
    }

    [Fact]
    public void HostageIsCarriedThenDroppedToTheGround()
    {
        Level();
        var hostage = Tagged("Hostage");
        // The frame after E reports carrying; the hostage sits at carryBody, kinematic and with
        // its collider off, and once dropped it lands at y 0 within 60 frames with the collider
        // back on.
        Assert.Contains("carrying", Play("1 Mouse_X=45", "40 Vertical=1", "1 E", "1"));
        Assert.Equal(Move.carryBody.position, hostage.position);
        Assert.True(hostage.GetComponent<Rigidbody>().isKinematic && !hostage.GetComponent<BoxCollider>().enabled);
        Play("1 E", "60");
        Near(0f, hostage.position.y, 0.01f);
        Assert.True(hostage.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void CameraOrbitsAimsAndComesInFrontOfAWall()
    {
        Level();
        var camera = One<PlayerCamera>();
        // Facing the wall after the walk, the camera is pulled in front of it, below z 4, and the
        // dissolve amount on camera.mat rises above 0.
        Play("40 Vertical=1", "1 Mouse_X=90");
        Assert.True(camera.transform.position.z < 4f);
        Assert.True(camera.mat.material.GetFloat("_DissolveAmount") > 0f);
        // Pitch stops at 50 degrees looking down and at 320 looking up, which is -40 wrapped into
        // 0 to 360 by eulerAngles.
        Play("1 Mouse_X=-45 Mouse_Y=-100");
        Near(50f, camera.transform.eulerAngles.x, 1f);
        Near(90f, camera.transform.eulerAngles.y, 1f);
        Play("1 Mouse_Y=100");
        Near(320f, camera.transform.eulerAngles.x, 1f);
        // Aiming narrows the field of view to 40 and brings the camera onto aimCamTarget within
        // 0.2; one frame without Aim reports 60 again.
        Assert.Contains("fov 40 ", Play("30 Aim"));
        Near(0f, Vector3.Distance(camera.transform.position, camera.aimCamTarget.position), 0.2f);
        Assert.Contains("fov 60 ", Play("1"));
    }

    [Fact]
    public void ShotCostsARoundHurtsTheEnemyAndPushesARigidbody()
    {
        Level();
        var source = One<PlayerCamera>().GetComponent<AudioSource>();
        Play("30 Aim");
        // The ammo status reads totalAmmoCount/ammoInMagazine, as the reload test shows, so the
        // shot leaves 9 in the magazine; the enemy is left at 50, so the second shot in the corpse
        // test kills it.
        Assert.Contains("ammo 30/9 weapon 0", Play("1 Aim Fire1", "1 Aim"));
        Assert.Equal(50, One<EnemyHealth>().currentHealth);
        Assert.Equal("Pistol Shot", source.lastPlayed.name);
        Assert.Single(GameObject.FindGameObjectsWithTag("Bullet"));
        // The bullet is gone 120 frames after firing.
        Play("119 Aim");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        var hostage = Tagged("Hostage");
        float x = hostage.position.x;
        // A shot at the hostage pushes its Rigidbody along +x.
        Play("1", "1 Mouse_X=45", "40 Vertical=1", "30 Aim", "1 Aim Fire1", "1 Aim");
        Assert.True(hostage.position.x > x);
    }

    [Fact]
    public void SemiAutomaticFiresOnceAPressAutomaticWhileHeldAndTheWheelWraps()
    {
        Level();
        Play("30 Aim");
        // Holding Fire1 for 30 frames spends one round of weapon 0, the semi-automatic; weapon 1,
        // reached by scrolling up, keeps firing while held and is left with 25 in its magazine.
        Assert.Contains("ammo 30/9 weapon 0", Play("30 Aim Fire1", "1 Aim"));
        Assert.Contains("ammo 60/25 weapon 1", Play("1 Aim Mouse_ScrollWheel=1", "1 Aim", "30 Aim Fire1", "1 Aim"));
        // Scrolling up from weapon 1 wraps to 0, and scrolling down from 0 wraps to 1.
        Assert.Contains("weapon 0", Play("1 Aim Mouse_ScrollWheel=1"));
        Assert.Contains("weapon 1", Play("1 Aim", "1 Aim Mouse_ScrollWheel=-1"));
    }

    [Fact]
    public void ReloadTakesWhatIsLeftAndAnEmptyMagazineFiresNothing()
    {
        Level();
        var pistol = One<GunInfo>();
        // An empty magazine with 3 rounds in reserve: Fire1 spends nothing, spawns no bullet and
        // plays no sound, and Reload moves all 3 in, since fewer are left than a magazine holds.
        pistol.ammoInMagazine = 0;
        pistol.totalAmmoCount = 3;
        Play("30 Aim");
        Assert.Contains("ammo 3/0 ", Play("1 Aim Fire1"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Bullet"));
        Assert.Null(One<PlayerCamera>().GetComponent<AudioSource>().lastPlayed);
        Assert.Contains("ammo 0/3 ", Play("1 Aim Reload", "1 Aim"));
    }

    [Fact]
    public void CrosshairShowsWhetherTheEnemyIsAimedAt()
    {
        Level();
        // Aiming straight ahead after loading points at the enemy; a small Mouse_Y tilt takes the
        // crosshair off it.
        Assert.Contains("crosshair hit ", Play("30 Aim"));
        Assert.Contains("crosshair noHit ", Play("1 Aim Mouse_Y=-5", "30 Aim"));
    }

    [Fact]
    public void AlertedTurretShootsThePlayerToDeath()
    {
        Level();
        var health = One<Health>();
        // At 20, 7 with the base alerted, each turret hit is logged as the remaining health, 95
        // then 90, so a hit costs 5; from 10 the player reaches 0 within 120 frames, and movement
        // and camera are switched off.
        Place(20f, 7f);
        Move.BaseAlerted = true;
        Play("90");
        Assert.Contains("95" + Environment.NewLine + "90", log.ToString());
        health.currentHealth = 10;
        Assert.Contains("health 0 dead", Play("120"));
        Assert.False(Move.enabled || One<PlayerCamera>().enabled);
    }

    [Fact]
    public void NoiseFollowsMovementAndIsHeardAtTheThreshold()
    {
        Level();
        var sound = One<PlayerSoundMaker>();
        var ear = One<EnemyHearNoise>();
        // Walking sets currentSound to MoveSound, sprinting to sprintSound, and a frame without
        // input to 0.
        Play("10 Vertical=-1");
        Assert.Equal(sound.MoveSound, sound.currentSound);
        Play("10 Vertical=-1 Sprint");
        Assert.Equal(sound.sprintSound, sound.currentSound);
        Play("1");
        Assert.Equal(0f, sound.currentSound);
        // Crouch-walking near the enemy is not heard and its detection stays full at 5; a second
        // Crouch tap stands the player up, and the louder walk is heard and starts the countdown,
        // while hearing ends once the player is back at the origin.
        Place(2f, 34f);
        Play("1 Crouch", "20 Horizontal=1");
        Assert.Equal(sound.crouchSound, sound.currentSound);
        Assert.False(ear.hearsPlayer);
        Assert.Equal(5f, One<EnemyDetector>().currentDetectionTime);
        Play("1 Crouch", "20 Horizontal=1");
        Assert.True(ear.hearsPlayer && One<EnemyDetector>().currentDetectionTime < 5f);
        Place(0f, 0f);
        Assert.False(ear.hearsPlayer);
    }

    [Fact]
    public void EnemyPatrolsWaitsAndSkipsTheUsedTarget()
    {
        Level();
        var patrol = One<EnemyPatroler>();
        // Target 0 is single-use: once reached, currentTarget is 1 and the target object is
        // destroyed a frame later, after which the reference compares equal to null.
        var singleUse = patrol.targets[0];
        Until(() => patrol.onTarget);
        Assert.Equal(1, patrol.currentTarget);
        // The bounds are the default cooldown range 1 to 3, the lower one less one frame of 1/60
        // already counted down.
        Assert.InRange(patrol.currentCooldownTimer, 1f - 1f / 60f, 3f);
        Play("1");
        Assert.True(singleUse == null);
        Until(() => !patrol.onTarget);
        float z = patrol.transform.position.z;
        Play("30");
        Assert.True(patrol.transform.position.z < z);
        // Reaching index 3 and then 1 again shows the lap wraps past the destroyed target 0, which
        // Patrol skips by advancing the index.
        Until(() => patrol.currentTarget == 3);
        Until(() => patrol.currentTarget == 1);
    }

    [Fact]
    public void EnemySightCountsDownShowsTheMeterRecoversAndAlerts()
    {
        Level();
        var detector = One<EnemyDetector>();
        var meter = One<UserInterface>().detectionMeter;
        var camera = One<PlayerCamera>().transform;
        Place(1f, 13f);
        // In view at 1, 13 the count drops below 4.5 from its full 5; the meter is then turned
        // about z by minus the signed yaw from the camera's flattened forward to the enemy, and
        // grows more opaque as the count keeps falling.
        Until(() => detector.currentDetectionTime < 4.5f);
        float alpha = meter.GetComponent<UnityEngine.UI.Image>().color.a;
        Vector3 toEnemy = detector.transform.position - camera.position;
        toEnemy.y = 0f;
        float angle = Vector3.SignedAngle(camera.forward, toEnemy.normalized, Vector3.up);
        Assert.True(Quaternion.Angle(Quaternion.Euler(0f, 0f, -angle), meter.GetComponent<RectTransform>().localRotation) < 1f);
        Assert.Contains("meter on", Play("30"));
        Assert.True(meter.GetComponent<UnityEngine.UI.Image>().color.a > alpha);
        float count = detector.currentDetectionTime;
        // Out of view the count recovers by over 0.5 in 60 frames, and GameManager.lowestDetection
        // follows it.
        Place(1f, 0f);
        Play("60");
        Assert.True(detector.currentDetectionTime > count + 0.5f);
        Near(detector.currentDetectionTime, One<GameManager>().lowestDetection);
        Place(3f, 29f);
        // Strafing back and forth at 3, 29 runs until the base is alerted, after which the meter
        // is reported off.
        Until(() => Move.BaseAlerted, "30 Horizontal=1", "30 Horizontal=-1");
        Assert.Contains("meter off", Play("1"));
    }

    [Fact]
    public void ShotEnemyLeavesACorpseThatCanBeCarried()
    {
        Level();
        // Two shots kill the enemy: no enemies remain and one corpse lies at x 0, y 0.5.
        Assert.Contains("enemies 0  | corpses 1 ", Play("30 Aim", "1 Aim Fire1", "1 Aim", "1 Aim Fire1", "30"));
        var corpse = Tagged("Corpse");
        Near(0f, corpse.position.x);
        Near(0.5f, corpse.position.y, 0.01f);
        // Standing 1.3 short of the corpse, E picks it up; only the carried body's collider is
        // disabled, and after the corpse is dropped and the hostage carried instead, the corpse's
        // collider is on again.
        Place(0f, corpse.position.z - 1.3f);
        Assert.Contains("carrying", Play("1 E", "1"));
        Assert.True(corpse.GetComponent<Rigidbody>().isKinematic && !corpse.GetComponent<SphereCollider>().enabled);
        Assert.True(Tagged("Hostage").GetComponent<BoxCollider>().enabled);
        Play("1 E");
        Place(0f, 0f);
        Assert.Contains("carrying", Play("1 Mouse_X=45", "40 Vertical=1", "1 E", "1"));
        Assert.True(corpse.GetComponent<SphereCollider>().enabled);
    }

    [Fact]
    public void WallCameraSweepsRecoversOutOfViewAndAlerts()
    {
        Level();
        var wallCamera = One<WallCamera>();
        // The model is the camera's parent, and its yaw changing over 60 frames shows the sweep;
        // in view at -20, 14 the count falls below 4.1, out of view it climbs back over 4.9 within
        // 60 frames, and staying in view ends in an alert.
        var model = wallCamera.transform.parent;
        float yaw = model.eulerAngles.y;
        Place(-20f, 14f);
        Play("60");
        Assert.NotEqual(yaw, model.eulerAngles.y);
        Assert.True(wallCamera.currentDetectionTime < 4.1f);
        Place(0f, 0f);
        Play("60");
        Assert.True(wallCamera.currentDetectionTime > 4.9f);
        Place(-20f, 14f);
        Until(() => Move.BaseAlerted);
    }

    [Fact]
    public void TurretSweepsAlertsThenTurnsToThePlayer()
    {
        Level();
        // The turret's parent is the model that turns: it sweeps before the alert, then aims at
        // the player and hits it.
        var turret = One<Turret>().transform.parent;
        Place(20f, 7f);
        float yaw = turret.eulerAngles.y;
        Play("30");
        Assert.NotEqual(yaw, turret.eulerAngles.y);
        Until(() => Move.BaseAlerted);
        Play("90");
        // The model's front is its -z side, as RotateModel's LookRotation(-lookAtPoint) has it.
        Assert.True(Vector3.Angle(turret.forward, turret.position - Tagged("EnemyAimTarget").position) < 5f);
        Assert.True(One<Health>().currentHealth < 100);
    }

    [Fact]
    public void GeneratorSwitchesTheSecurityOff()
    {
        Level();
        // Walking diagonally back and left for 115 frames reaches the generator; E deactivates the
        // wall camera's and turret's models, paints the box red and sets BaseAlertTime to 10.
        Play("115 Horizontal=-1 Vertical=-1", "1 E");
        Assert.Contains("Generator Disabled!!!", log.ToString());
        Assert.False(One<WallCamera>().transform.parent.gameObject.activeSelf || One<Turret>().transform.parent.gameObject.activeSelf);
        Assert.Equal(Color.red, One<Generator>().box.GetComponent<Renderer>().material.color);
        Assert.Equal(10f, One<GameManager>().BaseAlertTime);
    }

    [Fact]
    public void GateOpensOnlyWithTheKeyAndClosesBehindThePlayer()
    {
        Level();
        // The gate's first child is the moving part: it stays down at y 1 without the key while
        // the key keeps turning; once the key is taken, hasKey is set and the key object
        // destroyed, the gate rises to 4, and it drops to 1 again after the player has gone
        // through.
        var gate = One<Gate>().transform.GetChild(0);
        var key = One<Key>().transform;
        var turned = key.rotation;
        Play("120 Vertical=-1", "60");
        Near(1f, gate.position.y, 0.01f);
        Assert.True(Quaternion.Angle(turned, key.rotation) > 1f);
        Play("120 Vertical=1", "40 Horizontal=-1 Vertical=-1");
        Assert.True(One<missionONE>().hasKey && key == null);
        Play("40 Horizontal=1 Vertical=1", "120 Vertical=-1", "60");
        Near(4f, gate.position.y, 0.01f);
        Play("60 Vertical=1", "60");
        Near(1f, gate.position.y, 0.01f);
    }

    [Fact]
    public void MissionBlockStopsThePlayerOnlyWhileABodyIsCarried()
    {
        Level();
        // Without a body the player walks past x -10 through the block; after a restart with the
        // hostage carried, the block reports solid and stops the player at x -9.5.
        Play("200 Horizontal=-1 Vertical=1");
        Assert.True(Player.position.x < -10f);
        Host.Start();
        Level();
        Play("1 Mouse_X=45", "40 Vertical=1", "1 E");
        Place(-11f, 8f);
        Assert.Contains("block solid", Play("60 Vertical=1"));
        Near(-9.5f, Player.position.x, 0.01f);
    }

    [Fact]
    public void ExtractionNeedsTheHostageInTheZone()
    {
        Level();
        Play("1 Mouse_X=45", "40 Vertical=1", "1 E");
        // With the hostage carried into the zone at 8, -8, the first E only drops it and the scene
        // stays 1; the second E, with the hostage lying in the zone, returns to the menu, scene 0,
        // and frees the cursor.
        Place(8f, -8f);
        Assert.StartsWith("scene 1 ", Play("1 E", "60"));
        Assert.StartsWith("scene 0 ", Play("1 E"));
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
    }

    [Fact]
    public void LadderIsClimbedInsteadOfDiving()
    {
        Level();
        Place(8f, 5f);
        // Jump at the ladder starts a climb instead of a dive, with the movement script off and
        // Dive unset; 30 frames of forward input raise the player 1.5, and at the top the movement
        // script is back on.
        Play("30 Vertical=1", "1 Jump");
        Assert.False(Move.enabled || Tagged("PlayerBody").GetComponent<Animator>().GetBool("Dive"));
        float y = Player.position.y;
        Play("30 Vertical=1");
        Near(y + 1.5f, Player.position.y);
        Play("60 Vertical=1");
        Assert.True(Move.enabled);
    }

    [Fact]
    public void EscapeGoesBackToTheMenu()
    {
        Level();
        // Escape in the level loads scene 0 and unlocks and shows the cursor.
        Assert.StartsWith("scene 0 ", Play("1 Escape"));
        Assert.True(Cursor.lockState == CursorLockMode.None && Cursor.visible);
    }

    [Fact]
    public void CoverListsHoldOnlyTheCoverHiddenBehindSomethingElse()
    {
        Level();
        // Only Hidden Cover is listed, by both the field of view and the movement script; after
        // every cover is retagged Shelter and both coverTag fields are set to match, the lists are
        // unchanged, so they follow coverTag rather than a fixed tag.
        Play("30");
        Assert.Equal(new[] { "Hidden Cover" }, One<PlayerFieldOfView>().availableCovers.Select(c => c.name));
        Assert.Equal(new[] { "Hidden Cover" }, Move.availableCovers.Select(c => c.name));
        foreach (var cover in GameObject.FindGameObjectsWithTag("Cover"))
        {
            cover.tag = "Shelter";
        }
        One<PlayerFieldOfView>().coverTag = Move.coverTag = "Shelter";
        Play("30");
        Assert.Equal(new[] { "Hidden Cover" }, One<PlayerFieldOfView>().availableCovers.Select(c => c.name));
        Assert.Equal(new[] { "Hidden Cover" }, Move.availableCovers.Select(c => c.name));
    }
}
