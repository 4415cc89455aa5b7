/*
 * Spins the outer pause graphic continuously; the inner part starts no animation.
 */
using UnityEngine;
using System.Collections;

public class UIPauseButtonAnimation : MonoBehaviour
{
    public enum UIPart
    {
        PauseOuter, PauseInner
    };

    [SerializeField] private UIPart thisUIType;

    void Start()
    {
        switch (thisUIType)
        {
            case UIPart.PauseOuter: { StartCoroutine(PauseOuterAnimation()); break; }
            case UIPart.PauseInner: { break; }
        }
    }

    private IEnumerator PauseOuterAnimation()
    {
        float timeStep = 0.05f;
        float rotateSpeed = -0.5f;
        Vector3 rotationAngel = new Vector3(0, 0, rotateSpeed);
        while (true)
        {
            transform.Rotate(rotationAngel);
            // Turns −0.5° every 0.05 s, about −10° per second. WaitForSeconds uses scaled time, so
            // a time scale of zero stops the spin.
            yield return new WaitForSeconds(timeStep);
            if (timeStep == 0) break;
        }
    }
}
