// Replaces Feel's MMF_Player (More Mountains) with the one feedback this game plays: a short shake of its own transform.
using System.Collections;
using UnityEngine;

namespace MoreMountains.Feedbacks;

public class MMF_Player : MonoBehaviour
{
    [SerializeField] private float duration = 0.2f;
    [SerializeField] private float amplitude = 0.05f;

    private Vector3 restLocalPosition;

    private void Start()
    {
        restLocalPosition = transform.localPosition;
    }

    public void PlayFeedbacks()
    {
        StartCoroutine(Shake());
    }

    private IEnumerator Shake()
    {
        for (float timer = 0f; timer < duration; timer += Time.deltaTime)
        {
            transform.localPosition = restLocalPosition + new Vector3(Random.Range(-amplitude, amplitude), Random.Range(-amplitude, amplitude), 0f);
            yield return null;
        }

        transform.localPosition = restLocalPosition;
    }
}
