// Stand-in for Google VR's spatial audio listener; no audio is rendered here.
using UnityEngine;

public class GvrAudioListener : MonoBehaviour
{
}
