// Stand-in for Google VR's StereoController: makes the head and the two eye cameras "<name> Left" and "<name> Right" under its camera.
using UnityEngine;

public class StereoController : MonoBehaviour
{
    void Awake()
    {
        if (GetComponent<GvrHead>() == null)
        {
            gameObject.AddComponent<GvrHead>();
        }
        AddEye(" Left");
        AddEye(" Right");
    }

    void AddEye(string side)
    {
        string eyeName = gameObject.name + side;
        Transform eye = transform.Find(eyeName);
        if (eye == null)
        {
            eye = new GameObject(eyeName).transform;
            eye.parent = transform;
            eye.localPosition = Vector3.zero;
            eye.localRotation = Quaternion.identity;
        }
        if (eye.GetComponent<Camera>() == null)
        {
            eye.gameObject.AddComponent<Camera>();
        }
    }
}
