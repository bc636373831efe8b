using System;
using System.Windows.Forms;
using System.Xml.XPath;

namespace AldaLix.BookmarkManager
{
    // Thread code for the import process.
    public class BMEProcessor : WorkerThreadProcessor
    {
        #region Constructors

        // Constructor.
        public BMEProcessor(MainUI MainUIWindow, WorkerThreadProgress ImportProgressDialog, string ImportFromFile)
        {
            m_MainUIWindow = MainUIWindow;
            m_ProgressDialog = ImportProgressDialog;
            m_ImportFromFile = ImportFromFile;
        }
        #endregion

        #region Variables

        // Reference to the parent UI form.
        MainUI m_MainUIWindow;

        // For internal use.
        string m_ImportFromFile = "";
        // Used to save temporary settings to add a new row.
        int m_NewBookmarkID;
        string m_NewFavIconHash;
        #endregion

        #region Helper methods
        /// <summary>
        /// Runs on a worker thread; every dialog update goes through Invoke. Both error paths close
        /// the dialog as failed and return.
        /// </summary>
        public override void ProcessingMethod()
        {
            XPathDocument xpDoc = null;
            try
            {
                // A missing file and malformed XML both throw here and give the same message.
                xpDoc = new XPathDocument(m_ImportFromFile);
            }
            catch (Exception) 
            {
                m_ProgressDialog.Invoke(new display_error_message_function(display_error_message), new object[] { "The file selected is not a valid [PRODUCT_NAME] export file." });
                m_ProgressDialog.Invoke(new fail_close_progress_dialog_function(fail_close_progress_dialog), new object[] { });
                return;
            }

            // Get the root bookmarks node.
            XPathNavigator xpnRoot = xpDoc.CreateNavigator();
            // The root must be ftbm with version exactly "1". GetAttribute returns an empty string
            // when the attribute is absent, so a missing version is rejected too.
            XPathNavigator xpnBM = xpnRoot.SelectSingleNode("/ftbm");

            // Check this is a valid export/import file.
            if (xpnBM == null || xpnBM.GetAttribute("version", "") != "1")
            {
                m_ProgressDialog.Invoke(new display_error_message_function(display_error_message), new object[] { "The file selected is not a valid [PRODUCT_NAME] export file." });
                m_ProgressDialog.Invoke(new fail_close_progress_dialog_function(fail_close_progress_dialog), new object[] { });
                return;
            }

            // Create the iterator of all URLs.
            XPathNodeIterator xpni = xpnRoot.Select("/ftbm/bookmarks/bookmark");
                            
            // Set the progress bar.
            m_ProgressDialog.Invoke(new set_progress_max_function(set_progress_max), new object[] { xpni.Count });
                        
            // Start to lump into the database...
            while (xpni.MoveNext())
            {
                // Get the first attributes (including the technical ID).
                XPathNodeIterator xpniChildren = xpni.Current.SelectChildren(XPathNodeType.Element);
                string LabelName = "";
                string LabelURL = "";
                string LabelCategories = "";

                // Unknown child elements are ignored. If an element repeats, its last value wins.
                while (xpniChildren.MoveNext())
                {
                    switch (xpniChildren.Current.Name)
                    {
                        case "name":
                            LabelName = xpniChildren.Current.Value;
                            break;
                        case "address":
                            LabelURL = xpniChildren.Current.Value;
                            break;
                        case "labels":
                            LabelCategories = xpniChildren.Current.Value;
                            break;
                    }
                }

                // Now we've got all the bits, add the row(s).
                if (LabelName != null && LabelURL != null && LabelCategories != null &&
                    LabelName.Length > 0 && LabelURL.Length > 0)
                {
                    // Name and address must be non-empty; labels may be empty.
                    m_NewBookmarkID = 0;
                    m_NewFavIconHash = "";
                    // These are fields, not locals, because add_row reads them on the UI thread.
                    // Invoke is synchronous, so the next bookmark can't overwrite them first.
                    m_MainUIWindow.ImportAddBookmark(LabelName, LabelURL, LabelCategories, out m_NewBookmarkID, out m_NewFavIconHash);

                    // Now the bookmark is entered we can add it in the most efficient way possible - i.e. without a 
                    // listing all of the rows again.
                    if (m_NewBookmarkID > 0)
                    {
                        // An ID of 0 or less means nothing was added, so only the progress bar
                        // advances.
                        m_ProgressDialog.Invoke(new add_row_function(add_row), new object[] { m_MainUIWindow });
                    }
                }

                // Increment progress bar.
                m_ProgressDialog.Invoke(new perform_step_function(perform_step), new object[] { });
            }
            
            // Close the dialog.
            System.Threading.Thread.Sleep(1000);
            // The one-second pause lets the full progress bar show before the dialog closes.
            m_ProgressDialog.Invoke(new close_progress_dialog_function(close_progress_dialog), new object[] { });
        }

        delegate void add_row_function(MainUI MUI);
        void add_row(MainUI MUI)
        {
            MUI.AddNewRow(m_NewBookmarkID, m_NewFavIconHash);
        }

        #endregion // Helper methods
    }
}
