using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// What the four scene files would hold, in build order: objects, components and the values set in the Inspector.
/// The level is made of plain boxes; materials are blank placeholders.
/// </summary>
public static class Scenes
{
    public static readonly Action[] BuildOrder = { MenuScene, LevelScene, DeathScene, WinnerScene };
    public static readonly Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();
    public static MonoBehaviour Screen;

    static Scenes()
    {
        string[] layers = { "Ground", "Grappleable", "BigObject", "BigEnemy", "SmallEnemy", "Player", "Interactable" };
        Engine.LayerNames[0] = "Default";
        layers.CopyTo(Engine.LayerNames, 6);
    }

    private static void MenuScene()
    {
        Objects.Clear();
        MainMenu menu = Make("Main Menu", Vector3.zero, null).AddComponent<MainMenu>();
        menu.Help = Make("Help", Vector3.zero, null);
        Screen = menu;
    }

    private static void DeathScene()
    {
        Objects.Clear();
        Screen = Make("Death Screen", Vector3.zero, null).AddComponent<Death>();
    }

    private static void WinnerScene()
    {
        Objects.Clear();
        Screen = Make("Winner Screen", Vector3.zero, null).AddComponent<WinnerScreen>();
    }

    private static void LevelScene()
    {
        Objects.Clear();
        Screen = null;
        int ground = Mask("Ground"), grappleable = Mask("Grappleable"), bigObject = Mask("BigObject");
        int bigEnemy = Mask("BigEnemy"), smallEnemy = Mask("SmallEnemy");

        // The ground ends 50 m ahead of the player's start.
        Box("Ground", new Vector3(0, -0.5f, -25), new Vector3(200, 1, 150), "Ground");

        GameObject player = Make("Player", Vector3.zero, null);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        player.AddComponent<Rigidbody>();
        player.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        GameObject camera = Make("Main Camera", new Vector3(0, 2, 0), player.transform);
        camera.tag = "MainCamera";
        Camera cam = camera.AddComponent<Camera>();
        PlayerMotor motor = player.AddComponent<PlayerMotor>();
        PlayerLook look = player.AddComponent<PlayerLook>();
        look.cam = cam;
        look.xSensitivity = 30;
        look.ySensitivity = 30;
        player.AddComponent<InputManager>();
        Set(player.AddComponent<PlayerInteract>(), "mask", (LayerMask)Mask("Interactable"));
        PlayerInventory inventory = player.AddComponent<PlayerInventory>();
        Health health = player.AddComponent<Health>();

        GameObject grapple = Make("Grapple Gun", new Vector3(-0.4f, -0.3f, 0.6f), camera.transform);
        GrappleGun grappleGun = grapple.AddComponent<GrappleGun>();
        grapple.AddComponent<LineRenderer>();
        rotateGun rotate = grapple.AddComponent<rotateGun>();
        grappleGun.GunTip = Make("Gun Tip", new Vector3(0, 0, 0.5f), grapple.transform).transform;
        grappleGun.camera = camera.transform;
        grappleGun.player = player.transform;
        grappleGun.rotateGun = rotate;
        grappleGun.whatIsGrappleable = rotate.whatIsGrappleable = grappleable;
        grappleGun.bigObject = rotate.bigObject = bigObject;
        grappleGun.BigEnemy = rotate.BigEnemy = bigEnemy;
        grappleGun.smallEnemy = rotate.smallEnemy = smallEnemy;
        rotate.grappling = grappleGun;
        rotate.mainCamera = cam;
        rotate.highlightMaterial = new Material();

        motor.grappleGun = grappleGun;
        motor.cameraTransform = camera.transform;
        motor.groundLayer = ground;
        motor.bigObject = bigObject;
        motor.normalFriction = new PhysicMaterial();
        motor.noFriction = new PhysicMaterial();

        GameObject bullet = Make("Bullet", Vector3.zero, null);
        bullet.AddComponent<SphereCollider>().radius = 0.1f;
        bullet.AddComponent<Rigidbody>().useGravity = false;
        Bullet bulletScript = bullet.AddComponent<Bullet>();
        bulletScript.groundLayer = ground;
        bulletScript.bigObject = bigObject;
        bulletScript.bigEnemy = bigEnemy;
        bulletScript.smallEnemy = smallEnemy;
        bullet.AddComponent<BulletTrailScriptableObject>();
        Engine.MakePrefab(bullet);

        string[] guns = { "Pistol", "Shotgun", "Sniper", "Rocket Launcher", "Lazer Beam" };
        string[] fields = { "pistol", "shotgun", "sniper", "rocketLauncher", "lazerBeam" };
        for (int i = 0; i < guns.Length; i++)
        {
            ItemSO item = ScriptableObject.CreateInstance<ItemSO>();
            item.item_type = (itemType)i;
            GameObject gun = Make(guns[i], new Vector3(0.3f, -0.2f, 0.5f), camera.transform);
            gun.AddComponent<ModularGun>();
            DamageGun damageGun = gun.AddComponent<DamageGun>();
            damageGun.PlayerCamera = camera.transform;
            damageGun.PlayerInventory = inventory;
            gun.AddComponent<DefaultGunValues>().PlayerInventory = inventory;
            gun.AddComponent<Items>().itemScriptableObject = item;
            MonoBehaviour script = i switch
            {
                0 => gun.AddComponent<Pistol>(),
                1 => gun.AddComponent<Shotgun>(),
                2 => gun.AddComponent<Sniper>(),
                3 => gun.AddComponent<RocketLauncher>(),
                _ => gun.AddComponent<LazerBeam>()
            };
            Set(script, "BulletPrefab", bullet);
            Set(script, "MuzzleTransform", Make(guns[i] + " Muzzle", new Vector3(0, 0, 0.5f), gun.transform).transform);
            Set(inventory, fields[i], gun);
            Set(inventory, fields[i] + "_SO", item);
        }
        Set(inventory, "cam", cam);

        GameObject hud = Make("HUD", Vector3.zero, null);
        UtilityDisplay display = hud.AddComponent<UtilityDisplay>();
        display.utilityText = Make("Utility Text", Vector3.zero, hud.transform).AddComponent<TextMeshProUGUI>();
        display.utilityText2 = Make("Utility Text 2", Vector3.zero, hud.transform).AddComponent<TextMeshProUGUI>();
        display.PlayerInventory = inventory;
        display.Health = health;

        Box("Thing", new Vector3(-2.5f, 2, 0), new Vector3(1, 1, 1), "Interactable").AddComponent<thing>().promptMessage = "Inspect the thing";
        Set(Box("Target", new Vector3(15, 1.5f, 0), new Vector3(1, 3, 2), "Default").AddComponent<Entity>(), "StartingHealth", 10f);
        Box("Grapple Point", new Vector3(0, 9, 30), new Vector3(4, 2, 2), "Grappleable").AddComponent<Renderer>().materials = new[] { new Material() };
        Box("Big Object", new Vector3(-20, 10, 20), new Vector3(6, 20, 6), "BigObject").AddComponent<Renderer>().materials = new[] { new Material() };

        GameObject enemyBullet = Make("Enemy Bullet", Vector3.zero, null);
        enemyBullet.AddComponent<SphereCollider>().radius = 0.1f;
        enemyBullet.AddComponent<Rigidbody>().useGravity = false;
        Bullet1 enemyBulletScript = enemyBullet.AddComponent<Bullet1>();
        enemyBulletScript.bigObject = bigObject;
        enemyBulletScript.PlayerMask = Mask("Player");
        enemyBulletScript.nonGrappleable = ground;
        Engine.MakePrefab(enemyBullet);

        GameObject flyingDrone = Drone("Flying Drone", new Vector3(0, 4, -80), 1, "SmallEnemy", 20);
        flyingDrone.AddComponent<FlyingEnemyAI>().projectile = enemyBullet;

        GameObject projectile = Make("Drone Projectile", Vector3.zero, null);
        projectile.AddComponent<SphereCollider>().radius = 0.2f;
        projectile.AddComponent<Rigidbody>().useGravity = false;
        bulletCleaner cleaner = projectile.AddComponent<bulletCleaner>();
        cleaner.projectile = projectile.transform;
        cleaner.bullet = projectile;
        Engine.MakePrefab(projectile);

        GameObject bigDrone = Drone("Big Drone", new Vector3(80, 10, 75), 3, "BigEnemy", 100);
        bigDrone.AddComponent<BigDroneBehaviour>().projectile = projectile;

        ThreshholdCheck threshold = Make("Threshold Check", Vector3.zero, null).AddComponent<ThreshholdCheck>();
        threshold.player = player.transform;
        threshold.winPos = Make("Win Position", new Vector3(0, 0, 40), null).transform;
    }

    private static GameObject Drone(string name, Vector3 position, float size, string layer, float health)
    {
        GameObject drone = Box(name, position, new Vector3(size, size, size), layer);
        drone.AddComponent<Rigidbody>();
        drone.AddComponent<Renderer>().materials = new[] { new Material() };
        Set(drone.AddComponent<Entity>(), "StartingHealth", health);
        return drone;
    }

    private static GameObject Box(string name, Vector3 position, Vector3 size, string layer)
    {
        GameObject box = Make(name, position, null);
        box.layer = LayerMask.NameToLayer(layer);
        box.AddComponent<BoxCollider>().size = size;
        return box;
    }

    private static GameObject Make(string name, Vector3 localPosition, Transform parent)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        obj.transform.localPosition = localPosition;
        Objects[name] = obj;
        return obj;
    }

    private static int Mask(string layer) => 1 << LayerMask.NameToLayer(layer);

    // A private [SerializeField] field, set by name as the scene file sets it.
    private static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
