/*
 * Keeps the model's tags in a dictionary keyed by database ID, in step with the tag table through
 * DBHelperObj. Adding, renaming and removing write to the database first and then update the
 * dictionary. Adding and renaming finish with LoadTags, which rebuilds the dictionary from the
 * table. Removing and renaming also ask every bookmark in the model to refresh its tags. The comma
 * helpers split user input into trimmed tag names and join names back into one sorted string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace AldaLix.BookmarkManager
{
    public class Tags
    {
        private Dictionary<int, Tag> m_TagsDic;
        private PSModel m_Model;

        public Dictionary<int, Tag> TagsDic
        {
            get { return m_TagsDic; }
        }

        public Tags(PSModel M)
        {
            m_TagsDic = new Dictionary<int,Tag>();
            m_Model = M;
        }

        public void LoadTags()
        {
            // Clearing first lets this be called after any change to rebuild from the table; a
            // duplicate tag_id in the result would make Add throw.
            m_TagsDic.Clear();

            m_Model.DBHelperObj.ClearParameters();
            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetAllTagsWithDetails", false);
           
            if (m_Model.DBHelperObj.HasRows())
            {
                m_Model.DBHelperObj.ReadFirst();

                int TagIDOrdinal = m_Model.DBHelperObj.GetOrdinal("tag_id");
                int TagTextOrdinal = m_Model.DBHelperObj.GetOrdinal("tag");

                int? TagID = m_Model.DBHelperObj.GetInt32(TagIDOrdinal);
                string TagText = m_Model.DBHelperObj.GetString(TagTextOrdinal);

                m_TagsDic.Add((int)TagID, new Tag((int)TagID, TagText));

                while (m_Model.DBHelperObj.Read())
                {
                    TagID = m_Model.DBHelperObj.GetInt32(TagIDOrdinal);
                    TagText = m_Model.DBHelperObj.GetString(TagTextOrdinal);

                    m_TagsDic.Add((int)TagID, new Tag((int)TagID, TagText));
                }
            }
        }

        public Tag AddTag(string Tag)
        {
            Tag T = null;

            // Surrounding spaces are dropped, and an all-space tag returns null without touching
            // the database.
            string TagStr = Tag.Trim();

            if (TagStr.Length == 0)
            {
                return T;
            }

            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tag", TagStr);
                // If the insert throws, the catch logs a duplicate and null is returned.
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "AddTag", false);

                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tag", TagStr);
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetTag", false);

                if (m_Model.DBHelperObj.HasRows())
                {
                    m_Model.DBHelperObj.ReadFirst();
                    int OrdinalID = m_Model.DBHelperObj.GetOrdinal("tag_id");

                    // The ID comes from reading the tag back by its text after the insert.
                    int? ID = m_Model.DBHelperObj.GetInt32(OrdinalID);
                    T = new Tag((int)ID, TagStr);
                    TagsDic.Add((int)ID, T);
                }

                // Adding to TagsDic and then reloading leaves the dictionary matching the table
                // either way.
                LoadTags();
            }
            catch (Exception)
            {
                Helper.WriteLine("Did not add tag - duplicate.");
            }

            return T;
        }

        /// <summary>
        /// Returns the IDs of the tags named in the string, creating any not yet stored; an input
        /// with no names gives an empty list.
        /// </summary>
        public List<int> AddMultipleTags(string CommaDelimitedTags)
        {
            List<int> TagsList = new List<int>();

            char[] Delim = { ',' };

            // Empty pieces such as those between ',,' are dropped here; pieces made only of spaces
            // are dropped after trimming below.
            string[] Tags = CommaDelimitedTags.Split(Delim, StringSplitOptions.RemoveEmptyEntries);

            foreach (string Tag in Tags)
            {
                string TagStr = Tag.Trim();

                if (TagStr.Length > 0)
                {
                    // 0 marks not found: it stays 0 when the lookup returns no row, and that
                    // selects the insert path.
                    int? TagID = 0;

                    // Any exception skips only this tag, and the loop goes on with the rest.
                    try
                    {
                        int OrdinalID = 0;

                        m_Model.DBHelperObj.ClearParameters();
                        m_Model.DBHelperObj.AddParameters("tag", TagStr);
                        m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetTag", false);

                        if (m_Model.DBHelperObj.HasRows())
                        {
                            m_Model.DBHelperObj.ReadFirst();
                            OrdinalID = m_Model.DBHelperObj.GetOrdinal("tag_id");

                            TagID = m_Model.DBHelperObj.GetInt32(OrdinalID);
                            // Repeats are not removed: for 'a, a' the first pass inserts a and the
                            // second finds it, so its ID is listed twice.
                            TagsList.Add((int)TagID);

                            Helper.WriteLine("Did not add category - duplicate.");
                        }

                        if (TagID == 0)
                        {
                            m_Model.DBHelperObj.ClearParameters();
                            m_Model.DBHelperObj.AddParameters("tag", TagStr);
                            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "AddTag", false);

                            m_Model.DBHelperObj.ClearParameters();
                            m_Model.DBHelperObj.AddParameters("tag", TagStr);
                            m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetTag", false);

                            if (m_Model.DBHelperObj.HasRows())
                            {
                                m_Model.DBHelperObj.ReadFirst();
                                OrdinalID = m_Model.DBHelperObj.GetOrdinal("tag_id");

                                TagID = m_Model.DBHelperObj.GetInt32(OrdinalID);
                                TagsList.Add((int)TagID);

                                TagsDic.Add((int)TagID, new Tag((int)TagID, TagStr));
                            }
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }

            // Reloads only when some tag was found or added.
            if(TagsList.Count > 0)
            {
                LoadTags();
            }

            return TagsList;
        }

        public List<string> ExtractMultipleTags(string CommaDelimitedTags)
        {
            List<string> TagsList = new List<string>();

            char[] Delim = { ',' };

            string[] Tags = CommaDelimitedTags.Split(Delim, StringSplitOptions.RemoveEmptyEntries);

            foreach (string Tag in Tags)
            {
                string TagStr = Tag.Trim();

                if (TagStr.Length > 0)
                {
                    // Compares exactly, so 'Work' and 'work' both stay; first-seen order is kept,
                    // so 'b, a,,b ' gives b then a.
                    if (TagsList.Contains(TagStr))
                    {
                        continue;
                    }
                    else
                    {
                        TagsList.Add(TagStr);
                    }
                }
            }

            return TagsList;
        }

        public string GetTagsStringFromList(List<string> TagsList)
        {
            string TagsString = "";

            if (TagsList != null)
            {
                // Sorts the caller's list in place, so the caller sees the new order afterwards;
                // for b and a the result is 'a, b', and null or empty input gives ''.
                TagsList.Sort();

                for (int i = 0; i < TagsList.Count; i++)
                {
                    if (i == 0)
                    {
                        TagsString = TagsList[i];
                    }
                    else
                    {
                        TagsString += ", " + TagsList[i];
                    }
                }
            }

            return TagsString;
        }

        public void RemoveTag(int TagID)
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tagid", TagID);
                // Any failure, from the delete to a bookmark refresh, is swallowed with no
                // message.
                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Delete, "DeleteTag", false);

                // Removed before the loop so each bookmark's UpdateTagList runs with the tag
                // already gone from TagsDic.
                TagsDic.Remove(TagID);

                // Update all the bookmarks to no longer include this tag.
                foreach(KeyValuePair<int, Bookmark> BookmarkKeyVal in m_Model.BookmarksObj.BookmarksDic)
                {
                    BookmarkKeyVal.Value.UpdateTagList();
                }
            }
            catch (Exception)
            {
            }
        }

        public void RenameTag(int TagID, string TagText)
        {
            try
            {
                m_Model.DBHelperObj.ClearParameters();
                m_Model.DBHelperObj.AddParameters("tagtext", TagText);
                m_Model.DBHelperObj.AddParameters("tagid", TagID);

                m_Model.DBHelperObj.QueryDataStore(QueryTypeEnum.Update, "RenameTag", false);

                // Remove the old and add the new tag.
                Tag NewTag = new Tag(TagID, TagText);
                // Replacing the entry before the loop means any TagsDic lookup the bookmarks make
                // during UpdateTagString finds the new text.
                m_TagsDic.Remove(TagID);
                m_TagsDic.Add(TagID, NewTag);

                // Update all the bookmarks to include the new tag text.
                foreach (KeyValuePair<int, Bookmark> BookmarkKeyVal in m_Model.BookmarksObj.BookmarksDic)
                {
                    BookmarkKeyVal.Value.UpdateTagString();
                }

                // Reload from database.
               LoadTags();
            }
            catch (Exception)
            {
                Helper.WriteLine("Failed to rename tag.");
            }
        }
    }
}
