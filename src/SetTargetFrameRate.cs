/*
 * Caps the frame rate at targetFrameRate, 30 by default. vSyncCount is set to 0 first because
 * Unity ignores targetFrameRate while vSync is on.
 */
using UnityEngine;

public class SetTargetFrameRate : MonoBehaviour
{

    public int targetFrameRate = 30;

    void Start()
    {
        QualitySettings.vSyncCount = 0;
        Application.targetFrameRate = targetFrameRate;

    }
}
