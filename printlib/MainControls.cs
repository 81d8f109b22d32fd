/*
 * Keeps a module's settings and SQLite connection, and maps labels to table rows by reflection.
 * mcBase<T> opens the stored database path at construction when that file exists, and query runs
 * parameterized SQL on whatever connection is open. loadLabel and saveLabel take the public fields
 * of T as column names, so the table named after T needs a column for each field. mcAfl and mcNfpa
 * add lists read from other tables, and mcNfpa writes its lists straight into the static m_Form.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace oblavia
{
    /// <summary>
    /// A module's settings and database. Labels of type T are kept in the table named after T.
    /// </summary>
    public abstract class mcBase<T> : IMainControl where T : Label
    {
        protected static string m_ModName;
        private SqliteConnection connection;

        protected mcBase()
        {
            // When the stored path names no file, connection stays null and query returns empty
            // tables until another database is opened.
            if (File.Exists(getDbPath())) openConnection(getDbPath());
        }

        public bool HasImages { get; protected set; }

        public string ModuleName
        {
            get { return m_ModName; }
        }

        public string DefaultFont
        {
            get { return getDefaultFont(); }
            set { setDefaultFont(value); }
        }

        public abstract int XOffset { get; set; }

        public abstract int YOffset { get; set; }

        public abstract Size DieSize { get; }

        protected abstract DatabasePathCollection DatabaseHistoryInternal { get; set; }

        protected abstract ApplicationSettingsBase ModuleSettings { get; }

        protected abstract string getDbPath();

        protected abstract void setDbPath(string pth);

        protected abstract string getDefaultFont();

        protected abstract void setDefaultFont(string fnt);

        public DatabasePathCollection DatabaseHistory
        {
            // A missing setting yields a fresh empty collection, so openDatabase has something to
            // insert into.
            get { return DatabaseHistoryInternal ?? new DatabasePathCollection(); }
        }

        /// <summary>
        /// Stores and opens a database file and puts it first in the database history.
        /// </summary>
        public void openDatabase(string path)
        {
            setDbPath(path);
            DatabasePathCollection history = DatabaseHistory;
            // Removing first keeps each path once, so reopening a listed file moves it to the
            // front. Assigning the collection back matters when the getter made a new one.
            history.Remove(path);
            history.Insert(0, path);
            DatabaseHistoryInternal = history;
            ModuleSettings.SaveXPlat();
        }

        protected void openConnection(string path)
        {
            // The field is set only after Open succeeds, so a failed open (FailIfMissing rejects a
            // missing file) leaves connection null and query returns empty tables.
            if (connection != null) connection.Dispose();
            connection = null;
            SqliteConnection c = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
            c.Open();
            connection = c;
        }

        /// <summary>
        /// Runs sql with args bound to @p0, @p1, ...; no rows while no database is open.
        /// </summary>
        public DataTable query(string sql, params object[] args)
        {
            DataTable table = new DataTable();
            if (connection == null) return table;
            using (SqliteCommand command = new SqliteCommand(sql, connection))
            {
                for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("@p" + i, args[i]);
                using (IDataReader reader = command.ExecuteReader()) table.Load(reader);
            }
            return table;
        }

        protected string[] column(string sql)
        {
            // A database NULL comes out as an empty string through DBNull.ToString.
            return query(sql).Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        /// <summary>
        /// Sets each public field of the label from the record's column of the same name.
        /// </summary>
        protected virtual void fillLabelData(T label, Hashtable record)
        {
            foreach (FieldInfo f in typeof(T).GetFields())
            {
                // Fields whose column is absent or NULL keep their initial values.
                // Convert.ChangeType narrows SQLite's types, e.g. an INTEGER read as long 2
                // becomes int 2 for DangerLevel.
                if (record[f.Name] != null && !(record[f.Name] is DBNull))
                    f.SetValue(label, Convert.ChangeType(record[f.Name], f.FieldType));
            }
        }

        public T loadLabel(long id)
        {
            // Width, Height and Landscape are properties, not fields, so fillLabelData leaves them
            // at the die size and true; only the public fields come from the row. If no row has
            // the id, Rows[0] throws.
            T label = (T)Activator.CreateInstance(typeof(T), DieSize.Width, DieSize.Height, true);
            DataRow row = query("SELECT * FROM " + typeof(T).Name + " WHERE Id = @p0", id).Rows[0];
            Hashtable record = new Hashtable();
            foreach (DataColumn c in row.Table.Columns) record[c.ColumnName] = row[c];
            fillLabelData(label, record);
            return label;
        }

        /// <summary>
        /// Inserts a new label (Id 0) or replaces the stored one, and sets its Id.
        /// </summary>
        public void saveLabel(T label)
        {
            FieldInfo[] fields = typeof(T).GetFields();
            // Both lists come from one fields array, so field i is bound to @pi. A label with Id 0
            // binds NULL for Id; otherwise the row with that Id is replaced. last_insert_rowid
            // gives the row's id, which is written back to label.Id.
            label.Id = (long)query("INSERT OR REPLACE INTO " + typeof(T).Name
                + " (" + string.Join(", ", fields.Select(f => f.Name)) + ") VALUES ("
                + string.Join(", ", fields.Select((f, i) => "@p" + i)) + "); SELECT last_insert_rowid()",
                fields.Select(f => f.Name == "Id" && label.Id == 0 ? DBNull.Value : f.GetValue(label)).ToArray()).Rows[0][0];
        }
    }

    public abstract class mcAfl : mcBase<afl>
    {
        public static frmAfl m_Form;

        public abstract string DefaultLanguage { get; }

        protected abstract string setDefaultLanguage { set; }

        /// <summary>
        /// Reads DefaultLanguage and writes through setDefaultLanguage, so the derived module
        /// decides where the choice is kept.
        /// </summary>
        public string Language
        {
            get { return DefaultLanguage; }
            set { setDefaultLanguage = value; }
        }

        public string[] Projects
        {
            // Each project once, sorted by the first selected column.
            get { return column("SELECT DISTINCT Project FROM afl ORDER BY 1"); }
        }

        public string[] Languages
        {
            get { return column("SELECT DISTINCT language FROM langtext ORDER BY 1"); }
        }
    }

    public abstract class mcNfpa : mcBase<nfpa>
    {
        /// <summary>
        /// loadTables writes into this form, so it must be assigned before loadTables runs.
        /// </summary>
        public static frmNfpa m_Form;

        /// <summary>
        /// Fills the form's signal word and specific hazard lists.
        /// </summary>
        public void loadTables()
        {
            // Clearing first keeps the lists from doubling when another database is opened.
            m_Form.cboSignalWord.Items.Clear();
            m_Form.cboSignalWord.Items.AddRange(column("SELECT word FROM signalwords"));
            m_Form.clbSpecific.Items.Clear();
            m_Form.clbSpecific.Items.AddRange(column("SELECT code FROM specifichazards"));
        }
    }
}
