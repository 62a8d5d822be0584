using System;
using UnityEngine;

[Serializable]
public class ScreenSupplier {
    private int currentWidth = -1;
    private int currentHeight = -1;

    /// <summary>
    /// This read has a side effect: it stores the new size, so only the first read after a change
    /// returns true. The -1 start values make the very first read true.
    /// </summary>
    public bool sizeChanged {
        get {
            if(currentWidth != Screen.width || currentHeight != Screen.height) {
                currentWidth = Screen.width;
                currentHeight = Screen.height;
                return true;
            }
            return false;
        }
    }

    public static bool isHorizontal {
        get {
            return Screen.width >= Screen.height;
        }
    }

    /// <summary>
    /// A square screen counts as both horizontal and vertical.
    /// </summary>
    public static bool isVertical {
        get {
            return Screen.width <= Screen.height;
        }
    }
}
