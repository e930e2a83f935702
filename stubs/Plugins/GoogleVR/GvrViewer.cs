// Stand-in for Google VR's GvrViewer: the one viewer object, keeping the stereo screen scale.
using UnityEngine;

public class GvrViewer : MonoBehaviour
{
    static GvrViewer sInstance;

    public float StereoScreenScale { get; set; } = 1f;

    public static GvrViewer Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new GameObject("GvrViewer").AddComponent<GvrViewer>();
            }
            return sInstance;
        }
    }

    void Awake()
    {
        if (sInstance == null)
        {
            sInstance = this;
        }
    }
}
