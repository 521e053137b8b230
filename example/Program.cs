// The start: builds the scene and plays a fixed stretch of input, printing a line each second.
using System.Linq;
using UnityEngine;

// A fixed seed makes every run print the same lines.
Random.InitState(7);
var scene = new Scene();
var hud = new[] { scene.hitmarker, scene.critHitmarker, scene.damageOverlay };
var shown = new GameObject[0];
int frames = 0;
scene.eachFrame = () =>
{
    // Reports only elements that turned on since the last frame, so a hitmarker held on for
    // several frames is logged once.
    foreach (var element in hud.Where(e => e.activeSelf).Except(shown)) Debug.Log($"HUD: {element.name} shown");
    shown = hud.Where(e => e.activeSelf).ToArray();
    // Every 50th frame, the once-a-second line the header describes.
    if (++frames % 50 == 0)
        Debug.Log($"-- player at {scene.player.transform.position}, grounded {PlayerMovement.instance.IsGrounded()}, "
            + $"health bar {scene.healthBar.fillAmount:F2}, ducks alive {Object.FindObjectsOfType<BoxCollider>().Count(c => c.gameObject.tag == "Hitbox")}");
};

scene.Play(1.5f, "Vertical", 1f); // walk
scene.Play(1f, "Horizontal", 1f); // strafe
scene.Play(.2f, "Mouse X", 20f); // look around, then a little down
scene.Play(.02f, "Mouse Y", -10f);
scene.Play(.1f, key: KeyCode.Space); // jump
scene.Play(1f);
scene.Play(.3f, "Mouse ScrollWheel", .05f); // scroll
scene.Play(4f, "Mouse X", 1f, KeyCode.Mouse0); // hold fire, sweeping the view
scene.Play(3f, "Vertical", 1f); // walk off the edge into the water
scene.Play(2f);
