using UnityEngine;

public class HeartAnimatorBase : MonoBehaviour
{
    /// <summary>
    /// Shared animation position in [0,1), advanced by AtomControlBase.
    /// </summary>
    public static float globalAnimPercent;
}
