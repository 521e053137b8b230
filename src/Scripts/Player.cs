/*
 * Holds the player's health and applies water damage. On each frame the player is at or below y =
 * -1, it loses 15 health at most once every 0.6 seconds, with a camera shake feedback and a random
 * splash clip. TakeDamage is public so other code can call it, and it sends every health change to
 * the UI damage overlay and health display.
 */
using System.Collections.Generic; 
using MoreMountains.Feedbacks; 
using UnityEngine;

public class Player : MonoBehaviour
{
    public static Player instance;

    [SerializeField] private MMF_Player damageShake;

    [SerializeField] private AudioSource waterSound;
    [SerializeField] private List<AudioClip> waterSounds;

    // ----------- //

    private float waterDamage = 15f;
    private float waterDamageCooldown = .6f;
    private float lastTookWaterDamage = -999f;
    private float waterYThreshhold = -1f;

    private float maxHealth = 100f;
    private float currentHealth;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        currentHealth = maxHealth;
    }

    private void Update()
    {
        if (transform.position.y <= waterYThreshhold && Time.time >= lastTookWaterDamage + waterDamageCooldown)
        {
            lastTookWaterDamage = Time.time;
            TakeDamage(waterDamage); damageShake.PlayFeedbacks();

            waterSound.pitch = Random.Range(.95f, 1.05f);
            waterSound.PlayOneShot(waterSounds[Random.Range(0, waterSounds.Count)]);
        }
    }

    public void TakeDamage(float amount)
    {
        currentHealth -= amount;
        UI.instance.TriggerDamageOverlay();
        UI.instance.UpdateHealth(currentHealth, maxHealth);
    }

}
