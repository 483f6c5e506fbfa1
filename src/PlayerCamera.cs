/*
 * Awake publishes this camera holder as the static inst; the latest to wake wins.
 */
using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public static PlayerCamera inst;
    public Camera cam;

    private void Awake()
    {
        inst = this;
    }
}
