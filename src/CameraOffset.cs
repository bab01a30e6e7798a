/*
 * Holds an offset vector for the camera, which code can set through SetCameraOffset.
 */
using UnityEngine;
using DG.Tweening;

public class CameraOffset : MonoBehaviour
{
    public Vector3 cameraOffset;

    public void SetCameraOffset(Vector3 offset)
    {
        this.cameraOffset = offset;
    }
}
