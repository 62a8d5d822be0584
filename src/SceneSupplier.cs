/*
 * Exposes the active scene's name, read fresh on every access.
 */
using UnityEngine;

public class SceneSupplier : MonoBehaviour {

    public static string currentScene {
        get {
            return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        }
    }
}
