using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace AldaLix.DAO.DBHelper
{
    /// <summary>
    /// The data store: one SQLite database file, made on first use from Schema.sql. Each query name
    /// maps to its SQL in Queries.xml; both files ship beside the program. A Select keeps its
    /// reader open for the Get and Read members until the next query runs.
    /// </summary>
    public class DBHelper
    {
        private SqliteConnection m_Connection;
        private Dictionary<string, string> m_Queries;
        private List<SqliteParameter> m_Parameters;
        private SqliteDataReader m_Reader;

        public DBHelper(string DatabaseFile)
        {
            string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
            bool bNewDatabase = !File.Exists(DatabaseFile);

            m_Connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = DatabaseFile }.ToString());
            m_Connection.Open();

            if (bNewDatabase)
            {
                using (SqliteCommand Command = m_Connection.CreateCommand())
                {
                    Command.CommandText = File.ReadAllText(Path.Combine(ProgramFolder, "Schema.sql"));
                    Command.ExecuteNonQuery();
                }
            }

            m_Queries = XDocument.Load(Path.Combine(ProgramFolder, "Queries.xml")).Root.Elements("query")
                .ToDictionary(Query => (string)Query.Attribute("name"), Query => Query.Value.Trim());
            m_Parameters = new List<SqliteParameter>();
            m_Reader = null;
        }

        public void ClearParameters()
        {
            m_Parameters.Clear();
        }

        /// <summary>
        /// The name binds as "@name" whether or not the caller gave the '@'.
        /// </summary>
        public void AddParameters(string Name, object Value)
        {
            m_Parameters.Add(new SqliteParameter("@" + Name.TrimStart('@'), Value));
        }

        /// <summary>
        /// Runs the named query with the parameters added since ClearParameters. SQLite has no
        /// stored procedures, so every query runs as text whatever bStoredProcedure says.
        /// </summary>
        public void QueryDataStore(QueryTypeEnum QueryType, string QueryName, bool bStoredProcedure)
        {
            if (m_Reader != null)
            {
                m_Reader.Dispose();
                m_Reader = null;
            }

            SqliteCommand Command = m_Connection.CreateCommand();
            Command.CommandText = m_Queries[QueryName];
            Command.Parameters.AddRange(m_Parameters);

            if (QueryType == QueryTypeEnum.Select)
            {
                m_Reader = Command.ExecuteReader();
            }
            else
            {
                using (Command)
                {
                    Command.ExecuteNonQuery();
                }
            }
        }

        public bool HasRows()
        {
            return m_Reader.HasRows;
        }

        public bool ReadFirst()
        {
            return m_Reader.Read();
        }

        public bool Read()
        {
            return m_Reader.Read();
        }

        public int GetOrdinal(string ColumnName)
        {
            return m_Reader.GetOrdinal(ColumnName);
        }

        public int? GetInt32(int Ordinal)
        {
            return m_Reader.IsDBNull(Ordinal) ? (int?)null : m_Reader.GetInt32(Ordinal);
        }

        public string GetString(int Ordinal)
        {
            return m_Reader.IsDBNull(Ordinal) ? null : m_Reader.GetString(Ordinal);
        }

        public DateTime? GetDateTime(int Ordinal)
        {
            return m_Reader.IsDBNull(Ordinal) ? (DateTime?)null : m_Reader.GetDateTime(Ordinal);
        }

        public byte[] GetBytes(int Ordinal)
        {
            return m_Reader.IsDBNull(Ordinal) ? null : m_Reader.GetFieldValue<byte[]>(Ordinal);
        }
    }
}
