using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Cryptography;

namespace AldaLix
{
    /// <summary>
    /// Small shared services: the product's name and folders, the log, message boxes and text
    /// helpers.
    /// </summary>
    public static class Helper
    {
        public const string ProductName = "Bookmark Manager";

        /// <summary>
        /// Indexed by AppPaths. The files folder is the per-user folder under ApplicationData and
        /// ends with a separator, so a name appended with "\\" stays inside it.
        /// </summary>
        public static string[] FilesPaths
        {
            get
            {
                return new string[] { Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ProductName) + Path.DirectorySeparatorChar };
            }
        }

        /// <summary>
        /// True when the program runs from a removable drive, where file access can stall.
        /// </summary>
        public static bool IsRemoveableLocation
        {
            get { return new DriveInfo(Path.GetPathRoot(AppDomain.CurrentDomain.BaseDirectory)).DriveType == DriveType.Removable; }
        }

        public static string Truncate(string Text, int MaxLength)
        {
            return Text.Length > MaxLength ? Text.Substring(0, MaxLength) : Text;
        }

        /// <summary>
        /// Appends a time-stamped line to the log file in the files folder.
        /// </summary>
        public static void WriteLine(string Text)
        {
            lock (typeof(Helper))
            {
                Directory.CreateDirectory(FilesPaths[(int)AppPaths.FILES_FOLDER]);
                File.AppendAllText(Path.Combine(FilesPaths[(int)AppPaths.FILES_FOLDER], "log.txt"),
                    String.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, Text, Environment.NewLine));
            }
        }

        public static DialogResult DisplayMessageBox(string Message, MessageBoxButtons Buttons, MessageBoxIcon Icon)
        {
            return MessageBox.Show(Message, ProductName, Buttons, Icon);
        }

        /// <summary>
        /// Reverses the Base64 text of a value protected with DPAPI for the current user.
        /// </summary>
        public static string Decrypt(string EncryptedText)
        {
            return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(EncryptedText), null, DataProtectionScope.CurrentUser));
        }

        public static void DeleteAllFolderContents(string FolderPath)
        {
            DirectoryInfo Folder = new DirectoryInfo(FolderPath);
            foreach (FileInfo F in Folder.GetFiles())
            {
                F.Delete();
            }
            foreach (DirectoryInfo D in Folder.GetDirectories())
            {
                D.Delete(true);
            }
        }
    }
}
