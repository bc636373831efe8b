using System;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using Microsoft.Data.Sqlite;

namespace AldaLix.DAO.DBHelper
{
    /// <summary>
    /// The data store: one SQLite database file, made on first use from Schema.sql. Each query name
    /// maps to its SQL in Queries.xml; both files ship beside the program. A Select keeps its
    /// rows, read at once so that no lock stays on the file, for the Get and Read members until
    /// the next query runs.
    /// </summary>
    public class DBHelper
    {
        private SqliteConnection m_Connection;
        private Dictionary<string, string> m_Queries;
        private List<SqliteParameter> m_Parameters;
        private List<string> m_Columns;
        private List<object[]> m_Rows;
        private int m_Row;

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
            m_Rows = new List<object[]>();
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
            m_Rows = new List<object[]>();
            m_Row = -1;

            using (SqliteCommand Command = m_Connection.CreateCommand())
            {
                Command.CommandText = m_Queries[QueryName];
                Command.Parameters.AddRange(m_Parameters);

                if (QueryType != QueryTypeEnum.Select)
                {
                    Command.ExecuteNonQuery();
                    return;
                }

                using (SqliteDataReader Reader = Command.ExecuteReader())
                {
                    m_Columns = Enumerable.Range(0, Reader.FieldCount).Select(Reader.GetName).ToList();
                    while (Reader.Read())
                    {
                        object[] Values = new object[Reader.FieldCount];
                        Reader.GetValues(Values);
                        m_Rows.Add(Values);
                    }
                }
            }
        }

        public bool HasRows()
        {
            return m_Rows.Count > 0;
        }

        public bool ReadFirst()
        {
            m_Row = 0;
            return m_Rows.Count > 0;
        }

        public bool Read()
        {
            return ++m_Row < m_Rows.Count;
        }

        public int GetOrdinal(string ColumnName)
        {
            return m_Columns.IndexOf(ColumnName);
        }

        public int? GetInt32(int Ordinal)
        {
            return IsNull(Ordinal) ? (int?)null : Convert.ToInt32(m_Rows[m_Row][Ordinal]);
        }

        public string GetString(int Ordinal)
        {
            return IsNull(Ordinal) ? null : Convert.ToString(m_Rows[m_Row][Ordinal], CultureInfo.InvariantCulture);
        }

        public DateTime? GetDateTime(int Ordinal)
        {
            return IsNull(Ordinal) ? (DateTime?)null : DateTime.Parse((string)m_Rows[m_Row][Ordinal], CultureInfo.InvariantCulture);
        }

        public byte[] GetBytes(int Ordinal)
        {
            return IsNull(Ordinal) ? null : (byte[])m_Rows[m_Row][Ordinal];
        }

        private bool IsNull(int Ordinal)
        {
            return m_Rows[m_Row][Ordinal] is DBNull;
        }
    }
}
