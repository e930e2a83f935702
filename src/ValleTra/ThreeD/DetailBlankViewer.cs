/*
 * Caches references to the parts of a blank placeholder page: a loading indicator, an error panel
 * with its report text, and a retry button with its VR interaction component. The references are
 * looked up by child name when the component wakes and are cleared when it is destroyed.
 */
using VRStandardAssets.Utils;
using UnityEngine.UI;
using UnityEngine;

namespace ValleTra.ThreeD
{
    public class DetailBlankViewer : MonoBehaviour
    {
        public Transform BlankRoot;
        public GameObject Loading;
        public GameObject Blank;
        public Text BlankText;

        public GameObject RetryButton;
        public VRInteractiveItem RetryItem;

        void Awake()
        {
            // The hierarchy must have a "blank" child holding "loading" and "blank1", and "blank1"
            // must hold "reportText" and "retryButton". If any of them is missing, a lookup
            // returns null and the next dereference throws.
            BlankRoot   = transform.FindChild("blank");
            Loading     = BlankRoot.FindChild("loading").gameObject;
            Blank       = BlankRoot.FindChild("blank1").gameObject;
            BlankText   = Blank.transform.FindChild("reportText").GetComponent<Text>();
            RetryButton = Blank.transform.FindChild("retryButton").gameObject;
            RetryItem   = RetryButton.GetComponent<VRInteractiveItem>();
        }


        void OnDestroy()
        {
            BlankRoot   = null;
            Loading     = null;
            Blank       = null;
            BlankText   = null;
            RetryButton = null;
            RetryItem   = null;
        }
    }
}
