/*
 * Provides the base for window tests: one STA background thread runs queued test bodies one at a
 * time, and each test instance points XDG_CONFIG_HOME at its own temporary folder. OnUIThread
 * posts a body to that thread, blocks until it ends and rethrows any failure with its original
 * stack. Inside a body, Pump spins DoEvents until a condition holds or 20 seconds pass, while
 * WhenShown polls the open forms with a timer so dialogs get answered. Dispose closes leftover
 * forms on the UI thread and deletes the folder. Parallel runs are switched off because the
 * environment variable and the UI thread are shared.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using AldaLix;
using AldaLix.BookmarkManager;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AldaLix.BookmarkManager.Tests
{
    /// <summary>
    /// Each test gets a fresh files folder (ApplicationData is XDG_CONFIG_HOME under Mono) and
    /// drives the program's windows from one UI thread's message loop, the same for every test.
    /// </summary>
    public abstract class UITest : IDisposable
    {
        /// <summary>
        /// Queue of work for the UI thread; test threads add to it and the UI thread takes items in
        /// order.
        /// </summary>
        private static readonly BlockingCollection<Action> s_UIWork = new BlockingCollection<Action>();
        private readonly string m_ConfigHome;

        /// <summary>
        /// Runs once per process. The thread is a background thread so it does not keep the process
        /// alive, and it is STA as Windows Forms requires.
        /// </summary>
        static UITest()
        {
            Thread UIThread = new Thread(() =>
            {
                foreach (Action Work in s_UIWork.GetConsumingEnumerable())
                {
                    Work();
                }
            });
            UIThread.IsBackground = true;
            UIThread.SetApartmentState(ApartmentState.STA);
            UIThread.Start();
        }

        protected static void OnUIThread(Action Body)
        {
            // Written on the UI thread and read only after Done.Wait returns, so the read sees the
            // failure.
            Exception Failure = null;
            ManualResetEventSlim Done = new ManualResetEventSlim();
            s_UIWork.Add(() =>
            {
                try
                {
                    Body();
                }
                catch (Exception e)
                {
                    Failure = e;
                }
                Done.Set();
            });
            Done.Wait();
            if (Failure != null)
            {
                // Capture followed by Throw keeps the exception's original stack trace.
                ExceptionDispatchInfo.Capture(Failure).Throw();
            }
        }

        protected UITest()
        {
            // The "N" format GUID gives each test a folder of its own, so no data carries over
            // between tests.
            m_ConfigHome = Path.Combine(Path.GetTempPath(), "bmtest-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_ConfigHome);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_ConfigHome);
        }

        public virtual void Dispose()
        {
            // Forms are disposed on the thread that created them.
            OnUIThread(() =>
            {
                foreach (Form F in OpenForms())
                {
                    F.Dispose();
                }
            });
            // Recursive, so the database and any files go with the folder.
            Directory.Delete(m_ConfigHome, true);
        }

        protected static string FilesFolder
        {
            get { return Helper.FilesPaths[(int)AppPaths.FILES_FOLDER]; }
        }

        protected static PSModel LoadModel()
        {
            PSModel M = new PSModel(false);
            M.LoadModelData();
            // As at the program's start, which begins the trial on a fresh folder.
            int DaysLeft = 0;
            // The result is ignored; the call is made only to start the trial.
            M.CTT(ref DaysLeft);
            return M;
        }

        // Runs SQL on the database file beside the program's own connection.
        protected static object Sql(string Text)
        {
            // A separate connection beside the program's own; the program sees these changes only
            // when it next reads.
            using (SqliteConnection C = new SqliteConnection("Data Source=" + Path.Combine(FilesFolder, "bookmarks.db")))
            {
                C.Open();
                SqliteCommand Command = C.CreateCommand();
                Command.CommandText = Text;
                // Returns the first column of the first row, such as the long from COUNT(*), or
                // null when no row comes back.
                return Command.ExecuteScalar();
            }
        }

        protected static List<Form> OpenForms()
        {
            return Application.OpenForms.Cast<Form>().ToList();
        }

        protected static void Pump(Func<bool> Until)
        {
            // The cap makes a program that never reaches the state fail the test instead of
            // hanging it.
            DateTime End = DateTime.Now.AddSeconds(20);
            while (!Until())
            {
                Assert.True(DateTime.Now < End, "Timed out waiting for the program.");
                // Lets timers, BeginInvoke calls and control updates run while the test waits.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        // Once a form that Match accepts is shown, Answer runs on it from the message loop, so
        // modal dialogs and message boxes are answered as a user would.
        protected static void WhenShown(Func<Form, bool> Match, Action<Form> Answer)
        {
            // A Windows Forms timer ticks on the UI thread from whichever loop is running, whether
            // Pump's DoEvents or a modal dialog's own loop.
            System.Windows.Forms.Timer T = new System.Windows.Forms.Timer { Interval = 50 };
            T.Tick += (s, e) =>
            {
                Form F = OpenForms().FirstOrDefault(Open => Open.Visible && Match(Open));
                if (F != null)
                {
                    // Stopped before Answer runs, so each call answers exactly one form.
                    T.Stop();
                    Answer(F);
                }
            };
            T.Start();
        }

        protected static void WhenShown<T>(Action<T> Answer) where T : Form
        {
            WhenShown(F => F is T, F => Answer((T)F));
        }

        // Answers the next message box; the result gives the text it showed.
        protected static Func<string> AnswerMessageBox(DialogResult Answer)
        {
            string Text = null;
            // Matches the message box form by its type name and reads the shown text from its
            // non-public msgbox_text field.
            WhenShown(F => F.GetType().Name == "MessageBoxForm", F =>
            {
                Text = (string)F.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(F);
                // Setting DialogResult on a modal form closes it with that result.
                F.DialogResult = Answer;
            });
            // Returns null until the box has been answered.
            return () => Text;
        }

        protected static T Find<T>(Form F, string Name) where T : Control
        {
            // Searches nested controls too, and throws if no control has that name.
            return (T)F.Controls.Find(Name, true)[0];
        }

        protected static void ClickMenu(Form F, string Name)
        {
            // Looks only one level into the top menus' drop-downs, and Single requires exactly one
            // item with the name.
            F.MainMenuStrip.Items.Cast<ToolStripMenuItem>().SelectMany(Menu => Menu.DropDownItems.Cast<ToolStripItem>())
                .Single(Item => Item.Name == Name).PerformClick();
        }

        protected static void ClickButton(Form F, string Name)
        {
            Find<Button>(F, Name).PerformClick();
        }

        protected static MainUI StartMainUI()
        {
            MainUI UI = new MainUI();
            UI.Show();
            WaitForListing();
            return UI;
        }

        // Listing and category browsing hold the "ListingThread" lock while they fill the list.
        protected static void WaitForListing()
        {
            DateTime Started = DateTime.Now;
            // Waits 300 ms first; checking at once could find the lock free before the listing has
            // taken it.
            Pump(() => DateTime.Now > Started.AddMilliseconds(300));
            Pump(() =>
            {
                // String.Intern returns the same instance as any "ListingThread" literal, so this
                // is the lock the program takes. If the lock is free, it is released at once and
                // the wait ends.
                if (!Monitor.TryEnter(String.Intern("ListingThread"))) return false;
                Monitor.Exit(String.Intern("ListingThread"));
                return true;
            });
        }

        protected static List<string> Titles(ListView TheListView)
        {
            return TheListView.Items.Cast<ListViewItem>().Select(Row => Row.Text).ToList();
        }

        protected static ListViewItem Row(ListView TheListView, string Title)
        {
            // Throws unless exactly one row has the title.
            return TheListView.Items.Cast<ListViewItem>().Single(R => R.Text == Title);
        }
    }
}
