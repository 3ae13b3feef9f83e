/*
 * Shakes the object's local position with a random x/y offset that fades out, and optionally
 * enlarges its scale while shaking. ShakeObject starts the Shake coroutine only when none is
 * running. The coroutine saves the starting position and scale, decays the duration and amount
 * each frame, then restores both and runs the optional completion callback. OnDisable puts back
 * the saved position and scale if a shake is interrupted.
 */
using UnityEngine;
using System;
using System.Collections;

public class MBObjectShake : MonoBehaviour
{
    public float shakeAmount;
    public float shakeDuration;

    public bool isRunningShake
    {
        get { return isRunning; }
    }

    private float shakePercentage;
    private float startAmount;
    private float startDuration;
    private bool isRunning;
    private Action complet = null;
    private Vector3 vOrg = Vector3.zero;
    private Vector3 vPositionAmount = Vector3.zero;
    private Vector3 vOrgScale = Vector3.one;
    private bool isScalingShake;

    private void OnDisable()
    {
        if (isRunning)
        {
            transform.localPosition = vOrg;
            if (isScalingShake)
            {
                transform.localScale = vOrgScale;
            }
            isRunning = false;
        }
    }

    public void ShakeObject()
    {
        startAmount = shakeAmount;
        startDuration = shakeDuration;

        // While a shake runs, this only resets the reference amount and duration. The running loop
        // picks them up on its next frame.
        if (!isRunning)
        {
            StartCoroutine(Shake());
        }
    }

    public void ShakeObject(float amount, float duration, bool isScaling = true, Action onComplet = null)
    {
        // Amounts and durations add to what is left of a running shake, so repeated calls stack;
        // 0.3 left plus 0.5 gives 0.8. The callback is replaced, not added.
        shakeAmount += amount;
        startAmount = shakeAmount;
        shakeDuration += duration;
        startDuration = shakeDuration;
        complet = onComplet;

        if (!isRunning)
        {
            StartCoroutine(Shake(isScaling));
        }
    }

    private IEnumerator Shake(bool isScaling = true)
    {
        vOrg = transform.localPosition;
        vOrgScale = transform.localScale;
        isScalingShake = isScaling;
        isRunning = true;

        // Lerp toward zero by deltaTime shrinks the duration by a fraction each frame, so it never
        // reaches zero. The 0.05 cutoff ends the loop.
        while (shakeDuration > 0.05f)
        {
            vPositionAmount = UnityEngine.Random.insideUnitSphere * shakeAmount;
            vPositionAmount.z = 0f;

            // The amount scales with the remaining fraction. With startDuration 1 and 0.5 left,
            // the amount is half of startAmount; the offset above uses the previous frame's
            // amount.
            shakePercentage = shakeDuration / startDuration;
            shakeAmount = startAmount * shakePercentage;
            shakeDuration = Mathf.Lerp(shakeDuration, 0, Time.deltaTime);

            transform.localPosition = vOrg + vPositionAmount;
            if (isScaling)
            {
                // The scale is held at a fixed 1.2 times the saved scale for the whole shake, not
                // pulsed.
                transform.localScale = vOrgScale * 1.2f;
            }
            yield return null;
        }

        transform.localPosition = vOrg;
        if (isScaling)
        {
            transform.localScale = vOrgScale;
        }
        isRunning = false;

        if (complet != null)
            complet();
    }
}
