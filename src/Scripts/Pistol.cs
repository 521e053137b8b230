/*
 * Runs a hitscan pistol. Update fires while the left mouse button is held, at most once every
 * timeBetweenShots seconds. Each shot plays a pitched sound, restarts a two-phase recoil on
 * recoilHolder and casts an unlimited ray from the camera against shootLayers. A collider tagged
 * Hitbox or Hitbox Crit counts as part of a duck: its parent's Duck takes damage, and a duck
 * impact effect, a sound and a UI hitmarker follow. Any other hit spawns a plain impact effect.
 * Both kinds of effect are destroyed after 2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pistol : MonoBehaviour
{
    [Header("SOUNDS")]
    [SerializeField] private AudioSource shootSound;
    [SerializeField] private AudioSource impactSound;
    [SerializeField] private AudioSource critImpactSound;
    [SerializeField] private AudioSource critDingSound;
    /// <summary>
    /// Recorded in Start so that each crit ding varies by at most 0.02 from the pitch set on the
    /// source, instead of drifting from shot to shot.
    /// </summary>
    private float critDingStartingPitch;

    [Header("TRANSFORMS")]
    [SerializeField] private Transform recoilHolder;
    [SerializeField] private Transform cameraTransform;

    [Header("EFFECTS")]
    [SerializeField] private GameObject normalImpact;
    [SerializeField] private GameObject duckImpact;

    [SerializeField] private LayerMask shootLayers;
    [Header("GUN SETTINGS")]
    [SerializeField] private float damage = 35f;
    [SerializeField] private float critMultiplier = 2f;
    [SerializeField] private float timeBetweenShots = 0.45f;
    private float lastShotAt = -999f;

    [Header("Recoil Settings")]
    [SerializeField] private Vector3 recoilKickback = new Vector3(0f, 0f, -0.1f);
    [SerializeField] private Vector3 recoilRotation = new Vector3(-5f, 2f, 1f);
    [SerializeField] private float kickDuration = 0.05f;
    [SerializeField] private float returnDuration = 0.15f;

    [SerializeField] private AnimationCurve kickCurve = AnimationCurve.EaseInOut(0,0,1,1);
    [SerializeField] private AnimationCurve returnCurve = AnimationCurve.EaseInOut(0,0,1,1);

    private Vector3 originalLocalPos;
    private Quaternion originalLocalRot;

    private Coroutine recoilRoutine;

    private void Start()
    {
        originalLocalPos = recoilHolder.localPosition;
        originalLocalRot = recoilHolder.localRotation;

        critDingStartingPitch = critDingSound.pitch;
    }

    private void Update()
    {
        // GetKey, not GetKeyDown, gives automatic fire while the button is held. With 0.45 seconds
        // between shots, holding the button for one second fires at about 0, 0.45 and 0.9 seconds.
        if (Input.GetKey(KeyCode.Mouse0) && Time.time >= lastShotAt + timeBetweenShots) { Shoot(); }
    }

    private void Shoot()
    {
        lastShotAt = Time.time;

        shootSound.pitch = Random.Range(.95f, 1.05f);
        shootSound.Play();

        if(recoilRoutine != null) StopCoroutine(recoilRoutine);
        recoilRoutine = StartCoroutine(Recoil());

        RaycastHit hit;
        if(Physics.Raycast(cameraTransform.position, cameraTransform.forward, out hit, Mathf.Infinity, shootLayers))
        {
            if(hit.collider.gameObject.tag == "Hitbox" || hit.collider.gameObject.tag == "Hitbox Crit")
            {
                bool isCrit = (hit.collider.gameObject.tag == "Hitbox Crit");

                // If we hit the duck
                hit.collider.transform.parent.GetComponent<Duck>().TakeDamage(isCrit ? damage*critMultiplier : damage);

                // With the default values a body hitbox takes 35 damage and a crit takes 70.
                // Against the duck's 50 health, one crit kills it, and so do two body shots.
                GameObject impactFX = Instantiate(duckImpact);
                impactFX.transform.position = hit.point;
                impactFX.transform.localScale = Vector3.one*.5f;
                Destroy(impactFX, 2f);

                if (isCrit) {
                    critImpactSound.Play();

                    critDingSound.pitch = critDingStartingPitch + Random.Range(-.02f, .02f);
                    critDingSound.Play();
                    UI.instance.TriggerCritHitmarker();
                }else {
                    impactSound.Play();
                    UI.instance.TriggerHitmarker();
                }
            }
            else 
            {
                GameObject impactFX = Instantiate(normalImpact);
                impactFX.transform.position = hit.point;
                impactFX.transform.localScale = Vector3.one*.5f;
                Destroy(impactFX, 2f);
            }
        }
    }

    private IEnumerator Recoil()
    {
        // The recoil always starts from the stored rest pose, not the current pose. A shot that
        // interrupts an earlier recoil therefore snaps the holder back to rest before the new
        // kick.
        Vector3 startPos = originalLocalPos;
        Vector3 endPos = originalLocalPos + recoilKickback;

        Quaternion startRot = originalLocalRot;
        Quaternion endRot = originalLocalRot * Quaternion.Euler(recoilRotation);

        float timer = 0f;

        // Phase 1: Recoil Back
        while (timer < kickDuration)
        {
            float t = kickCurve.Evaluate(timer / kickDuration);
            recoilHolder.localPosition = Vector3.LerpUnclamped(startPos, endPos, t);
            recoilHolder.localRotation = Quaternion.SlerpUnclamped(startRot, endRot, t);
            timer += Time.deltaTime;
            yield return null;
        }

        // Phase 2: Return to Original Pos
        timer = 0f;
        while (timer < returnDuration)
        {
            float t = returnCurve.Evaluate(timer / returnDuration);
            recoilHolder.localPosition = Vector3.LerpUnclamped(endPos, startPos, t);
            recoilHolder.localRotation = Quaternion.SlerpUnclamped(endRot, startRot, t);
            timer += Time.deltaTime;
            yield return null;
        }

        // Neither loop reaches t = 1, so the pose is set exactly back to rest here.
        recoilHolder.localPosition = originalLocalPos;
        recoilHolder.localRotation = originalLocalRot;

        recoilRoutine = null;
    }
}
