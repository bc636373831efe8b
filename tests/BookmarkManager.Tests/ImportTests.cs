/*
 * Checks importing a browser's HTML bookmark export and the program's own XML export file into the
 * main window. Each test writes the input into the test folder and calls the import method
 * directly. It then checks the rows, the category list and, where shown, the saved store. Refused
 * files must show a message and add nothing.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AldaLix.BookmarkManager.Tests
{
    public class ImportTests : UITest
    {
        /// <summary>
        /// Folders nest as H3 headings over DL lists: Alpha and Gamma sit under Projects, Beta
        /// under Projects and Work, and Delta under none. An &amp;amp; appears in both a title and
        /// an address to check that entities are decoded.
        /// </summary>
        private const string BrowserExport =
            "<!DOCTYPE NETSCAPE-Bookmark-file-1>\n<TITLE>Bookmarks</TITLE>\n<H1>Bookmarks</H1>\n<DL><p>\n" +
            "    <DT><H3>Projects</H3>\n    <DL><p>\n" +
            "        <DT><A HREF=\"http://alpha.invalid/\">Alpha</A>\n" +
            "        <DT><H3>Work</H3>\n        <DL><p>\n" +
            "            <DT><A HREF=\"http://beta.invalid/\">Beta &amp; Co</A>\n" +
            "        </DL><p>\n" +
            "        <DT><A HREF=\"http://gamma.invalid/\">Gamma</A>\n" +
            "    </DL><p>\n" +
            "    <DT><A HREF=\"http://delta.invalid/?a=1&amp;b=2\">Delta</A>\n" +
            "</DL><p>\n";

        private static string WriteFile(string Name, string Text)
        {
            string ImportFile = Path.Combine(FilesFolder, Name);
            File.WriteAllText(ImportFile, Text);
            return ImportFile;
        }

        private static string Categories(MainUI UI, string Title)
        {
            return Row(UI.BookmarksList, Title).SubItems[2].Text;
        }

        [Fact]
        public void HtmlImportTakesEveryLinkWithItsHeadings() => OnUIThread(() =>
        {
            MainUI UI = StartMainUI();
            string ImportFile = WriteFile("bookmarks.html", BrowserExport);
            WorkerThreadProgress Progress = null;
            WhenShown<WorkerThreadProgress>(D => Progress = D);

            UI.ImportFromHTML(ImportFile);

            // The progress bar counts one step per link, so four links give a maximum and final
            // value of four.
            Assert.Equal(4, Progress.ProgressBar.Maximum);
            Assert.Equal(4, Progress.ProgressBar.Value);
            Assert.Equal("Projects", Categories(UI, "Alpha"));
            Assert.Equal("Projects, Work", Categories(UI, "Beta & Co"));
            // Gamma comes after the Work list closes, so the closing DL ends that heading's reach.
            Assert.Equal("Projects", Categories(UI, "Gamma"));
            Assert.Equal("", Categories(UI, "Delta"));
            Assert.Equal("http://delta.invalid/?a=1&b=2", Row(UI.BookmarksList, "Delta").SubItems[1].Text);
            Assert.Equal(new[] { "Projects", "Work" }, Titles(UI.CategoriesList));

            // Importing the same file again adds nothing, because duplicates are skipped both on
            // screen and in the store.
            UI.ImportFromHTML(ImportFile);
            Assert.Equal(4, UI.BookmarksList.Items.Count);
            Assert.Equal(4, LoadModel().BookmarksObj.GetBookmarksCount());
        });

        [Fact]
        public void HtmlWithoutLinksIsRefused() => OnUIThread(() =>
        {
            MainUI UI = StartMainUI();
            Func<string> Message = AnswerMessageBox(DialogResult.OK);

            UI.ImportFromHTML(WriteFile("page.html", "<html><body><h3>Nothing</h3></body></html>"));

            // StartsWith lets the message carry further text after this sentence.
            Assert.StartsWith("The file selected does not contain HTML anchor links.", Message());
            Assert.Empty(UI.BookmarksList.Items);
        });

        [Fact]
        public void ExportFileImportTakesEveryBookmarkWithItsLabels() => OnUIThread(() =>
        {
            MainUI UI = StartMainUI();

            // The root must be ftbm with version 1. Labels are comma-separated, an empty labels
            // element gives no categories, and the bookmark with an empty name is left out.
            UI.ImportFromExportFile(WriteFile("export.xml",
                "<ftbm version=\"1\"><bookmarks>" +
                "<bookmark><name>Alpha</name><address>http://alpha.invalid/</address><labels>news, work</labels></bookmark>" +
                "<bookmark><name>Beta</name><address>http://beta.invalid/</address><labels></labels></bookmark>" +
                "<bookmark><name></name><address>http://nameless.invalid/</address></bookmark>" +
                "</bookmarks></ftbm>"));

            Assert.Equal(new[] { "Alpha", "Beta" }, Titles(UI.BookmarksList).OrderBy(T => T));
            Assert.Equal("news, work", Categories(UI, "Alpha"));
            Assert.Equal(new[] { "news", "work" }, Titles(UI.CategoriesList));
        });

        [Fact]
        public void ExportFileThatIsNotOneIsRefused() => OnUIThread(() =>
        {
            MainUI UI = StartMainUI();
            string Bookmark = "<bookmarks><bookmark><name>Alpha</name><address>http://alpha.invalid/</address></bookmark></bookmarks>";

            // A wrong root, a wrong version and text that is not XML each get the same message and
            // add nothing.
            foreach (string Text in new[] { "<other version=\"1\">" + Bookmark + "</other>", "<ftbm version=\"2\">" + Bookmark + "</ftbm>", "not xml" })
            {
                Func<string> Message = AnswerMessageBox(DialogResult.OK);
                UI.ImportFromExportFile(WriteFile("export.xml", Text));
                Assert.Equal("The file selected is not a valid Bookmark Manager export file.", Message());
            }
            Assert.Empty(UI.BookmarksList.Items);
            Assert.Equal(0, LoadModel().BookmarksObj.GetBookmarksCount());
        });
    }
}
