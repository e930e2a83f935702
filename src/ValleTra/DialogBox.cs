using System;
using UnityEngine;
using UnityEngine.UI;
using VRStandardAssets.Menu;

namespace ValleTra
{
    /// <summary>
    /// The 3D dialog box of the "AlertDialog" prefab: a message and one or two gaze buttons.
    /// </summary>
    public class DialogBox : MonoBehaviour
    {
        public enum DialogBoxMode
        {
            OneButton,
            TwoButton,
        }

        public const string PositiveButtonName = "btnPositive";
        public const string NegativeButtonName = "btnNegative";

        public void Setup(string message, string positiveText, Action onPositive, string negativeText, Action onNegative)
        {
            SetMessage(message);
            SetButton(PositiveButtonName, positiveText, onPositive);
            SetButton(NegativeButtonName, negativeText, onNegative);
        }

        public void SetMessage(string message)
        {
            // Needs a child named "content" holding a Text.
            transform.Find("content").GetComponent<Text>().text = message;
        }

        private void SetButton(string name, string text, Action onClick)
        {
            GameObject btnObj = transform.Find(name).gameObject;
            // A null action hides its button; a null negative action gives the one-button dialog.
            btnObj.SetActive(onClick != null);
            if (onClick == null)
            {
                return;
            }
            // Label and handler are set only for shown buttons.
            btnObj.transform.Find("Text").GetComponent<Text>().text = text;
            // The selection parameter is ignored; only the action runs.
            btnObj.GetComponent<MenuButton>().SetOnSelected(null, (param) => onClick());
        }
    }
}
