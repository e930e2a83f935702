using UnityEngine;

namespace ValleTra.ThreeD
{
    /// <summary>
    /// A panel of the voice barrage widget: the child of that name in the widget's prefab, shown
    /// and hidden by the widget.
    /// </summary>
    public abstract class VoiceBarragePanelBase
    {
        protected GameObject _PanelGo;
        protected VoiceBarrageModel _Model;
        private bool mIsShown;

        public void Create(Transform parent, string name, object param, VoiceBarrageModel model)
        {
            _Model = model;
            _PanelGo = parent.Find(name).gameObject;
            OnCreate(param);
        }

        public void ShowPanel(object param)
        {
            mIsShown = true;
            _PanelGo.SetActive(true);
            OnShow(param);
        }

        public void HidePanel()
        {
            if (mIsShown)
            {
                mIsShown = false;
                OnHide();
            }
            _PanelGo.SetActive(false);
        }

        public void Destroy()
        {
            OnDestroy();
            _PanelGo = null;
        }

        protected virtual void OnCreate(object param) { }
        protected virtual void OnShow(object param) { }
        protected virtual void OnHide() { }
        protected virtual void OnDestroy() { }
    }
}
