using UnityEngine;

/// <summary>
/// Turns its transform about z, speed turns per second.
/// </summary>
public class ControlAtomSpeed : MonoBehaviour
{
    public float speed;

    void Update()
    {
        Vector3 angles = transform.localEulerAngles;
        transform.localEulerAngles = new Vector3(angles.x, angles.y, angles.z + speed * 360f * Time.deltaTime);
    }
}
