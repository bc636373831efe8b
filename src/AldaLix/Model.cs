using System;
using System.IO;
using AldaLix.DAO.DBHelper;

namespace AldaLix
{
    /// <summary>
    /// Base of a product's model: the settings and the data store in the per-user files folder,
    /// and the trial check. Both stay null until LoadModelData runs.
    /// </summary>
    public class Model
    {
        private AppSettings m_AppSettingsObj;
        private DBHelper m_DBHelperObj;

        public AppSettings AppSettingsObj
        {
            get { return m_AppSettingsObj; }
        }

        public DBHelper DBHelperObj
        {
            get { return m_DBHelperObj; }
        }

        /// <summary>
        /// The product and its version name the caller; nothing here depends on them or on the
        /// debug flag.
        /// </summary>
        public Model(Products Product, int Version, bool bDebug)
        {
            m_AppSettingsObj = null;
            m_DBHelperObj = null;
        }

        /// <summary>
        /// Makes the files folder when missing, reads the settings file and opens the data store,
        /// which makes the database on first use.
        /// </summary>
        public virtual void LoadModelData()
        {
            string FilesFolder = Helper.FilesPaths[(int)AppPaths.FILES_FOLDER];
            Directory.CreateDirectory(FilesFolder);

            m_AppSettingsObj = new AppSettings(Path.Combine(FilesFolder, "settings.ini"));
            m_DBHelperObj = new DBHelper(Path.Combine(FilesFolder, "bookmarks.db"));
        }

        /// <summary>
        /// The trial check. The trial starts when the data store first holds no start, that is on a
        /// fresh files folder, and runs TrialWeeks weeks. Data holding items but no start had its
        /// start removed, and a start later than now had the clock moved: both end the trial.
        /// DaysLeft gives the whole days that remain.
        /// </summary>
        public bool CTT(ref int DaysLeft, int TrialWeeks, int ItemCount)
        {
            DateTime? Started = null;

            m_DBHelperObj.ClearParameters();
            m_DBHelperObj.QueryDataStore(QueryTypeEnum.Select, "GetTrialStart", false);

            if (m_DBHelperObj.HasRows())
            {
                m_DBHelperObj.ReadFirst();
                Started = m_DBHelperObj.GetDateTime(m_DBHelperObj.GetOrdinal("started"));
            }

            if (Started == null)
            {
                if (ItemCount > 0)
                {
                    DaysLeft = 0;
                    return false;
                }

                Started = DateTime.Now;
                m_DBHelperObj.ClearParameters();
                m_DBHelperObj.AddParameters("started", Started);
                m_DBHelperObj.QueryDataStore(QueryTypeEnum.Insert, "AddTrialStart", false);
            }

            TimeSpan Elapsed = DateTime.Now - (DateTime)Started;
            DaysLeft = Elapsed.Ticks < 0 ? 0 : TrialWeeks * 7 - (int)Elapsed.TotalDays;

            return DaysLeft > 0;
        }
    }
}
