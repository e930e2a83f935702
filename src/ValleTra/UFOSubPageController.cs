namespace ValleTra
{
    /// <summary>
    /// Base of the sub-pages over the live scene (sign-in, search); keeps whether the page shows.
    /// </summary>
    public abstract class UFOSubPageController
    {
        public PageVisibleStatus PageVisStatus { get; private set; }

        public virtual void Show(object param, bool bBackFromFilm = false)
        {
            PageVisStatus = PageVisibleStatus.Visible;
        }

        public virtual void Hide()
        {
            PageVisStatus = PageVisibleStatus.Invisible;
        }

        public virtual void Destroy()
        {
            PageVisStatus = PageVisibleStatus.None;
        }
    }
}
