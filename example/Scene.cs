// The host's part: the scene as a Unity scene file would hold it, with blank placeholders for the art.
using System.Collections.Generic;
using MoreMountains.Feedbacks;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// Layer numbers for the floor and the duck hitboxes; masks are built as 1 &lt;&lt; layer, so
    /// the ground mask is 64 and the pistol's shoot mask is 64 | 128 = 192.
    /// </summary>
    public const int GroundLayer = 6, HitboxLayer = 7;

    public GameObject player, view, tilt, jumpBobHolder, mainCamera, recoilHolder, duckPrefab, scrollRotator, circle, hitmarker, critHitmarker, damageOverlay;
    public Transform orientation;
    public Image healthBar;
    /// <summary>
    /// Called after each frame that Play runs; if it is null, nothing extra runs.
    /// </summary>
    public System.Action eachFrame;

    public Scene()
    {
        // Reset comes first because each new GameObject registers itself with Host; without it,
        // objects from an earlier Scene would stay live and keep being updated.
        Host.Reset();

        // A floor on the ground layer, its top at y = 0; off its edge the player falls into the water
        var floor = Make("Floor", null, new Vector3(0f, -.5f, 0f), new Vector3(20f, 1f, 20f));
        floor.layer = GroundLayer;
        floor.AddComponent<BoxCollider>();

        // The player: root, orientation, and the view down to the gun
        player = Make("Player", null, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
        // Under the physics step shown here, damping 5 divides the velocity by 1 + 5 × 0.02 = 1.1
        // on every 0.02 s step.
        player.AddComponent<Rigidbody>().linearDamping = 5f;
        player.AddComponent<CapsuleCollider>();
        orientation = Make("Orientation", player).transform;
        view = Make("View", player, new Vector3(0f, .6f, 0f));
        // Each link from View through Tilt, JumpBob and Damage Shake to Main Camera carries one
        // effect, so their local offsets and rotations stack onto the camera and the gun below it.
        tilt = Make("Tilt", view);
        jumpBobHolder = Make("JumpBob", tilt);
        var damageShake = Make("Damage Shake", jumpBobHolder).AddComponent<MMF_Player>();
        mainCamera = Make("Main Camera", damageShake.gameObject);
        mainCamera.tag = "MainCamera";
        mainCamera.AddComponent<Camera>();
        recoilHolder = Make("Gun", mainCamera, new Vector3(.3f, -.25f, .5f));

        // Set writes fields by name through reflection, so a misspelt name throws; the casts to
        // LayerMask are needed because SetValue does not apply the implicit int conversion.
        player.AddComponent<PlayerMovement>().Set("orientation", orientation).Set("groundMask", (LayerMask)(1 << GroundLayer));
        player.AddComponent<Player>().Set("damageShake", damageShake).Set("waterSound", Sound("Water", player))
            .Set("waterSounds", new List<AudioClip> { new AudioClip { name = "splash" }, new AudioClip { name = "plop" } });
        player.AddComponent<FootstepSounds>().Set("footstepSound", Sound("Footstep", player)).Set("footstepLandingSound", Sound("Landing", player));
        view.AddComponent<PlayerLook>().Set("orientation", orientation);
        tilt.AddComponent<CameraTilt>();
        jumpBobHolder.AddComponent<JumpBob>().Set("jumpBobHolder", jumpBobHolder.transform);
        mainCamera.AddComponent<Pistol>()
            .Set("shootSound", Sound("Shot", mainCamera)).Set("impactSound", Sound("Impact", mainCamera))
            .Set("critImpactSound", Sound("Crit Impact", mainCamera)).Set("critDingSound", Sound("Crit Ding", mainCamera))
            .Set("recoilHolder", recoilHolder.transform).Set("cameraTransform", mainCamera.transform)
            .Set("normalImpact", Host.Prefab(new GameObject("Impact"))).Set("duckImpact", Host.Prefab(new GameObject("Duck Impact")))
            .Set("shootLayers", (LayerMask)(1 << GroundLayer | 1 << HitboxLayer));

        // The HUD
        var hud = Make("HUD", null);
        hitmarker = Make("Hitmarker", hud);
        critHitmarker = Make("Crit Hitmarker", hud);
        damageOverlay = Make("Damage Overlay", hud);
        // The hitmarkers and the overlay start hidden, and UI turns each one on only for its
        // display time.
        foreach (var element in new[] { hitmarker, critHitmarker, damageOverlay }) element.SetActive(false);
        healthBar = Make("Health Bar", hud).AddComponent<Image>();
        hud.AddComponent<UI>().Set("hitmarker", hitmarker).Set("critHitmarker", critHitmarker)
            .Set("damageOverlay", damageOverlay).Set("healthBar", healthBar);

        // The duck prefab: a body, and a body and a head hitbox that the pistol shoots
        duckPrefab = Make("Duck", null, default, new Vector3(.8f, 1f, .8f));
        duckPrefab.AddComponent<Rigidbody>().mass = 5f;
        duckPrefab.AddComponent<CapsuleCollider>();
        duckPrefab.AddComponent<Animator>();
        var hitbox = Make("Hitbox", duckPrefab, default, Vector3.one * .9f);
        hitbox.tag = "Hitbox";
        var head = Make("Head", duckPrefab, new Vector3(0f, .6f, .3f), Vector3.one * .4f);
        head.tag = "Hitbox Crit";
        // Both boxes go on HitboxLayer so the shoot mask reaches them; because they sit under the
        // duck's Rigidbody, the physics step does not treat them as ground.
        foreach (var box in new[] { hitbox, head }) { box.layer = HitboxLayer; box.AddComponent<BoxCollider>(); }
        duckPrefab.AddComponent<Duck>().Set("quacks", new List<AudioClip> { new AudioClip { name = "quack" } })
            .Set("quack", Sound("Quack", duckPrefab)).Set("painSound", Sound("Pain", duckPrefab))
            .Set("hitboxes", new List<GameObject> { hitbox, head });
        // Taking the duck out of the scene leaves it only as a template; it and its children are
        // no longer live.
        Host.Prefab(duckPrefab);

        // The spawner; the last point is too near the player
        var spawnPoints = new List<Transform>();
        // The last point lies about 3.04 from the player's start, the square root of 0.5² + 3².
        foreach (var point in new[] { new Vector3(8f, .5f, 8f), new Vector3(-8f, .5f, 8f), new Vector3(8f, .5f, -8f), new Vector3(-8f, .5f, -8f), new Vector3(0f, .5f, 3f) })
            spawnPoints.Add(Make("Spawn Point", null, point).transform);
        Make("GameHandler", null).AddComponent<GameHandler>().Set("duck", duckPrefab).Set("spawnPoints", spawnPoints);

        scrollRotator = Make("Scroll Camera", null, new Vector3(0f, 5f, -10f));
        scrollRotator.AddComponent<RotateOnScroll>();
        circle = Make("Circle", null, new Vector3(3f, 1.6f, 6f));
        circle.AddComponent<BillboardLineRendererCircle>();
    }

    // Holds an axis or a key, or neither, for a stretch of frames.
    public void Play(float seconds, string axis = null, float value = 0f, KeyCode? key = null)
    {
        if (axis != null) Host.axes[axis] = value;
        if (key != null) Host.keys.Add(key.Value);
        // Frames are counted by rounding, so 1 s runs 50 frames of 0.02 s and 0.01 s rounds to
        // none; each Host.Run call then runs exactly one frame.
        for (int n = (int)System.MathF.Round(seconds / Time.deltaTime); n > 0; n--)
        {
            Host.Run(Time.deltaTime);
            eachFrame?.Invoke();
        }
        // Releasing the input afterwards keeps it from carrying into the next Play; a key that was
        // already held before this call is released too.
        if (axis != null) Host.axes[axis] = 0f;
        if (key != null) Host.keys.Remove(key.Value);
    }

    private static GameObject Make(string name, GameObject parent, Vector3 localPosition = default, Vector3? localScale = null)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the root; the parent is set before the local values
        // so that they are relative to it.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.localPosition = localPosition;
        gameObject.transform.localScale = localScale ?? Vector3.one;
        return gameObject;
    }

    private static AudioSource Sound(string name, GameObject parent) => Make(name, parent).AddComponent<AudioSource>();
}
