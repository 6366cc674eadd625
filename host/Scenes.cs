// The scenes, built in code with every inspector field that a script reads set, as a scene file would.
// 0 is the menu. 1 and 2 are one placeholder test level: the game's own levels and art are not part
// of this source. Trigger volumes are on layer 2 (Ignore Raycast), as Unity scenes keep them.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    const int IgnoreRaycast = 2, PlayerLayer = 8, ClimbLayer = 9, CoverLayer = 10;

    /// <summary>
    /// Engine.LoadScene calls this after clearing the old objects. Every scene gets the tagged
    /// manager and three menu panels under a canvas. Index 0 adds only the options slider and
    /// returns. Any other index hides all three panels and builds the same level.
    /// </summary>
    public static void Build(int index)
    {
        var manager = Make("GameManager", 0f, 0f, 0f).AddComponent<GameManager>();
        // EnemyDetector.Start finds the manager by this tag; without it, FindWithTag gives null
        // and the GetComponent call on it throws.
        manager.gameObject.tag = "Manager";
        var canvas = Make("Canvas", 0f, 0f, 0f);
        manager.MainMenuPanel = Make("Main Menu", 0f, 0f, 0f, canvas.transform);
        manager.MissionsMenuPanel = Make("Missions Menu", 0f, 0f, 0f, canvas.transform);
        manager.OptionsMenuPanel = Make("Options Menu", 0f, 0f, 0f, canvas.transform);
        // Only the main menu starts shown in scene 0, so Host's status lists just that panel.
        manager.MissionsMenuPanel.SetActive(false);
        manager.OptionsMenuPanel.SetActive(false);
        if (index == 0)
        {
            // The slider sits under the hidden options panel; Host still reaches it, because its
            // Find searches every object, active or not.
            var slider = Make("Volume Slider", 0f, 0f, 0f, manager.OptionsMenuPanel.transform, typeof(Slider));
            Set(canvas.AddComponent<Options>(), "volumeSlider", slider.GetComponent<Slider>());
            return;
        }
        manager.MainMenuPanel.SetActive(false);
        Level(manager);
    }

    static void Level(GameManager manager)
    {
        // A 2 m slab centred 1 m down, so its top face is at y = 0, the spawn height.
        Solid("Ground", 0f, -1f, 0f, new Vector3(120f, 2f, 120f));

        // The player at the spawn, (0, 0, 0), facing +z.
        var player = Make("Player", 0f, 0f, 0f, null, typeof(CharacterController), typeof(PlayerFieldOfView));
        // EnemyDetector.Start finds the player by this tag, and FieldOfView counts a sighting only
        // when its ray first hits a collider with it.
        player.tag = "Player";
        player.layer = PlayerLayer;
        var move = player.AddComponent<CharacterMovementScript>();
        move.climbDistance = 1f;
        // 1 << 9 = 512 selects the climb box's layer and 1 << 10 = 1024 the two covers' layer.
        move.climbLayer = 1 << ClimbLayer;
        move.coverLayer = 1 << CoverLayer;
        // A child 1 m up and 1.2 m ahead, so it moves and turns with the player.
        move.carryBody = Make("Carry Point", 0f, 1f, 1.2f, player.transform).transform;
        var noise = Trigger("Noise Range", 0f, 1f, 0f, typeof(SphereCollider), player.transform);
        noise.GetComponent<SphereCollider>().radius = 8f;
        var sound = noise.AddComponent<PlayerSoundMaker>();
        // EnemyHearNoise sets hearsPlayer only for a noise of at least its threshold, 0.5 here.
        // Passed as they stand, 1 and 2 reach it and 0.3 and 0.1 do not.
        sound.CMs = move;
        sound.MoveSound = 1f;
        sound.crouchSound = 0.3f;
        sound.crawlSound = 0.1f;
        sound.sprintSound = 2f;
        var body = Make("PlayerBody", 0f, 0f, 0f, player.transform, typeof(Animator), typeof(Renderer));
        body.tag = "PlayerBody";
        Make("Interact Point", 0f, 0.5f, 0.4f, body.transform).tag = "interect";
        // FieldOfView measures distance and angle to this root object, which stays at (0, 0.8, 0)
        // unless a script moves it.
        Make("EnemyAimTarget", 0f, 0.8f, 0f).tag = "EnemyAimTarget";

        var camera = Make("Main Camera", 0f, 1.6f, -3f, null, typeof(Camera), typeof(AudioSource));
        camera.tag = "MainCamera";
        var view = camera.AddComponent<PlayerCamera>();
        view.aimFov = 40f;
        view.tpsFov = 60f;
        // 1 << 2 | 1 << 8 = 4 | 256 = 260, and ~260 clears just those two bits, leaving out the
        // triggers' layer and the player's.
        view.collisionLayer = ~(1 << IgnoreRaycast | 1 << PlayerLayer);
        view.mat = body.GetComponent<Renderer>();
        // Aim targets sit 0.3 m right of and 1 m behind the player, and look targets sit on its
        // axis. Each pair is at 1.6, 1.1 and 0.6 m for standing, crouching and crawling.
        view.aimCamTarget = Make("Aim Target", 0.3f, 1.6f, -1f, player.transform).transform;
        view.crouchAimCamTarget = Make("Crouch Aim Target", 0.3f, 1.1f, -1f, player.transform).transform;
        view.crawlingAimCamTarget = Make("Crawl Aim Target", 0.3f, 0.6f, -1f, player.transform).transform;
        view.lookCamTarget = Make("Look Target", 0f, 1.6f, 0f, player.transform).transform;
        view.crouchLookCamTarget = Make("Crouch Look Target", 0f, 1.1f, 0f, player.transform).transform;
        view.crawlLookCamTarget = Make("Crawl Look Target", 0f, 0.6f, 0f, player.transform).transform;
        var bullet = Make("Bullet", 0f, 0f, 0f, null, typeof(SphereCollider), typeof(Rigidbody));
        bullet.tag = "Bullet";
        bullet.layer = IgnoreRaycast;
        bullet.GetComponent<SphereCollider>().radius = 0.05f;
        bullet.GetComponent<SphereCollider>().isTrigger = true;
        bullet.GetComponent<Rigidbody>().useGravity = false;
        // Removed from Engine.objects, so only the copies that Instantiate makes take part in the
        // scene.
        Engine.Prefab(bullet);
        // The array order gives the index Host prints as weapon. Index 0 is the pistol:
        // semi-automatic, no scope, 10-round magazine, 50 damage. Index 1 is the rifle: automatic,
        // scoped, 0.1 rate, 30-round magazine, 20 damage.
        view.weapons = new[] { Gun("Pistol", camera, bullet, false, 0f, 30, 10, 50, 60f), Gun("Rifle", camera, bullet, true, 0.1f, 60, 30, 20, 20f) };

        var ui = Make("UI", 0f, 0f, 0f).AddComponent<UserInterface>();
        view.UI = ui;
        view.crossHair = Make("Crosshair", 0f, 0f, 0f, ui.transform);
        // Host reports hit when this dot's Image colour equals ui.hit, the red set next.
        ui.C_Dot = Make("Dot", 0f, 0f, 0f, view.crossHair.transform, typeof(Image));
        ui.hit = new Color32(255, 0, 0, 255);
        ui.noHit = new Color32(255, 255, 255, 255);
        // Listing RectTransform makes the GameObject use it as its transform.
        ui.detectionMeter = Make("Detection Meter", 0f, 0f, 0f, ui.transform, typeof(RectTransform), typeof(Image));
        ui.GM = manager;
        ui.cam = camera;
        ui.cMS = player;
        view.bulletCounter = Make("Ammo Counter", 0f, 0f, 0f, ui.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        // Health goes on the player itself, which is where Host's move.GetComponent<Health>()
        // finds it.
        player.AddComponent<Health>().deathPanel = Make("Death Panel", 0f, 0f, 0f, ui.transform);

        // Ahead, 4 m: a low cover (so that a ray from the player's feet to it passes under the player's
        // box). Left, 4 m: the climbable box. Right, 4 m (and 0.75 m ahead, where a turn while walking
        // brings the player): the hostage; 8 m: a wall and, 11 m, a second cover hidden behind it.
        Solid("Cover", 0f, 0.3f, 4f, new Vector3(4f, 0.6f, 1f), CoverLayer).tag = "Cover";
        // Centred 0.5 m up and 1 m high, so its top is 1 m above the ground; layer 9 matches
        // climbLayer.
        Solid("Climb Box", -4f, 0.5f, 0f, new Vector3(1f, 1f, 4f), ClimbLayer);
        // A centre 0.9 m up and a height of 1.8 m make the collider span y = 0 to 1.8, standing on
        // the ground.
        var hostage = Make("Hostage", 4f, 0f, 0.75f, null, typeof(BoxCollider), typeof(Rigidbody), typeof(Hostage));
        hostage.tag = "Hostage";
        hostage.GetComponent<BoxCollider>().center = new Vector3(0f, 0.9f, 0f);
        hostage.GetComponent<BoxCollider>().size = new Vector3(1f, 1.8f, 1f);
        // 1 m thick (x 7.5 to 8.5) and 3 m wide along z, so a line from the spawn along +x meets
        // it before the hidden cover at x = 11.
        Solid("Wall", 8f, 1f, 0f, new Vector3(1f, 2f, 3f));
        Solid("Hidden Cover", 11f, 0.3f, 0f, new Vector3(1f, 0.6f, 3f), CoverLayer).tag = "Cover";

        // Front left, (-8, 8): missionONE's block. Back left: the key at (-3, -3), the generator's zone
        // at (-8, -8). Behind, 12 m: the gate's zone, its panel 3 m to the right of it. Back right,
        // (8, -8): the extraction zone. Front right, (8, 8): the ladder's zone.
        var mission = Make("Mission", 0f, 0f, 0f).AddComponent<missionONE>();
        // Host reports the block as open once its collider is a trigger.
        mission.block = Solid("Mission Block", -8f, 1f, 8f, new Vector3(2f, 2f, 2f));
        Trigger("Key", -3f, 0.5f, -3f, typeof(SphereCollider)).AddComponent<Key>().mission1 = mission;
        // The zone spans x and z from -9.5 to -6.5. Its box child at local (0, -0.5, -2) lands at
        // world (-8, 0.5, -10), outside the zone.
        var generator = Trigger("Generator", -8f, 1f, -8f, typeof(BoxCollider)).AddComponent<Generator>();
        generator.GetComponent<BoxCollider>().size = new Vector3(3f, 2f, 3f);
        generator.box = Make("Generator Box", 0f, -0.5f, -2f, generator.transform, typeof(Renderer));
        var gate = Trigger("Gate", 0f, 1f, -12f, typeof(BoxCollider)).AddComponent<Gate>();
        gate.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 2f);
        // Made at the root and then parented, so the parent setter keeps it at world (3, 1, -12),
        // local (3, 0, 0). As the gate's first child, it is what Host reads with GetChild(0).
        Solid("Gate Panel", 3f, 1f, -12f, new Vector3(0.2f, 2f, 4f)).transform.parent = gate.transform;
        gate.openPosition = new Vector3(3f, 4f, -12f);
        gate.missionScript = mission;
        var extraction = Trigger("Extraction Zone", 8f, 1f, -8f, typeof(BoxCollider)).AddComponent<ExtractionZone>();
        extraction.GetComponent<BoxCollider>().size = new Vector3(4f, 2f, 4f);
        extraction.Manager = manager;
        // Centred 2 m up and 4 m high, so the zone reaches from the ground to y = 4.
        Trigger("Ladder", 8f, 2f, 8f, typeof(BoxCollider)).AddComponent<ladderScript>().GetComponent<BoxCollider>().size = new Vector3(2f, 4f, 2f);

        // Ahead, 30 m: the enemy, patrolling the +z axis between 22 and 36 m, out of sight of the spawn.
        var corpse = Make("Corpse", 0f, 0f, 0f, null, typeof(SphereCollider), typeof(Rigidbody));
        corpse.tag = "Corpse";
        var ragdoll = corpse.AddComponent<Corpse>();
        // Instantiate remaps these arrays, so each corpse copy lists its own collider and
        // rigidbody.
        ragdoll.cols = new Collider[] { corpse.GetComponent<SphereCollider>() };
        ragdoll.rigs = new[] { corpse.GetComponent<Rigidbody>() };
        Engine.Prefab(corpse);
        // With identity rotation, the enemy faces +z, away from the spawn. The aim target, about
        // 30 m off and 180 degrees behind, fails both the 12 m radius and the angle check.
        var enemy = Make("Enemy", 0f, 1f, 30f, null, typeof(BoxCollider), typeof(FieldOfView), typeof(EnemyHearNoise), typeof(EnemyDetector));
        enemy.tag = "Enemy";
        enemy.GetComponent<BoxCollider>().size = new Vector3(1f, 2f, 1f);
        enemy.GetComponent<FieldOfView>().radius = 12f;
        enemy.GetComponent<EnemyHearNoise>().hearingThreshold = 0.5f;
        enemy.AddComponent<EnemyHealth>().corpsePrefab = corpse;
        // The point at 27 m is the only single-use one; all three are trigger spheres on the z
        // axis, 1 m up.
        enemy.AddComponent<EnemyPatroler>().targets = new[] { Target(27f, true), Target(22f, false), Target(36f, false) };
        // A 0.5 m cube spanning y 2.0 to 2.5, resting on the enemy box's top. Parenting it after
        // placing keeps it there and makes it follow the enemy.
        var head = Solid("Head", 0f, 2.25f, 30f, new Vector3(0.5f, 0.5f, 0.5f));
        head.tag = "EnemyPart";
        head.transform.parent = enemy.transform;

        // Front left, (-20, 10): the wall camera, watching +z. Front right, (20, 10): the turret,
        // watching -z. The generator switches both off.
        var wallCamera = Make("Wall Camera", -20f, 2f, 10f);
        // Local (0, -1, 5) puts the zone at world (-20, 1, 15), covering x -24 to -16 and z 10 to
        // 20.
        var wallView = Trigger("Wall Camera View", 0f, -1f, 5f, typeof(BoxCollider), wallCamera.transform).AddComponent<WallCamera>();
        wallView.GetComponent<BoxCollider>().size = new Vector3(8f, 3f, 10f);
        // Every layer but Ignore Raycast, where this scene's trigger volumes are.
        wallView.mask = ~(1 << IgnoreRaycast);
        Set(wallView, "startRight", true);
        var turret = Make("Turret", 20f, 1.5f, 10f);
        // At world (20, 1, 6), the 12 m square zone covers x 14 to 26 and z 0 to 12.
        var turretView = Trigger("Turret View", 0f, -0.5f, -4f, typeof(BoxCollider), turret.transform).AddComponent<Turret>();
        turretView.GetComponent<BoxCollider>().size = new Vector3(12f, 3f, 12f);
        // World (20, 1.5, 9.5). Unlike a gun's, this firePoint is a GameObject.
        turretView.firePoint = Make("Turret Fire Point", 0f, 0f, -0.5f, turret.transform);
        generator.securityObjects = new[] { wallCamera, turret };
    }

    /// <summary>
    /// The parent is set while the new object is still at the origin, and localPosition is then
    /// overwritten. So x, y and z are offsets from the parent, or world coordinates without one.
    /// </summary>
    static GameObject Make(string name, float x, float y, float z, Transform parent = null, params Type[] components)
    {
        var made = new GameObject(name, components);
        made.transform.parent = parent;
        made.transform.localPosition = new Vector3(x, y, z);
        return made;
    }

    static GameObject Solid(string name, float x, float y, float z, Vector3 size, int layer = 0)
    {
        var solid = Make(name, x, y, z, null, typeof(BoxCollider));
        solid.GetComponent<BoxCollider>().size = size;
        solid.layer = layer;
        return solid;
    }

    static GameObject Trigger(string name, float x, float y, float z, Type shape, Transform parent = null)
    {
        var trigger = Make(name, x, y, z, parent, shape);
        trigger.GetComponent<Collider>().isTrigger = true;
        trigger.layer = IgnoreRaycast;
        return trigger;
    }

    static Transform Target(float z, bool singleUse)
    {
        var target = Trigger("Target", 0f, 1f, z, typeof(SphereCollider));
        target.AddComponent<Target>().isSingleUse = singleUse;
        return target.transform;
    }

    static GameObject Gun(string name, GameObject camera, GameObject bullet, bool automatic, float rate, int total, int magazine, int damage, float scopeFov)
    {
        var gun = Make(name, 0.2f, -0.2f, 0.5f, camera.transform);
        var info = gun.AddComponent<GunInfo>();
        // Both flags follow automatic, so only the rifle has a scope.
        info.shootingMod = automatic;
        info.hasScope = automatic;
        info.shootingRate = rate;
        info.totalAmmoCount = total;
        info.magazineSize = magazine;
        info.ammoInMagazine = magazine;
        info.BulletDamage = damage;
        info.BulletForce = 100f;
        info.BulletSpeed = 40f;
        info.scopeFOV = scopeFov;
        info.bulletPrefab = bullet;
        info.firePoint = Make(name + " Fire Point", 0f, 0f, 0.3f, gun.transform).transform;
        info.shotSound1 = new AudioClip { name = name + " Shot" };
        return gun;
    }

    static void Set(object script, string field, object value)
    {
        // GetField finds only non-public fields visible on the script's type, not private ones of
        // a base class. A public or misspelled field gives null, and SetValue on it throws
        // NullReferenceException.
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
    }
}
