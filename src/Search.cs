/*
 * Wraps a Lucene.Net index of bookmarks kept under the files folder: it indexes title, URL,
 * categories and type by bookmark ID and returns the IDs that match a query. Calls must follow an
 * order. Open creates the folder, directory and analyzer. Then comes either OpenIndexWriter with
 * Add, Update or DeleteDocument and CloseIndexWriter, or OpenIndexSearcher with PerformSearch and
 * CloseIndexSearcher, and finally Close. Writer and searcher each refuse to open while the other
 * is open, and DeleteIndex refuses while either is.
 */
using System;
using System.IO;
using Lucene.Net.Analysis;
using Lucene.Net.Store;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Util;

using System.Collections.Generic;
using Lucene.Net.Search;

namespace AldaLix.BookmarkManager
{
    public class Search
    {
        /// <summary>
        /// Folder named index inside the app's files folder; whether it exists is what IndexExists
        /// reports.
        /// </summary>
        private string m_IndexPath;
        private Lucene.Net.Store.Directory m_Directory;
        private Analyzer m_Analyzer;

        private IndexWriter m_Writer;
        private IndexSearcher m_Searcher;

        public bool IndexExists
        {
            get
            {
                return System.IO.Directory.Exists(m_IndexPath);
            }
        }

        public Search()
        {
            m_IndexPath = Helper.FilesPaths[(int)AppPaths.FILES_FOLDER] + "\\index";
            m_Directory = null;
            m_Analyzer = null;

            m_Writer = null;
            m_Searcher = null;
        }

        public void DeleteIndex()
        {
            if (System.IO.Directory.Exists(m_IndexPath))
            {
                // Only the writer and searcher are checked; the folder's contents are removed
                // first and then the folder itself, recursively.
                if ((m_Writer != null) || (m_Searcher != null))
                {
                    throw new Exception("Cannot delete index while it is open.");
                }

                Helper.DeleteAllFolderContents(m_IndexPath);
                System.IO.Directory.Delete(m_IndexPath, true);
            }
        }

        public void Open()
        {
            if((m_Writer != null) || (m_Searcher != null))
            {
                throw new Exception("Cannot open while writer or searcher is already open.");
            }

            if(m_Directory != null)
            {
                throw new Exception("Directory already open.");
            }

            if (!System.IO.Directory.Exists(m_IndexPath))
            {
                System.IO.Directory.CreateDirectory(m_IndexPath);
            }

            m_Directory = FSDirectory.Open(m_IndexPath);
            // SimpleAnalyzer splits text at every non-letter and lowercases it, so 'Cheap Flights
            // 2' is indexed as cheap and flights, and digits in analyzed fields cannot be
            // searched.
            m_Analyzer = new SimpleAnalyzer(LuceneVersion.LUCENE_48);
        }

        public void Close()
        {
            // The null check makes repeated calls harmless, and resetting to null lets Open run
            // again.
            if(m_Directory != null)
            {
                m_Directory.Dispose();
                m_Directory = null;
            }
        }

        public void OpenIndexWriter()
        {
            if (!System.IO.Directory.Exists(m_IndexPath))
            {
                throw new Exception("Index path does not exist - " + m_IndexPath);
            }

            if(m_Directory == null)
            {
                throw new Exception("Directory not open.");
            }

            if (m_Searcher != null)
            {
                throw new Exception("Index searcher is open.");
            }

            // IndexWriterConfig's default open mode appends to an existing index or creates a new
            // one.
            m_Writer = new IndexWriter(m_Directory, new IndexWriterConfig(LuceneVersion.LUCENE_48, m_Analyzer));
        }

