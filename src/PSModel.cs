/*
 * Acts as the application model on top of the Model base class, and holds the favicon, tag,
 * bookmark and contact collections. LoadModelData creates and loads them in a fixed order.
 * Favicons and tags come before bookmarks, because building bookmarks looks up favicon hashes and
 * tag texts. AllDataLoaded is set last, so the index updates that happen during loading are
 * skipped.
 */
using AldaLix;

namespace AldaLix.BookmarkManager
{
    public class PSModel : Model
    {
        private Bookmarks m_BookmarksObj;
        private Tags m_TagsObj;
        private FavIcons m_FavIconsObj;
        private Contacts m_ContactsObj;
        /// <summary>
        /// Checked by the Bookmarks index methods, and true only after LoadModelData has finished.
        /// </summary>
        private bool m_AllDataLoaded;

        public Bookmarks BookmarksObj
        {
            get { return m_BookmarksObj; }
        }

        public Tags TagsObj
        {
            get { return m_TagsObj; }
        }

        public FavIcons FavIconsObj
        {
            get { return m_FavIconsObj; }
        }

        public Contacts ContactsObj
        {
            get { return m_ContactsObj; }
        }

        public bool AllDataLoaded
        {
            get { return m_AllDataLoaded; }
        }

        public PSModel(bool bDebug)
            :base(Products.PlanSharp, 3, bDebug)
        {
            // Every collection stays null until LoadModelData runs, so none of them may be used
            // before then.
            m_BookmarksObj = null;
            m_TagsObj = null;
            m_FavIconsObj = null;
            m_ContactsObj = null;
            m_AllDataLoaded = false;
        }

        public override void LoadModelData()
        {
            base.LoadModelData();
            m_FavIconsObj = new FavIcons(this);
            m_FavIconsObj.LoadFavIcons();
            m_TagsObj = new Tags(this);
            m_TagsObj.LoadTags();
            // m_BookmarksObj is assigned before LoadBookmarks runs, because loading tags calls
            // back into BookmarksObj through Bookmark.UpdateTagString.
            m_BookmarksObj = new Bookmarks(this);
            m_BookmarksObj.LoadBookmarks();
            m_ContactsObj = new Contacts(this);
            // Set only after the bookmarks, and with them the search index, are fully loaded.
            m_AllDataLoaded = true;
        }

        public bool CTT(ref int DaysLeft)
        {
            // Passes 2 and the current bookmark count to the base method, so LoadModelData must
            // run first or m_BookmarksObj is null.
            return base.CTT(ref DaysLeft, 2, m_BookmarksObj.GetBookmarksCount());
        }
    }
}
