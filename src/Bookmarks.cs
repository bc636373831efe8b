/*
 * Keeps the bookmarks in a dictionary keyed by ID, and keeps that dictionary in step with the data
 * store and a search index. LoadBookmarks fills the dictionary from one query, attaches tags from
 * a second query, and then builds the index if none exists. Add, update and delete each write to
 * the store through the model's shared DBHelperObj, then change the dictionary, then change the
 * index. The helper keeps parameters between calls, so each query begins with ClearParameters. The
 * index update, delete, rebuild and search methods do nothing until the model sets AllDataLoaded;
 * IndexAllBookmarks and AddBookmarkToIndex do not check it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace AldaLix.BookmarkManager
{
    public class Bookmarks
    {
        /// <summary>
        /// Maps a database ID to its Bookmark. Bookmark and ManageLabels code reach it through the
        /// model.
        /// </summary>
        private Dictionary<int, Bookmark> m_BookmarksDic;
        private PSModel m_Model;

        public Dictionary<int, Bookmark> BookmarksDic
        {
            get { return m_BookmarksDic; }
        }

        public Bookmarks(PSModel M)
        {
            m_BookmarksDic = new Dictionary<int, Bookmark>();
            m_Model = M;
        }

        public int GetBookmarksCount()
        {
            return m_BookmarksDic.Count;
        }

        /// <summary>
        /// Reads every bookmark row and then every tagging row. Each result is read with the same
        /// pattern: ReadFirst for the first row, column ordinals resolved once, then Read in a loop
        /// for the rest. Ends by building the search index.
        /// </summary>
        public void LoadBookmarks()
        {
            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetAllBookmarksWithImages", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                m_Model.DBHelperObj.ReadFirst();

                int OrdID = m_Model.DBHelperObj.GetOrdinal("id");
                int OrdName = m_Model.DBHelperObj.GetOrdinal("name");
                int OrdAddress = m_Model.DBHelperObj.GetOrdinal("address");
                int OrdImageHash = m_Model.DBHelperObj.GetOrdinal("imagehash");
                int OrdLaunchCount = m_Model.DBHelperObj.GetOrdinal("launch_count");
                int OrdLastAccess = m_Model.DBHelperObj.GetOrdinal("last_access");

                int? ID = m_Model.DBHelperObj.GetInt32(OrdID);
                string Name = m_Model.DBHelperObj.GetString(OrdName);
                string Address = m_Model.DBHelperObj.GetString(OrdAddress);
                string ImageHash = m_Model.DBHelperObj.GetString(OrdImageHash);
                int? LaunchCount = m_Model.DBHelperObj.GetInt32(OrdLaunchCount);
                DateTime? LastAccess = m_Model.DBHelperObj.GetDateTime(OrdLastAccess);

                // ID and LaunchCount are cast from nullable values, so the query must return
                // non-null values for them. A null last access becomes the placeholder 1900-01-01,
                // which AddBookmark also uses for new bookmarks. Dictionary.Add throws if an ID
                // repeats.
                m_BookmarksDic.Add((int)ID, new Bookmark(m_Model, (int)ID, Name, Address, ImageHash, (int)LaunchCount, LastAccess == null ? new DateTime(1900, 1, 1) : (DateTime)LastAccess));

                while (m_Model.DBHelperObj.Read())
                {
                    ID = m_Model.DBHelperObj.GetInt32(OrdID);
                    Name = m_Model.DBHelperObj.GetString(OrdName);
                    Address = m_Model.DBHelperObj.GetString(OrdAddress);
                    ImageHash = m_Model.DBHelperObj.GetString(OrdImageHash);
                    LaunchCount = m_Model.DBHelperObj.GetInt32(OrdLaunchCount);
                    LastAccess = m_Model.DBHelperObj.GetDateTime(OrdLastAccess);

                    m_BookmarksDic.Add((int)ID, new Bookmark(m_Model, (int)ID, Name, Address, ImageHash, (int)LaunchCount, LastAccess == null ? new DateTime(1900, 1, 1) : (DateTime)LastAccess));
                }
            }

            m_Model.DBHelperObj.ClearParameters();
            // Each tagging row must name a bookmark ID that was loaded above, or the dictionary
            // lookup fails. Each AddTag also calls UpdateTagString, whose index update returns
            // early here because PSModel sets AllDataLoaded only after this load finishes.
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetAllTagging", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                m_Model.DBHelperObj.ReadFirst();

                int OrdBookmarkID = m_Model.DBHelperObj.GetOrdinal("bookmark_id");
                int OrdTagID = m_Model.DBHelperObj.GetOrdinal("tag_id");

                int? BookmarkID = m_Model.DBHelperObj.GetInt32(OrdBookmarkID);
                int? TagID = m_Model.DBHelperObj.GetInt32(OrdTagID);

                m_BookmarksDic[(int)BookmarkID].AddTag((int)TagID);

                while (m_Model.DBHelperObj.Read())
                {
                    BookmarkID = m_Model.DBHelperObj.GetInt32(OrdBookmarkID);
                    TagID = m_Model.DBHelperObj.GetInt32(OrdTagID);
                    m_BookmarksDic[(int)BookmarkID].AddTag((int)TagID);
                }
            }

            // Builds the index only when none exists yet, so an existing index is kept as it is on
            // startup.
            IndexAllBookmarks();
        }

        /// <summary>
        /// Returns 0 without changing anything if the name and address are already stored.
        /// Otherwise it inserts the row, then reads the new ID back by name and address. AddFavIcon
        /// returns a hash string; an empty hash is stored as image ID -1.
        /// </summary>
        public int AddBookmark(string Name, string Address)
        {
            int ID = 0;

            // -1 is passed as the ID because there is no existing bookmark to leave out of the
            // check.
            if (!BookmarkAlreadyExists(-1, Name, Address))
            {
                string FavIcon = m_Model.FavIconsObj.AddFavIcon(Address);

                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("name", Helper.Truncate(Name.Trim(), 255));
                m_Model.DBHelperObj.AddParameters("address", Helper.Truncate(Address.Trim(), 255));

                if (FavIcon.Length > 0)
                {
                    m_Model.DBHelperObj.AddParameters("imageid",
                        m_Model.FavIconsObj.FavIconsDic[FavIcon].ImageID);
                }
                else
                {
                    m_Model.DBHelperObj.AddParameters("imageid", -1);
                }

                // Add bookmark to DB
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "AddBookmark", false);

                // Get the bookmark's ID
                m_Model.DBHelperObj.ClearParameters();
                // The name and address are trimmed and truncated the same way as in the insert, so
                // the lookup matches the row just written.
                m_Model.DBHelperObj.AddParameters("name", Helper.Truncate(Name.Trim(), 255));
                m_Model.DBHelperObj.AddParameters("address", Helper.Truncate(Address.Trim(), 255));
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetBookmark", false);

                // If no row comes back, ID stays 0, and the bookmark is added to the dictionary
                // and the index under ID 0.
                if (m_Model.DBHelperObj.HasRows())
                {
                    m_Model.DBHelperObj.ReadFirst();

                    int OrdID = m_Model.DBHelperObj.GetOrdinal("id");
                    ID = (int)m_Model.DBHelperObj.GetInt32(OrdID);
                }

                // Add bookmark to internal object
                Bookmark B = new Bookmark(m_Model, ID, Name, Address, FavIcon, 0, new DateTime(1900, 1, 1));
                // The raw Name and Address are passed; the Bookmark constructor trims and
                // truncates them itself.
                BookmarksDic.Add(B.ID, B);

                AddBookmarkToIndex(B);
            }

            return ID;
        }

        /// <summary>
        /// Deletes in three steps: the database row, the dictionary entry, then the index document.
        /// Returns false and logs a message if any step throws; steps that already ran are not
        /// undone.
        /// </summary>
        public bool DeleteBookmark(int BookmarkID)
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("bookmarkid", BookmarkID);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Delete, "DeleteBookmark", false);

                BookmarksDic.Remove(BookmarkID);

                // This does nothing until AllDataLoaded is set.
                DeleteBookmarkFromIndex(BookmarkID);
            }
            catch (Exception)
            {
                Helper.WriteLine(String.Format("Failed to delete bookmark - id [{0}].", BookmarkID));
                return false;
            }

            return true;
        }

        /// <summary>
        /// After the table and dictionary are emptied, ReIndexAllBookmarks deletes the index and
        /// rebuilds it from the now-empty dictionary. That rebuild only happens once AllDataLoaded
        /// is set.
        /// </summary>
        public bool DeleteAllBookmarks()
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Delete, "DeleteAllBookmarks", false);

                BookmarksDic.Clear();
                ReIndexAllBookmarks();
            }
            catch (Exception)
            {
                Helper.WriteLine("Failed to delete all bookmarks.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false without changing anything when another bookmark already has this name and
        /// address. Otherwise the dictionary entry is replaced by a new object that keeps the old
        /// launch count, last access and tags.
        /// </summary>
        public bool UpdateBookmark(int BookmarkID, string Name, string Address)
        {
            // Passes the bookmark's own ID, where AddBookmark passes -1, to the existence query.
            if (BookmarkAlreadyExists(BookmarkID, Name, Address))
            {
                return false;
            }

            // AddFavIcon returns a hash string; an empty hash is stored as image ID -1, the same
            // as in AddBookmark.
            string FavIcon = m_Model.FavIconsObj.AddFavIcon(Address);

            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.AddParameters("bookmarkname", Helper.Truncate(Name.Trim(), 255));
            m_Model.DBHelperObj.AddParameters("bookmarkaddress", Helper.Truncate(Address.Trim(), 255));

            if (FavIcon.Length > 0)
            {
                m_Model.DBHelperObj.AddParameters("imageid", m_Model.FavIconsObj.FavIconsDic[FavIcon].ImageID);
            }
            else
            {
                m_Model.DBHelperObj.AddParameters("imageid", -1);
            }

            m_Model.DBHelperObj.AddParameters("bookmarkid", BookmarkID);

            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Update, "UpdateBookmark", false);

            // The launch count and last access are read from the old object before it is replaced,
            // because the new Bookmark is built with them.
            int LaunchCount = BookmarksDic[BookmarkID].LaunchCount;
            DateTime LastAccess = BookmarksDic[BookmarkID].LastAccess;

            Bookmark B = new Bookmark(m_Model, BookmarkID, Name, Address, FavIcon, LaunchCount, LastAccess);
            // UpdateTagString compares against the new object's empty tag text. So when the
            // bookmark has any tag, it already re-indexes B here, and the call below updates the
            // index a second time.
            B.Tags.AddRange(BookmarksDic[BookmarkID].Tags);
            B.UpdateTagString();
            BookmarksDic[BookmarkID] = B;

            UpdateBookmarkInIndex(B);

            return true;
        }

        /// <summary>
        /// Adds one to the launch count and sets the last access to now. Because the LastAccess
        /// setter only moves forward, a clock set back leaves the older stored time in place. Both
        /// values are then written to the database.
        /// </summary>
        public void RecordBookmarkAccess(int BookmarkID)
        {
            BookmarksDic[BookmarkID].LaunchCount = BookmarksDic[BookmarkID].LaunchCount + 1;
            BookmarksDic[BookmarkID].LastAccess = DateTime.Now;

            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.AddParameters("@launchcount", BookmarksDic[BookmarkID].LaunchCount);
            m_Model.DBHelperObj.AddParameters("@lastaccess", BookmarksDic[BookmarkID].LastAccess);
            m_Model.DBHelperObj.AddParameters("bookmarkid", BookmarkID);

            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Update, "UpdateBookmarkAccess", false);
        }

        /// <summary>
        /// Returns bookmark IDs in the order the GetMFU query gives them, or an empty list when it
        /// returns no rows.
        /// </summary>
        public List<int> GetMFU()
        {
            List<int> Results = new List<int>();

            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetMFU", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                m_Model.DBHelperObj.ReadFirst();
                int OrdID = m_Model.DBHelperObj.GetOrdinal("id");

                Results.Add((int)m_Model.DBHelperObj.GetInt32(OrdID));

                while (m_Model.DBHelperObj.Read())
                {
                    Results.Add((int)m_Model.DBHelperObj.GetInt32(OrdID));
                }
            }

            return Results;
        }

        /// <summary>
        /// Same as GetMFU but runs the GetMRU query. The list is empty, not null, when there are no
        /// rows.
        /// </summary>
        public List<int> GetMRU()
        {
            List<int> Results = new List<int>();

            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetMRU", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                m_Model.DBHelperObj.ReadFirst();
                int OrdID = m_Model.DBHelperObj.GetOrdinal("id");

                Results.Add((int)m_Model.DBHelperObj.GetInt32(OrdID));

                while (m_Model.DBHelperObj.Read())
                {
                    Results.Add((int)m_Model.DBHelperObj.GetInt32(OrdID));
                }
            }

            return Results;
        }

        /// <summary>
        /// Deletes any existing index and then builds a new one from the dictionary.
        /// IndexAllBookmarks only builds when no index exists, so the delete must come first.
        /// </summary>
        public void ReIndexAllBookmarks()
        {
            if (!m_Model.AllDataLoaded) return;

            Search S = new Search();
            if (S.IndexExists)
            {
                S.DeleteIndex();
            }

            IndexAllBookmarks();
        }

        /// <summary>
        /// Writes one document per bookmark, but only when no index exists. An existing index is
        /// never added to here.
        /// </summary>
        public void IndexAllBookmarks()
        {
            Search S = new Search();

            if (!S.IndexExists)
            {
                S.Open();
                S.OpenIndexWriter();

                // The position in this array is the integer value of the bookmark's type. For
                // example, a Folder bookmark is indexed with the string at position 2, "folder".
                string[] TypeStrings = { "unspecified", "website", "folder", "file" };

                foreach (KeyValuePair<int, Bookmark> P in BookmarksDic)
                {
                    Bookmark B = P.Value;
                    S.AddDocument(B.ID, B.Title, B.Address, B.TagsString, TypeStrings[(int)B.Type]);
                }

                S.CloseIndexWriter();
                S.Close();
            }
        }

        /// <summary>
        /// Does nothing when no index exists. Unlike the update and delete methods, it does not
        /// check AllDataLoaded.
        /// </summary>
        public void AddBookmarkToIndex(Bookmark B)
        {
            Search S = new Search();

            if (S.IndexExists)
            {
                S.Open();
                S.OpenIndexWriter();

                string[] TypeStrings = { "unspecified", "website", "folder", "file" };

                S.AddDocument(B.ID, B.Title, B.Address, B.TagsString, TypeStrings[(int)B.Type]);

                S.CloseIndexWriter();
                S.Close();
            }
        }

        /// <summary>
        /// Replaces this bookmark's document in the index. It does nothing before all data is
        /// loaded or when no index exists.
        /// </summary>
        public void UpdateBookmarkInIndex(Bookmark B)
        {
            if (!m_Model.AllDataLoaded) return;

            Search S = new Search();
            if (S.IndexExists)
            {
                S.Open();
                S.OpenIndexWriter();
                
                string[] TypeStrings = { "unspecified", "website", "folder", "file" };

                S.UpdateDocument(B.ID, B.Title, B.Address, B.TagsString, TypeStrings[(int)B.Type]);

                S.CloseIndexWriter();
                S.Close();
            }
        }

        public void DeleteBookmarkFromIndex(int BookmarkID)
        {
            if (!m_Model.AllDataLoaded) return;

            Search S = new Search();
            if (S.IndexExists)
            {
                S.Open();
                S.OpenIndexWriter();
                S.DeleteDocument(BookmarkID);
                S.CloseIndexWriter();
                S.Close();
            }
        }

        /// <summary>
        /// Returns null, not an empty list, when data is not loaded yet or no index exists. Callers
        /// must tell that case apart from a search that found nothing.
        /// </summary>
        public List<int> SearchBookmarks(string QueryString)
        {
            if (!m_Model.AllDataLoaded) return null;

            Search S = new Search();
            if (!S.IndexExists) return null;

            S.Open();
            S.OpenIndexSearcher();
            List<int> IDs = S.PerformSearch(QueryString);
            S.CloseIndexSearcher();
            S.Close();

            return IDs;
        }

        /// <summary>
        /// Sends the trimmed, truncated name and address together with an ID; a single returned row
        /// is enough to count as a duplicate.
        /// </summary>
        private bool BookmarkAlreadyExists(int BookmarkID, string Name, string Address)
        {
            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.AddParameters("name", Helper.Truncate(Name.Trim(), 255));
            m_Model.DBHelperObj.AddParameters("address", Helper.Truncate(Address.Trim(), 255));
            m_Model.DBHelperObj.AddParameters("id", BookmarkID);

            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "BookmarkAlreadyExists", false);

            if (m_Model.DBHelperObj.HasRows())
            {
                return true;
            }

            return false;
        }
    }
}