        public void AddDocument(int ID, string Title, string URL, string Categories, string Type)
        {
            if (m_Writer == null)
            {
                throw new Exception("Index writer not available.");
            }

            Document MyDoc = new Document();
            // Only id is stored, so a hit yields nothing but the ID; it is not analyzed, so the
            // Term lookups in UpdateDocument and DeleteDocument match it exactly.
            MyDoc.Add(new Field("id", ID.ToString(), Field.Store.YES, Field.Index.NOT_ANALYZED));
            // general joins the three text fields with spaces and is the default field that
            // PerformSearch queries.
            MyDoc.Add(new Field("general", Title + " " + URL + " " + Categories, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("title", Title, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("url", URL, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("categories", Categories, Field.Store.NO, Field.Index.ANALYZED));
            // type is indexed whole, so a query must give its exact value, as type:value.
            MyDoc.Add(new Field("type", Type, Field.Store.NO, Field.Index.NOT_ANALYZED));

            m_Writer.AddDocument(MyDoc);
        }

        public void UpdateDocument(int ID, string Title, string URL, string Categories, string Type)
        {
            if (m_Writer == null)
            {
                throw new Exception("Index writer not available.");
            }

            Document MyDoc = new Document();
            MyDoc.Add(new Field("id", ID.ToString(), Field.Store.YES, Field.Index.NOT_ANALYZED));
            MyDoc.Add(new Field("general", Title + " " + URL + " " + Categories, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("title", Title, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("url", URL, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("categories", Categories, Field.Store.NO, Field.Index.ANALYZED));
            MyDoc.Add(new Field("type", Type, Field.Store.NO, Field.Index.NOT_ANALYZED));

            // Deletes every document whose id term equals ID and then adds the new one, so it also
            // works when no document with that ID exists yet.
            m_Writer.UpdateDocument(new Lucene.Net.Index.Term("id", ID.ToString()), MyDoc);
        }

        public void DeleteDocument(int ID)
        {
            if (m_Writer == null)
            {
                throw new Exception("Index writer not available.");
            }

            m_Writer.DeleteDocuments(new Lucene.Net.Index.Term("id", ID.ToString()));
        }

        public void CloseIndexWriter()
        {
            if(m_Writer != null)
            {
                // Merging to one segment before the commit rewrites the index files, and Dispose
                // then releases the write lock.
                m_Writer.ForceMerge(1);
                m_Writer.Commit();
                m_Writer.Dispose();
                m_Writer = null;
            }
        }

        public void OpenIndexSearcher()
        {
            if (!System.IO.Directory.Exists(m_IndexPath))
            {
                throw new Exception("Index path does not exist - " + m_IndexPath);
            }

            if (m_Directory == null)
            {
                throw new Exception("Directory not open.");
            }

            if (m_Writer != null)
            {
                throw new Exception("Index writer is open.");
            }

            // Replaces the directory that Open set, closing that one first.
            m_Directory.Dispose();
            m_Directory = FSDirectory.Open(m_IndexPath);
            m_Searcher = new IndexSearcher(DirectoryReader.Open(m_Directory));
        }
        
        public void CloseIndexSearcher()
        {
            if(m_Searcher != null)
            {
                // Disposing the reader leaves the directory open; Close releases it.
                m_Searcher.IndexReader.Dispose();
                m_Searcher = null;
            }
        }

        public List<int> PerformSearch(string QueryString)
        {
            if (m_Searcher == null)
            {
                throw new Exception("Index searcher not open.");
            }

            List<int> Results;

            // Parse throws on malformed query syntax, and the exception reaches the caller.
            QueryParser Parser = new QueryParser(LuceneVersion.LUCENE_48, "general", m_Analyzer);

            Query MyQuery = Parser.Parse(QueryString);
            
            // Asking for MaxDoc + 1 hits returns every match at once; the +1 keeps the requested
            // count above zero for an empty index.
            TopDocs Hits = m_Searcher.Search(MyQuery, m_Searcher.IndexReader.MaxDoc + 1);

            if (Hits.TotalHits == 0)
            {
                // No matches give null, not an empty list, so callers must test for null.
                return null;
            }
            else
            {
                Results = new List<int>(Hits.TotalHits);

                for(int i = 0; i < Hits.ScoreDocs.Length; i++)
                {
                    Document doc = m_Searcher.Doc(Hits.ScoreDocs[i].Doc);

                    // Results keep Lucene's score order, highest score first.
                    Results.Add(Convert.ToInt32(doc.Get("id")));
                }
            }

            return Results;
        }
    }
}
