using UnityEngine;

namespace ValleTra.Lanlario
{
    /// <summary>
    /// Sprites and icons of the task and exchange rows, one per row state.
    /// </summary>
    public class GiftBagSpriteTable : MonoBehaviour
    {
        public Sprite TaskFocus;
        public Sprite TaskNormal;
        public Sprite TaskCanntGet;
        public Sprite TaskGoted;
        public Sprite ProductChangeBtnFocus;
        public Sprite ProductChangeBtnNormal;
        public Sprite ProductChangeDisable;
        public Sprite ProductLockBtn;
        public Texture ProductStartIcon;
        public Texture ProductUnOpenIcon;
    }
}
