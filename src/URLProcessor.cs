using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using AldaLix.DAO.DBHelper;
using HtmlAgilityPack;

namespace AldaLix.BookmarkManager
{
    // Thread code for the "import from HTML" process.
    public class URLProcessor : WorkerThreadProcessor
    {
        #region Constructors, destructor and initialisation code

        // Constructor.
        public URLProcessor(MainUI MainUIWindow, WorkerThreadProgress ImportProgressDialog, string ImportFile)
        {
            m_MainUIWindow = MainUIWindow;
            m_ProgressDialog = ImportProgressDialog;
            m_ImportFile = ImportFile;
        }
        #endregion

        #region Variables

        // Reference to the parent UI form.
        MainUI m_MainUIWindow;

        // Used to save temporary settings to add a new row.
        int m_NewBookmarkID;
        string m_NewFavIconHash;

        // For internal use.
        string m_ImportFile = "";

        private int countOccurences(string needle, string haystack)
        {
            // Counts non-overlapping matches. E.g. "/html/body/dl/dt/dl/a" loses 6 characters when
            // "/dl" is removed, and 6/3 = 2. An empty needle would divide by zero.
            return ((haystack.Length - haystack.Replace(needle, "").Length) / needle.Length);
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Number of dl levels at the last h3 or a visited; it starts at 0.
        /// </summary>
        private int DLDepth;
        // Keep track of the headings on the current path so we can pop
        // a label when we go up.
        private Stack<string> Headings = new Stack<string>();

        /// <summary>
        /// Pops one heading per level climbed, e.g. depth 3 to 1 pops two. Popping an empty stack
        /// throws, which is swallowed, so the depth still drops.
        /// </summary>
        private void CheckDepth(string XPath)
        {
            // Get the true depth.
            int NewDepth = countOccurences("/dl", XPath);

            // If the new Depth is LOWER than then old one, we have gone UP the
            // tree so POP the incorrect label off the list.
            if (NewDepth < DLDepth)
            {
                for (int d = DLDepth; d > NewDepth; d--)
                {
                    // NOTE: Wrap in a try/catch to stop UL/OL/LI causing problems without actually
                    // worrying about what they actually mean.
                    try
                    {
                        Headings.Pop();
                    }
                    catch (Exception)
                    {
                    }
                    DLDepth--;
                }
            }
            else
            {
                // We must have gone DOWN one level - add it to the label - in all
                // probabiltity it will just be an h3 label.
                DLDepth = NewDepth;
            }
        }

        void ProcessAllNodes(HtmlNodeCollection hnc)
        {
            foreach (HtmlNode node in hnc)
            {
                // Tag names are compared case-insensitively.
                if (node.Name.ToLower() == "h3")
                {
                    // Adjust for the level of nested nodes (<dl>).
                    CheckDepth(node.XPath);
                    // Best we can do here is glean the heading information and save it off to the
                    // side.
                    Headings.Push(System.Web.HttpUtility.HtmlDecode(node.InnerText));
                }
                else if (node.Name.ToLower() == "a")
                {
                    // Adjust for the level of nested nodes (<dl>).
                    CheckDepth(node.XPath);
                    // At this point, we are dealing with a true <a> tag, so the Information Label is based 
                    // upon the heading data we have accumulated.
                    string[] HeadingTexts = Headings.ToArray();
                    // ToArray returns the top of the stack first, so the innermost heading leads.
                    // "Work" under "Projects" gives "Work, Projects".
                    string Labels = "";
                    for (int i = 0; i < Headings.Count; i++)
                    {
                        if (i == 0) Labels += HeadingTexts[i];
                        else Labels += ", " + HeadingTexts[i];
                    }

                    // Add that HREF, innit
                    string LabelName = System.Web.HttpUtility.HtmlDecode(node.InnerText);
                    // An anchor without href gets a null URL. It is skipped but still steps the
                    // progress bar.
                    HtmlAttribute HrefAttribute = node.Attributes["href"];
                    string LabelURL = HrefAttribute != null ? System.Web.HttpUtility.HtmlDecode(HrefAttribute.Value) : null;

                    // Now we've got all the bits, add the row(s).
                    if (LabelName != null && LabelURL != null && 
                        LabelName.Length > 0 && LabelURL.Length > 0)
                    {
                        m_NewBookmarkID = 0;
                        m_NewFavIconHash = "";
                        m_MainUIWindow.ImportAddBookmark(LabelName, LabelURL, Labels, out m_NewBookmarkID, out m_NewFavIconHash);

                        // Now the bookmark is entered we can add it in the most efficient way possible - i.e. without a 
                        // listing all of the rows again.
                        if (m_NewBookmarkID > 0)
                        {
                            m_ProgressDialog.Invoke(new add_row_function(add_row), new object[] { m_MainUIWindow });
                        }
                    }

                    // Increment progress bar.
                    m_ProgressDialog.Invoke(new perform_step_function(perform_step), new object[] { });
                }

                // Process any child nodes.
                if (node.ChildNodes != null)
                {
                    // Recurses into children, so headings and anchors are visited in document
                    // order.
                    ProcessAllNodes(node.ChildNodes);
                }
            }
        }
                
        // Method that executes the thread operation.
        public override void ProcessingMethod()
        {
            // First we read in the entire document as a string .
            string s = "";
            // StreamReader picks the encoding from a byte order mark, else it reads UTF-8.
            using (StreamReader sr = new StreamReader(m_ImportFile))
            {
                s = sr.ReadToEnd();
            }

            HtmlDocument hap = new HtmlDocument();
            // HtmlAgilityPack parses malformed markup instead of rejecting it.
            hap.LoadHtml(s);

            // Now get the list of URLs.
            HtmlNodeCollection Anchors = hap.DocumentNode.SelectNodes("//a");

            // First check that there are URLS!
            if (Anchors == null)
            {
                // SelectNodes returns null, not an empty collection, when there are no anchors.
                m_ProgressDialog.Invoke(new display_error_message_function(display_error_message), new object[] { "The file selected does not contain HTML anchor links." + Environment.NewLine + Environment.NewLine +
                                                "To use this import feature you first need to use your browser to export all bookmarks into an HTML file." });
                m_ProgressDialog.Invoke(new fail_close_progress_dialog_function(fail_close_progress_dialog), new object[] { });
                return;
            }

            // Set the progress bar.
            m_ProgressDialog.Invoke(new set_progress_max_function(set_progress_max), new object[] { Anchors.Count });

            // Process the whole thing!
            ProcessAllNodes(hap.DocumentNode.ChildNodes);
            // Close the dialog.
            System.Threading.Thread.Sleep(1000);
            // ProcessAllNodes stepped once per anchor, matching the Anchors.Count maximum. The
            // pause lets the full bar show.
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
