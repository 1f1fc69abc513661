/*
 * Holds a camera reference and a flag marking it as a GUI camera.
 */
using UnityEngine;

[System.Serializable]
public class ECamera
{
    public Camera camera;
    public bool guiCamera;

    public ECamera(Camera cam, bool gui)
    {
        camera = cam;
        guiCamera = gui;
    }
}
