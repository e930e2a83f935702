/*
 * Finds the voice input panel's parts under fixed paths below layout in Awake and exposes them as
 * public fields for VoiceInputPanel. A missing child makes Find return null, and the following
 * GetComponent or gameObject access then throws. The arrow and the text label both sit under the
 * text background, which is also kept as TextView so its RectTransform can be resized.
 */
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

public class VoiceInputPanelView : MonoBehaviour
{
    public Text VoiceText;
    
    public MenuButton DeleteBtn;
    public GameObject ArrowView;
    public GameObject TextView;
    public GameObject BeforeVoiceAnim;
    public GameObject VoiceAnimationYK;
    public GameObject VoiceAnimationCBCK;
    
    public Text MatchingText;

    private void Awake()
    {
        VoiceText = transform.Find("layout/beautyliveVoiceTextBg/Text").GetComponent<Text>();
        DeleteBtn = transform.Find("layout/beautyliveVoiceDelete").GetComponent<MenuButton>();
        VoiceAnimationCBCK = transform.Find("layout/beautyliveVoiceAnimationCBCK").gameObject;
        VoiceAnimationYK = transform.Find("layout/beautyliveVoiceAnimationYK").gameObject;
        BeforeVoiceAnim = transform.Find("layout/beforeListenVoiceAnimationCBCK").gameObject;
        ArrowView = transform.Find("layout/beautyliveVoiceTextBg/beautyliveBtnTextArrow").gameObject;
        TextView = transform.Find("layout/beautyliveVoiceTextBg").gameObject;
    }
}
