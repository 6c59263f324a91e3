using System;
using System.Collections.Generic;
using System.Text;
using Mobile.Util.Common;
using Mobile.Util.Common.Logging;
using Mono.Data.Sqlite;
using Mobile.VELTALOR.Common;
using System.IO;

namespace Mobile.DAL.Common
{
	/// <summary>
	/// Handles all interactions with local storage (sqlite)
	/// </summary>
    class LocalStorage
    {
        //-------------------------------------------------------------------------
		// CONSTANTS
        //-------------------------------------------------------------------------
   		private const string LocalDbName = "StatHealthLS.db3";	
        private const string DiagnosisDbName = "StatHealthDiagnosis.db3";		

        // user settings table
        private const string UserSettingsTable = "UserSettings";
        private const string UserSettingsKey = "Key";
		private const string UserSettingsValue = "Value";

        // diagnosis table
        private const string DiagnosisTable = "Diagnosis";
        private const string DiagnosisDescription = "Description";
        private const string DiagnosisCode = "Code";

        //-------------------------------------------------------------------------
		// SINGLETON
		//-------------------------------------------------------------------------
        private static readonly object SyncRoot = new Object();
        /// <summary>
        /// Diagnosis access has its own lock so the settings database and the diagnosis database do
        /// not block each other.
        /// </summary>
        private static readonly object DiagnosisSyncRoot = new Object(); // allow only access by 1 thread at a time which will prevent insert errors
        private static volatile LocalStorage _instance;
        private readonly string _localDbFilepath;
        private readonly string _diagnosisDbFilepath;

        private LocalStorage()
        {
            this._localDbFilepath = GetFilePath(LocalStorage.LocalDbName);
            this._diagnosisDbFilepath = GetFilePath(LocalStorage.DiagnosisDbName);
        }

        /// <summary>
        /// Gets an instance of the local storage.
        /// </summary>
        public static LocalStorage Instance
        {
            get
            {
                // Double-checked locking: the volatile field makes the instance visible once
                // built, and the second check inside the lock keeps racing threads from creating
                // two instances.
                if (LocalStorage._instance == null)
                {
                    lock (SyncRoot)
                    {
                        if (LocalStorage._instance == null)
                        {
                            LocalStorage._instance = new LocalStorage();
                        }
                    }
                }

                return LocalStorage._instance;
            }
        }

		//-------------------------------------------------------------------------
		// PUBLIC METHODS
		//-------------------------------------------------------------------------
        /// <summary>
        /// Gets the user configuration from local storage
        /// </summary>
        /// <param name="key">Configuration key</param>
        /// <returns>Value or null if not found</returns>
		internal string GetConfiguration(string key)
		{
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("Configuration key cannot be empty or null.", "key");
            }

			lock (SyncRoot)
            {
                this.EnsureConfigurationDb();

				using (SqliteConnection connection = new SqliteConnection("Data Source=" + this._localDbFilepath))
				{
					var sql = string.Format(
                        "SELECT [{0}] FROM [{1}] WHERE [{2}] = @SettingsKey;",
                        LocalStorage.UserSettingsValue, 
                        LocalStorage.UserSettingsTable,
                        LocalStorage.UserSettingsKey);
					connection.Open();
					using (SqliteCommand cmd = connection.CreateCommand())
					{
						cmd.CommandText = sql;
						// Keys are trimmed on both read and write, so " a" and "a" refer to the
						// same row.
						cmd.Parameters.AddWithValue("@SettingsKey", key.Trim());

						using (SqliteDataReader reader = cmd.ExecuteReader())
						{
                            if (reader.Read())
                            {
                                // Only the first matching row is read; a stored null in the column
                                // comes back as an empty string, not null.
                                return reader[LocalStorage.UserSettingsValue].ToString();
                            }
						}
					}
				}
			}

			return null;
		}

