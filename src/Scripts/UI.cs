/*
 * Shows HUD feedback: each trigger turns a hitmarker, crit hitmarker or damage overlay on and
 * hides it after a set time, and UpdateHealth sets the health bar's fill. All three triggers go
 * through Show, which keeps one coroutine per element in its field so that a new trigger restarts
 * that element's timer. The static instance stays null until Awake has run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI : MonoBehaviour
{
    public static UI instance;

    [Header("HITMARKERS")]
    [SerializeField] private GameObject hitmarker;
    [SerializeField] private GameObject critHitmarker;
    [SerializeField] private float hitmarkerDuration = 0.15f;

    [Header("DAMAGE")]
    [SerializeField] private GameObject damageOverlay;
    [SerializeField] private float damageOverlayDuration = 0.3f;
    [SerializeField] private Image healthBar;

    private Coroutine hitmarkerRoutine;
    private Coroutine critHitmarkerRoutine;
    private Coroutine damageOverlayRoutine;

    private void Awake()
    {
        instance = this;
    }

    public void TriggerHitmarker()
    {
        hitmarkerRoutine = Show(hitmarker, hitmarkerDuration, hitmarkerRoutine);
    }

    public void TriggerCritHitmarker()
    {
        critHitmarkerRoutine = Show(critHitmarker, hitmarkerDuration, critHitmarkerRoutine);
    }

    public void TriggerDamageOverlay()
    {
        damageOverlayRoutine = Show(damageOverlay, damageOverlayDuration, damageOverlayRoutine);
    }

    public void UpdateHealth(float currentHealth, float maxHealth)
    {
        healthBar.fillAmount = currentHealth / maxHealth;
    }

    // Shows the element for the full duration again, even while it is showing.
    private Coroutine Show(GameObject element, float duration, Coroutine routine)
    {
        // If the earlier routine were not stopped, its pending SetActive(false) would hide the
        // element before the new duration ran out.
        if (routine != null) StopCoroutine(routine);
        return StartCoroutine(ShowRoutine(element, duration));
    }

    private IEnumerator ShowRoutine(GameObject element, float duration)
    {
        element.SetActive(true);
        yield return new WaitForSeconds(duration);
        element.SetActive(false);
    }
}
