/*
 * A static field holds the latest awoken instance, and any instance's OnDestroy clears it.
 */
using UnityEngine;

public class CoreUINewsInfoboxContent : MonoBehaviour
{
    public static CoreUINewsInfoboxContent instance;

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }
}
