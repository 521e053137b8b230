/*
 * Builds a fresh scene for each test, drives it with scripted input and frames, then checks
 * transforms, HUD objects, component states and how many log lines mention an event. The
 * constructor seeds Random and sends console output into a buffer that Heard searches, so each
 * test reads only what its own scene printed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The engine stand-in is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    private readonly Scene scene;
    private readonly StringWriter log = new StringWriter();

    public JobTests()
    {
        // A fixed seed makes random spawns and shakes repeat from run to run, so exact counts and
        // positions can be asserted.
        Random.InitState(1);
        System.Console.SetOut(log);
        scene = new Scene();
    }

    /// <summary>
    /// Counts matching lines, so a line that holds the text twice still counts once.
    /// </summary>
    private int Heard(string what) => log.ToString().Split('\n').Count(line => line.Contains(what));

    private static int Named(string name) => Object.FindObjectsOfType<Transform>().Count(t => t.gameObject.name == name);

    private static void RunUntil(System.Func<bool> condition)
    {
        // Capped at 500 frames so a condition that never comes true ends the loop, leaving the
        // caller's assertion to fail.
        for (int frame = 0; frame < 500 && !condition(); frame++) Host.Run(Time.deltaTime);
    }

    /// <summary>
    /// Passes when the vectors are within 0.01 of each other, and prints the actual value when they
    /// are not.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < .01f, $"{actual}");

    private Duck DuckAt(Vector3 position)
    {
        var duck = Object.Instantiate(scene.duckPrefab);
        duck.transform.position = position;
        return duck.GetComponent<Duck>();
    }

    [Fact]
    public void Look_TurnsViewAndOrientation_PitchClamped()
    {
        // The yaw input gives a 90 degree turn, as the orientation check shows. The large downward
        // pitch pins the view at its clamp, and the next 30 degrees back up leave it 60 degrees
        // down: forward (.5, -.866, 0).
        scene.Play(.02f, "Mouse X", 90f / .7f);
        scene.Play(.02f, "Mouse Y", -1000f);
        scene.Play(.02f, "Mouse Y", 30f / .7f);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.False(Cursor.visible);
        Near(new Vector3(.5f, -.866f, 0f), scene.view.transform.forward);
        Near(Vector3.right, scene.orientation.forward);
    }

    [Fact]
    public void Move_WalksWhereItLooks_JumpsAndLands()
    {
        scene.Play(.02f, "Mouse X", 90f / .7f);
        scene.Play(1f, "Vertical", 1f);
        // After the turn, forward walking moves along +x, so movement follows the orientation.
        Near(new Vector3(4.81f, 1f, 0f), scene.player.transform.position);
        scene.Play(.1f, key: KeyCode.Space);
        Assert.False(PlayerMovement.instance.IsGrounded());
        RunUntil(PlayerMovement.instance.IsGrounded);
        scene.Play(.2f);
        Assert.Equal(1f, scene.player.transform.position.y, 3);
    }

    [Fact]
    public void JumpBob_DipsOnJumpAndLanding_ThenReturnsExactly()
    {
        var holder = scene.jumpBobHolder.transform;
        // Held long enough to jump, and for the jump dip to reach -0.05.
        scene.Play(.16f, key: KeyCode.Space);
        Near(new Vector3(0f, -.05f, 0f), holder.localPosition);
        RunUntil(PlayerMovement.instance.IsGrounded);
        scene.Play(.14f);
        Near(new Vector3(0f, -.1f, 0f), holder.localPosition);
        // The landing bob also pitches the holder slightly down, not only lowers it.
        Near(new Vector3(0f, -.07f, 1f), holder.localRotation * Vector3.forward);
        scene.Play(.5f);
        // Exact equality: the bobs must restore the rest pose exactly, not merely come close to
        // it.
        Assert.Equal(default, holder.localPosition);
        Assert.Equal(Quaternion.identity, holder.localRotation);
    }

    [Fact]
    public void Tilt_RollsWhileStrafing_AndBack()
    {
        scene.Play(1f, "Horizontal", 1f);
        // (.996, -.087) is a roll of about 5 degrees while strafing.
        Near(new Vector3(.996f, -.087f, 0f), scene.tilt.transform.localRotation * Vector3.right);
        scene.Play(1f);
        Near(Vector3.right, scene.tilt.transform.localRotation * Vector3.right);
    }

    [Fact]
    public void Footsteps_EveryHalfSecondWhileWalking_AndOnLanding()
    {
        scene.Play(1.5f, "Vertical", 1f);
        // Walking 1.5 s with a step every half second gives three footsteps.
        Assert.Equal(3, Heard("Footstep: sound"));
        scene.Play(.1f, key: KeyCode.Space);
        scene.Play(1f);
        Assert.Equal(1, Heard("Landing: sound"));
    }

    [Fact]
    public void Footsteps_KeepTheirGaps()
    {
        // Ten walking bursts, 0.2 s in all, spread over 0.4 s of play must give just two
        // footsteps.
        for (int i = 0; i < 10; i++) { scene.Play(.02f, "Vertical", 1f); scene.Play(.02f); }
        Assert.Equal(2, Heard("Footstep: sound"));
        for (int i = 0; i < 2; i++)
        {
            // Two drops in quick succession must give only one landing sound.
            scene.player.transform.position = new Vector3(0f, 1.4f, 0f);
            RunUntil(PlayerMovement.instance.IsGrounded);
        }
        Assert.Equal(1, Heard("Landing: sound"));
    }

    [Fact]
    public void Pistol_HitsADuck_WithImpactHitmarkerKnockbackAndRecoil()
    {
        var duck = DuckAt(new Vector3(0f, 1.6f, 4f));
        var gun = scene.recoilHolder.transform.localPosition;
        scene.Play(.04f, key: KeyCode.Mouse0);
        Assert.Equal(1, Heard("Impact: sound"));
        Assert.True(scene.hitmarker.activeSelf);
        var impact = Object.FindObjectsOfType<Transform>().Single(t => t.gameObject.name == "Duck Impact(Clone)");
        // The duck impact is placed in front of the duck, which stands at z 4, and scaled to half
        // size.
        Near(new Vector3(0f, 1.6f, 3.55f), impact.position);
        Near(Vector3.one * .5f, impact.localScale);
        Assert.NotEqual(gun, scene.recoilHolder.transform.localPosition);
        scene.Play(.3f);
        // Knockback carries the duck past z 5.
        Assert.True(duck.transform.position.z > 5f);
        Assert.False(scene.hitmarker.activeSelf);
        scene.Play(2f);
        Assert.Equal(0, Named("Duck Impact(Clone)"));
        Assert.Equal(gun, scene.recoilHolder.transform.localPosition);
    }

    [Fact]
    public void Pistol_FiresAtMostEveryInterval_AndTheFloorGetsTheNormalImpact()
    {
        // Looking down makes the shots hit the floor.
        scene.Play(.02f, "Mouse Y", -30f);
        scene.Play(1f, key: KeyCode.Mouse0);
        // Holding fire for a second gives three shots, each leaving a floor impact and no duck
        // impact sound.
        Assert.Equal(3, Heard("Shot: sound"));
        Assert.Equal(3, Named("Impact(Clone)"));
        Assert.Equal(0, Heard("Impact: sound"));
    }

    [Fact]
    public void Pistol_CritKillsADuckOnce_ThenItsBodyGoesByTheTimeline()
    {
        // Spawning is stopped so that only the placed duck is in the scene.
        GameHandler.instance.gameObject.SetActive(false);
        var duck = DuckAt(new Vector3(0f, 1f, 4f));
        scene.Play(.02f, key: KeyCode.Mouse0);
        Assert.Equal(1, Heard("Crit Ding: sound"));
        Assert.True(scene.critHitmarker.activeSelf);
        Assert.Equal(0, Object.FindObjectsOfType<BoxCollider>().Count(c => c.gameObject.tag != "Untagged"));
        // Damage after death must not play Die a second time.
        duck.TakeDamage(35f);
        Assert.Equal(1, Heard("animation Die"));
        // The capsule collider turns off at about 5 s and the body at about 8 s, each checked 0.2
        // s either side.
        scene.Play(4.9f);
        Assert.True(duck.GetComponent<CapsuleCollider>().enabled);
        scene.Play(.2f);
        Assert.False(duck.GetComponent<CapsuleCollider>().enabled);
        scene.Play(2.8f);
        Assert.True(duck.gameObject.activeInHierarchy);
        scene.Play(.2f);
        Assert.False(duck.gameObject.activeInHierarchy);
        Assert.Equal(0, Heard("Quack"));
    }

    [Fact]
    public void Ducks_WalkChargeAndQuack_TowardThePlayer()
    {
        RunUntil(() => Object.FindObjectsOfType<Duck>().Any());
        var duck = Object.FindObjectsOfType<Duck>()[0].transform;
        float distance = Vector3.Distance(duck.position, scene.player.transform.position);
        scene.Play(4f);
        Assert.True(Vector3.Distance(duck.position, scene.player.transform.position) < distance - 2f);
        scene.Play(6f);
        Assert.True(Heard("animation Walk") > 0 && Heard("animation Run") > 0 && Heard("Quack: sound quack") > 0);
    }

    [Fact]
    public async Task GameHandler_SpawnsDucksAtSpawnPointsAwayFromThePlayer()
    {
        var seen = new List<Duck>();
        for (int frame = 0; frame < 500; frame++)
        {
            scene.Play(.02f);
            foreach (var duck in Object.FindObjectsOfType<Duck>().Except(seen).ToList())
            {
                seen.Add(duck);
                // Every duck spawns at x = ±8.
                Assert.Equal(8f, System.Math.Abs(duck.transform.position.x));
            }
        }
        Assert.InRange(seen.Count, 10, 25);

        // The only spawn point is the player's: no duck spawns, and the game goes on
        GameHandler.instance.Set("spawnPoints", new List<Transform> { scene.player.transform });
        // The five-second timeout makes a spawn loop that never finishes fail the test instead of
        // hanging it.
        await Task.Run(() => scene.Play(2f)).WaitAsync(System.TimeSpan.FromSeconds(5));
        Assert.Equal(seen.Count, Named("Duck(Clone)"));
    }

    [Fact]
    public void Player_TakesWaterDamageOffTheEdge_OncePerCooldown()
    {
        // The shake moves the main camera's parent.
        var shake = scene.mainCamera.transform.parent;
        scene.Play(2.5f, "Vertical", 1f);
        RunUntil(() => scene.healthBar.fillAmount < 1f);
        Assert.True(scene.damageOverlay.activeSelf);
        Assert.Equal(1, Heard("Water: sound"));
        Assert.NotEqual(default, shake.localPosition);
        scene.Play(.56f);
        // Each water hit takes 0.15 of the bar, and the second one lands between 0.56 and 0.62 s
        // after the first.
        Assert.Equal(.85f, scene.healthBar.fillAmount, 3);
        scene.Play(.06f);
        Assert.Equal(.7f, scene.healthBar.fillAmount, 3);
    }

    [Fact]
    public void UI_ShowsAHitmarkerForAFullMomentAgain()
    {
        UI.instance.TriggerHitmarker();
        scene.Play(.1f);
        // Triggering again after 0.1 s restarts the timer, so the hitmarker is still shown 0.2 s
        // after the first trigger and gone 0.2 s after the second.
        UI.instance.TriggerHitmarker();
        scene.Play(.1f);
        Assert.True(scene.hitmarker.activeSelf);
        scene.Play(.1f);
        Assert.False(scene.hitmarker.activeSelf);
    }

    [Fact]
    public void RotateOnScroll_TurnsWithTheWheelOnly()
    {
        scene.Play(.02f, "Mouse ScrollWheel", .1f);
        scene.Play(.5f);
        // (.643, 0, .766) is a 40 degree yaw, and it holds through 0.5 s without scrolling.
        Near(new Vector3(.643f, 0f, .766f), scene.scrollRotator.transform.forward);
    }

    [Fact]
    public void Circle_DrawsItselfFacingTheCamera_AndReinitializes()
    {
        scene.Play(.02f);
        var line = scene.circle.GetComponent<LineRenderer>();
        // The circle has 51 points, and the last repeats the first to close it, with a radius of
        // 0.5.
        Assert.Equal(51, line.positionCount);
        Near(new Vector3(.5f, 0f, 0f), line.GetPosition(0));
        Near(line.GetPosition(0), line.GetPosition(50));
        Assert.Equal(.01f, line.startWidth);
        Assert.Equal("Universal Render Pipeline/Unlit", line.materials[0].shader.name);
        Near(new Vector3(.447f, 0f, .894f), scene.circle.transform.forward);
        // Reinitialize replaces the line renderer, leaving exactly one in the scene.
        Host.Command(scene.circle.GetComponent<BillboardLineRendererCircle>(), "Reinitialize");
        Assert.NotSame(line, Object.FindObjectsOfType<LineRenderer>().Single());
    }

    [Fact]
    public void Circle_LeavesAnExistingLineRendererAlone()
    {
        var line = scene.circle.AddComponent<LineRenderer>();
        scene.Play(.02f);
        // A renderer already present is reused rather than joined by a second.
        Assert.Same(line, Object.FindObjectsOfType<LineRenderer>().Single());
    }
}
