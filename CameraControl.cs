/*
 * Publishes the instance that last ran Awake as a static singleton, so other components can reach
 * its camera through it.
 */
using AdvancedInspector;
using UnityEngine;
using Utilities;

public class CameraControl : MonoBehaviour
{
    public new Camera camera;

    public static CameraControl Instance { get; private set; }

    public void Awake()
    {
        Instance = this;
    }
}
