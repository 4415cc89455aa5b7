/*
 * Scales this object by screen size relative to a 1080×1920 layout; 720×1280 gives about 0.667 on
 * both axes.
 */
using UnityEngine;

public class UIAutoscale : MonoBehaviour
{
    void Start()
    {
        float koefX = Screen.width / 1080f;
        float koefY = Screen.height / 1920f;
        transform.localScale = new Vector3(koefX, koefY, 1);
    }
}
