/*
 * Stores a position, rotation and scale as three public Vector3 fields.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Video;
using Vuforia;

public class ImageTargetInfos : MonoBehaviour
{
    public Vector3 Position;
    public Vector3 Rotation;
    public Vector3 Scale;
}
