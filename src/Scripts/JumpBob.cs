/*
 * Plays a short drop-and-tilt on a holder transform when other code calls PlayJumpBob or
 * PlayLandBob through the static instance. Start records the holder's rest pose, and every bob
 * target is measured from that pose, not from the holder's current pose. Each bob has two phases,
 * each lasting bobDuration: ease toward the offset pose, then ease back to rest, then snap to the
 * exact rest values.
 */
using System.Collections;
using UnityEngine;

public class JumpBob : MonoBehaviour
{
    public static JumpBob instance;

    [Header("TRANSFORM")]
    [SerializeField] private Transform jumpBobHolder;

    [Header("POSITION SETTINGS")]
    [SerializeField] private float jumpBobAmount = -0.05f;
    [SerializeField] private float landBobAmount = -0.1f;

    [Header("ROTATION SETTINGS")]
    [SerializeField] private Vector3 jumpRotationEuler = new Vector3(-2f, 0f, 0f);
    [SerializeField] private Vector3 landRotationEuler = new Vector3(4f, 0f, 0f);

    [Header("TIMING SETTINGS")]
    [SerializeField] private float bobDuration = 0.15f;
    [SerializeField] private AnimationCurve bobCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    private Vector3 originalLocalPosition;
    private Quaternion originalLocalRotation;
    private Coroutine bobRoutine;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        originalLocalPosition = jumpBobHolder.localPosition;
        originalLocalRotation = jumpBobHolder.localRotation;
    }

    public void PlayJumpBob()
    {
        StartBob(jumpBobAmount, jumpRotationEuler);
    }

    public void PlayLandBob()
    {
        StartBob(landBobAmount, landRotationEuler);
    }

    private void StartBob(float positionOffset, Vector3 rotationEuler)
    {
        // Stopping the running bob lets a new one start mid-motion. The new coroutine begins from
        // the holder's current pose, so the holder does not jump.
        if (bobRoutine != null) StopCoroutine(bobRoutine);
        bobRoutine = StartCoroutine(BobRoutine(positionOffset, rotationEuler));
    }

    private IEnumerator BobRoutine(float positionOffset, Vector3 rotationEuler)
    {
        float timer = 0f;

        Vector3 startPos = jumpBobHolder.localPosition;
        Quaternion startRot = jumpBobHolder.localRotation;

        // With the default values, a land bob aims 0.1 units below the rest position with 4 extra
        // degrees of x rotation.
        Vector3 targetPos = originalLocalPosition + new Vector3(0f, positionOffset, 0f);
        Quaternion targetRot = originalLocalRotation * Quaternion.Euler(rotationEuler);

        // Phase 1: Move down
        while (timer < bobDuration)
        {
            // Inside the loop the timer stays below bobDuration, so t is sampled only up to just
            // under the curve's end. The unclamped lerps let a curve that overshoots 1 carry the
            // holder past the target.
            float t = bobCurve.Evaluate(timer / bobDuration);
            jumpBobHolder.localPosition = Vector3.LerpUnclamped(startPos, targetPos, t);
            jumpBobHolder.localRotation = Quaternion.SlerpUnclamped(startRot, targetRot, t);
            timer += Time.deltaTime;
            yield return null;
        }

        // Phase 2: Return to original position
        timer = 0f;
        startPos = jumpBobHolder.localPosition;
        startRot = jumpBobHolder.localRotation;

        while (timer < bobDuration)
        {
            float t = bobCurve.Evaluate(timer / bobDuration);
            jumpBobHolder.localPosition = Vector3.LerpUnclamped(startPos, originalLocalPosition, t);
            jumpBobHolder.localRotation = Quaternion.SlerpUnclamped(startRot, originalLocalRotation, t);
            timer += Time.deltaTime;
            yield return null;
        }

        jumpBobHolder.localPosition = originalLocalPosition;
        jumpBobHolder.localRotation = originalLocalRotation;

        bobRoutine = null;
    }
}
