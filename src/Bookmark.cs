/*
 * Holds one bookmark's stored fields, the IDs of its tags, and a sorted, comma-joined text of
 * those tags' names. AssignTag, RemoveTag and RemoveAllTags write to the data store through the
 * shared model's DBHelperObj first, and change the in-memory tag list only when that write does
 * not throw. Every tag change ends in UpdateTagString, which looks up each tag's text in the
 * model's TagsObj and asks the model's Bookmarks object to re-index this bookmark when the joined
 * text changes. The favicon is fetched from the model's favicon dictionary by hash, so that object
 * must be loaded before Favico is read.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;

namespace AldaLix.BookmarkManager
{
    public class Bookmark
    {
        /// <summary>
        /// Shared application model, used to reach the database helper, tags, favicons and the
        /// bookmark collection's index methods.
        /// </summary>
        private PSModel m_Model;

        private int m_ID;
        private string m_Title;
        private string m_Address;
        private List<int> m_Tags;
        private string m_ImageHash;
        private int m_LaunchCount;
        private DateTime m_LastAccess;
        private BookmarkType m_Type;

        /// <summary>
        /// Rebuilt on each UpdateTagString call; it is null until the first call.
        /// </summary>
        private List<string> m_TagStringList;
        private string m_TagsString;

        public int ID
        {
            get { return m_ID; }
        }

        public string Title
        {
            get { return m_Title; }
        }

        public string Address
        {
            get { return m_Address; }
        }
        
        public string ImageHash
        {
            get { return m_ImageHash; }
        }

        public Bitmap Favico
        {
            get 
            {
                // An empty hash means the bookmark has no icon. Any other hash is used directly as
                // a key in the model's favicon dictionary.
                if (m_ImageHash.Length > 0)
                {
                    return m_Model.FavIconsObj.FavIconsDic[m_ImageHash].ImageBitmap; 
                }
                else
                {
                    return null;
                }
            }
        }

        public string TagsString
        {
            get { return m_TagsString; }
        }

        public List<int> Tags
        {
            get { return m_Tags; }
        }

        public int LaunchCount
        {
            get { return m_LaunchCount; }
            set { m_LaunchCount = value; }
        }
        
        public DateTime LastAccess
        {
            get { return m_LastAccess; }
            set
            {
                // The time only moves forward: an earlier or equal value is ignored. For example,
                // if the stored time is 2 PM, setting it to 1 PM leaves it at 2 PM.
                if (value.CompareTo(m_LastAccess) > 0)
                {
                    m_LastAccess = value;
                }
            }
        }

        public BookmarkType Type
        {
            get { return m_Type; }
        }

        public Bookmark(PSModel M, int ID, string Title, string Address, string ImageHash, int LaunchCount, DateTime LastAccess)
        {
            m_Model = M;
            m_ID = ID;
            // Title and address are trimmed and passed to Helper.Truncate with 255, the same as
            // the values Bookmarks sends to the database, so the in-memory text matches the stored
            // text.
            m_Title = Helper.Truncate(Title.Trim(), 255);
            m_Address = Helper.Truncate(Address.Trim(), 255);
            m_Tags = new List<int>();
            m_ImageHash = ImageHash;
            m_LaunchCount = LaunchCount;
            m_LastAccess = LastAccess;
            // The type is worked out once, at construction, and may touch the file system (see
            // GetBookmarkType).
            m_Type = GetBookmarkType(m_Address);
            m_TagStringList = null;
            m_TagsString = "";
        }

        /// <summary>
        /// Addresses starting with "http" or "ftp" in any case are websites; this prefix also
        /// covers "https" and "ftps". Other addresses are checked against the file system: an
        /// existing directory gives Folder and any other existing path gives File. Any exception,
        /// such as for a path that does not exist, gives Website.
        /// </summary>
        public BookmarkType GetBookmarkType(string Address)
        {
            if (Address.StartsWith("http", StringComparison.CurrentCultureIgnoreCase) ||
                Address.StartsWith("ftp", StringComparison.CurrentCultureIgnoreCase))
            {
                return BookmarkType.Website;
            }
            
            try
            {
                if ((File.GetAttributes(Address) & FileAttributes.Directory) == FileAttributes.Directory)
                {
                    return BookmarkType.Folder;
                }
                else
                {
                    return BookmarkType.File;
                }
            }
            catch (Exception)
            {
                return BookmarkType.Website;
            }
        }

        /// <summary>
        /// Changes only memory, not the database; LoadBookmarks uses this to attach tags that are
        /// already stored. It does not check for duplicates.
        /// </summary>
        public void AddTag(int TagID)
        {
            m_Tags.Add(TagID);
            UpdateTagString();
        }

        /// <summary>
        /// The insert runs first, so if it throws, the in-memory list is left as it was and only a
        /// log line is written.
        /// </summary>
        public void AssignTag(int TagID)
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tag_id", TagID);
                m_Model.DBHelperObj.AddParameters("bookmark_id", m_ID);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "TagBookmark", false);

                AddTag(TagID);
            }
            catch (Exception)
            {
                Helper.WriteLine(String.Format("Failed to assign tag [{0}] to bookmark [{1}].", TagID, m_ID));
            }
        }

        public bool isTaggedWith(int TagID)
        {
            return m_Tags.Contains(TagID);
        }

        /// <summary>
        /// Collects the text of each tag ID from TagsDic, sorts the texts and joins them with ", ".
        /// For example, tags named "work" and "home" give "home, work". Every ID in m_Tags must be
        /// a key in TagsDic; UpdateTagList removes IDs that are no longer there.
        /// </summary>
        public void UpdateTagString()
        {
            string OldTagsString = m_TagsString;
            m_TagsString = "";
            m_TagStringList = new List<string>();

            foreach (int TID in m_Tags)
            {
                m_TagStringList.Add(m_Model.TagsObj.TagsDic[TID].Text);
            }

            m_TagStringList.Sort();

            for (int i = 0; i < m_TagStringList.Count; i++)
            {
                if (i == 0) m_TagsString = m_TagStringList[i];
                else m_TagsString = m_TagsString + ", " + m_TagStringList[i];
            }

            // The index is updated only when the joined text actually changed.
            // UpdateBookmarkInIndex itself does nothing until the model reports that all data is
            // loaded.
            if (m_TagsString.CompareTo(OldTagsString) != 0)
            {
                m_Model.BookmarksObj.UpdateBookmarkInIndex(this);
            }
        }

        /// <summary>
        /// Drops any tag ID that has disappeared from the model's tag dictionary, for example after
        /// a category is deleted, then rebuilds the tag text.
        /// </summary>
        public void UpdateTagList()
        {
            List<int> NewTags = new List<int>();

            foreach (int TID in m_Tags)
            {
                if (m_Model.TagsObj.TagsDic.ContainsKey(TID))
                {
                    NewTags.Add(TID);
                }
            }

            m_Tags = NewTags;
            UpdateTagString();
        }

        public void RemoveTag(int TagID)
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tagid", TagID);
                m_Model.DBHelperObj.AddParameters("bookmarkid", m_ID);
                // If the delete throws, the exception is swallowed and both the tag list and the
                // tag text stay as they were.
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Delete, "UntagBookmark", false);

                m_Tags.Remove(TagID);
                UpdateTagString();
            }
            catch (Exception)
            {
            }
        }

        public void RemoveAllTags()
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("bookmarkid", m_ID);
                // Removes every tagging row for this bookmark. Memory is cleared only if the
                // delete does not throw.
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Delete, "ClearBookmarkFromTags", false);

                m_Tags.Clear();
                UpdateTagString();
            }
            catch (Exception)
            {
            }
        }
    }
}
