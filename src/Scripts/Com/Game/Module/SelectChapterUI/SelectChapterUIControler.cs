/*
 * Loads the chapter selection panel prefab and forwards 1-based chapter reads and selection to the
 * view's chapter list.
 */
namespace Scripts.Com.Game.Module.SelectChapterUI
{
    public class SelectChapterUIControler:BaseControler<SelectChapterUIView>
    {
        private const string URL = "UIPrefabs/SelectChapterUI/SelectChapterUIPanel";


        public int currentSelectChapter
        {
            get
            {
                return baseView.selectChapterList.currentSelectChapter;
            }
        }


        protected override void LoadView()
        {
            LoadUrl(URL);
        }
        /// <summary>
        /// chapter is 1-based, so 1 selects the first page.
        /// </summary>
        public void SetSelectChapter(int chapter)
        {
            baseView.selectChapterList.SetSelectChapter(chapter);
        }
    }
}