        /// <summary>
        /// Sets the configuration on the device
        /// </summary>
        /// <param name="key">Configuration key</param>
        /// <param name="value">Configuration value</param>
        internal void SetConfiguration(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key))
            {
                throw new ArgumentException("Configuration key cannot be empty or null.", "key");
            }

            if (value == null)
            {
                throw new ArgumentException("Configuration value cannot be null.", "value");
            }

            key = key.Trim();

            lock (SyncRoot)
            {
                // The lookup runs inside the lock (GetConfiguration takes SyncRoot again, which is
                // allowed), so no other thread can insert the same key between the lookup and the write.
                string existingValue = this.GetConfiguration(key);
                string sql;
                // An existing stored value of an empty string is still non-null here, so the row
                // is updated rather than inserted again.
                if (existingValue == null)
                {
                    sql = string.Format(
                        "INSERT INTO [{0}] ([{1}], [{2}]) VALUES (@SettingsKey, @SettingsValue)",
                        LocalStorage.UserSettingsTable,
                        LocalStorage.UserSettingsKey,
                        LocalStorage.UserSettingsValue);
                }
                else
                {
                    sql = string.Format(
                        "UPDATE [{0}] SET [{1}] = @SettingsValue WHERE [{2}] = @SettingsKey",
                        LocalStorage.UserSettingsTable, 
                        LocalStorage.UserSettingsValue, 
                        LocalStorage.UserSettingsKey);
                }

                this.ExecuteNonQuery(this._localDbFilepath, sql, key, value);
            }
        }

        /// <summary>
        /// Gets list of all diagnoses from local sqlite
        /// </summary>
        /// <returns></returns>
        internal List<Diagnosis> GetDiagnosisList()
        {
            List<Diagnosis> result = new List<Diagnosis>();

            // Only allow 1 thread at a time
            lock (DiagnosisSyncRoot)
            {
                this.EnsureDiagnosisDb();

                using (SqliteConnection connection = new SqliteConnection("Data Source=" + this._diagnosisDbFilepath))
                {
                    connection.Open();
                    string sql = string.Format("SELECT * FROM [{0}]", LocalStorage.DiagnosisTable);
                    using (SqliteCommand cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = sql;                     

                        using (SqliteDataReader reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                result.Add(new Diagnosis()
                                {
                                    DiagnosisId = reader.GetInt32(0),
                                    Code = reader.GetString(1),
                                    Description = reader.GetString(2)
                                });
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Truncates the diagnosis table
        /// </summary>        
        internal void RemoveDiagnosisCache()
        {
            // Only allow 1 thread at a time
            lock (DiagnosisSyncRoot)
            {
                this.EnsureDiagnosisDb();
                // The diagnosis table is emptied but the database file is kept.
                string sql = "DELETE FROM Diagnosis";
                this.ExecuteNonQuery(this._diagnosisDbFilepath, sql);
            }
        }

        /// <summary>
        /// Inserts records into the local diagnosis sqlite database
        /// </summary>
        /// <param name="diagnoses">List of diagnoses to insert</param>
        internal void AddDiagnoses(List<Diagnosis> diagnoses)
        {            
            // A null or empty list does no work and does not create the database.
            if (diagnoses == null || diagnoses.Count == 0)
            {
                return;
            }

            // Only allow 1 thread at a time
            lock (DiagnosisSyncRoot)
            {                
                this.EnsureDiagnosisDb();

                // Performing a SQL bulk insert is done by doing something like below example.  
                // The limitation is you can only use up to 500 items per insert statement.
                // insert into DiagnosisCode (_id, code, description)
			    //     SELECT 1 as _id, 'ABC' as code, 'ABC Description' as description 
			    //     UNION ALL SELECT 2 as _id, 'EFD' as code, 'EFD Description' as description	
			    //     UNION ALL SELECT 700 as _id, 'XYZ' as code, 'XYZ Description' as description

                using (SqliteConnection connection = new SqliteConnection("Data Source=" + this._diagnosisDbFilepath))
                {
                    connection.Open();
                    using (SqliteCommand cmd = connection.CreateCommand())
                    {
                        StringBuilder batchSql = new StringBuilder();
                        var first = true;
                        int count = 0;
                        foreach (Diagnosis d in diagnoses)
                        {
                            // Single quotes are doubled because values are spliced into the SQL
                            // text, not bound as parameters; a null Code becomes an empty string,
                            // but a null Description throws.
                            string code = (d.Code ?? string.Empty).Replace("'", "''");
                            if (first)
                            {
                                first = false;
                                batchSql.AppendFormat("INSERT INTO [{0}] ", LocalStorage.DiagnosisTable);
                                // Only the first SELECT names its columns; every UNION SELECT
                                // after it maps by position, so all three values must stay in the
                                // same order.
                                batchSql.AppendFormat("SELECT '{0}' AS [_id], '{1}' AS [{2}], '{3}' AS [{4}] ", d.DiagnosisId, code, LocalStorage.DiagnosisCode, d.Description.Replace("'", "''"), LocalStorage.DiagnosisDescription);
                            }
                            else
                            {
                                // UNION rather than UNION ALL drops rows that are identical in all
                                // three values, so exact duplicates in the list are inserted once.
                                batchSql.AppendFormat("UNION SELECT '{0}', '{1}', '{2}' ", d.DiagnosisId, code, d.Description.Replace("'", "''"));
                            }

                            count = count + 1;
                            // Each statement holds at most 500 rows, per the limit noted above;
                            // 1200 items run as statements of 500, 500 and 200.
                            if (count >= 500)
                            {
                                // The batch limit is reached so execute this batch and start a new one
                                cmd.CommandText = batchSql.ToString();
                                Logger.Instance.Debug("sql command: {0}", cmd.CommandText);
                                // Each batch runs in its own implicit transaction, so a failure
                                // part way leaves earlier batches committed.
                                cmd.ExecuteNonQuery();
                                // Resetting first makes the next item begin a fresh INSERT header
                                // instead of continuing the executed batch.
                                first = true;
                                count = 0;
                                batchSql.Clear();
                            }
                        }

                        // Runs the final partial batch; when the count is an exact multiple of 500
                        // nothing remains and no empty statement is executed.
                        if (count > 0)
                        {
                            cmd.CommandText = batchSql.ToString();
                            Logger.Instance.Debug("sql command: {0}", cmd.CommandText);
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
        }

		//-------------------------------------------------------------------------
		// PRIVATE
		//-------------------------------------------------------------------------
        /// <summary>
        /// Ensures the configuration db has been initialized
        /// </summary>
		private void EnsureConfigurationDb()
		{
			// The table is created only along with a new file; a file that exists without the
			// table is left as it is and later queries fail.
			if (!File.Exists(this._localDbFilepath))
			{
                Logger.Instance.Info("Creating database {0}...", this._localDbFilepath);

                // Create the folder and database
				SqliteConnection.CreateFile(this._localDbFilepath);

                string createDbSql = string.Format(
					"CREATE TABLE [{0}] ([_id] int PRIMARY KEY, [{1}] ntext, [{2}] ntext);", 
                    LocalStorage.UserSettingsTable, 
                    LocalStorage.UserSettingsKey,
                    LocalStorage.UserSettingsValue);
				this.ExecuteNonQuery(this._localDbFilepath, createDbSql);
			}
		}

        /// <summary>
        /// Ensures the diagnosis db has been initialized
        /// </summary>
        private void EnsureDiagnosisDb()
        {
            // The table is created only along with a new file, as for the settings database.
            if (!File.Exists(this._diagnosisDbFilepath))
            {
                Logger.Instance.Info("Creating database {0}...", this._diagnosisDbFilepath);

                // Create the folder and database
                SqliteConnection.CreateFile(this._diagnosisDbFilepath);

               string createDbSql = string.Format(
                     "CREATE TABLE [{0}] ([_id] int PRIMARY KEY, [{1}] ntext, [{2}] ntext);", 
                    LocalStorage.DiagnosisTable, 
                    LocalStorage.DiagnosisCode,
                    LocalStorage.DiagnosisDescription);
               this.ExecuteNonQuery(this._diagnosisDbFilepath, createDbSql);
            }
        }

        /// <summary>
        /// Executes a non query
        /// </summary>
        /// <param name="dbPath">Path to the sqlite database</param>
        /// <param name="sql">Sql to execute</param>
        private void ExecuteNonQuery(string dbPath, string sql)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dbPath))
            {
                connection.Open();
                using (SqliteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Executes a non query
        /// </summary>
        /// <param name="dbPath">Path to the sqlite database</param>
        /// <param name="sql">Sql to execute</param>
        /// <param name="settingsKey">Setting key to set</param>
        /// <param name="settingsValue">Setting value to set</param>
        private void ExecuteNonQuery(string dbPath, string sql, string settingsKey, string settingsValue)
        {
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + dbPath))
            {
                connection.Open();
                using (SqliteCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sql;
                    cmd.Parameters.AddWithValue("@SettingsKey", settingsKey);
                    cmd.Parameters.AddWithValue("@SettingsValue", settingsValue);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Both database files live directly in the documents folder, so they share one directory
        /// with files written by FileStorage.
        /// </summary>
        public string GetFilePath(string dbName)
        {
            string docFolder = System.Environment.GetFolderPath (System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.Create);
            string filePath = Path.Combine (docFolder, dbName);
            return filePath;
        }
	}
}
