/*
 * Pairs a scene GameObject with a flag saying whether it counts as being in a critical section.
 */
using UnityEngine;

namespace ValleTra.ThreeD
{
    public class Element
    {
        public GameObject mElementGameObject = null;
        public bool mIsInCriticalSection = false;

        public Element(GameObject go, bool isInSection = false)
        {
            mElementGameObject = go;
            mIsInCriticalSection = isInSection;
        }
    }
}
