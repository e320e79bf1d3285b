// Replacement for the SimpleSQL plug-in (a Unity asset, not served as a package): the members the
// scripts call, handing the SQLite work on to sqlite-net-pcl. The database file shipped in
// databaseFile is copied to a working file (workingName) under persistentDataPath on first use.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
	public class SimpleSQLManager : MonoBehaviour
	{
		public TextAsset databaseFile;
		public string workingName;
		public bool overwriteIfExists;
		SQLiteConnection connection;

		SQLiteConnection Connection
		{
			get
			{
				if (connection == null)
				{
					string path = Path.Combine(Application.persistentDataPath, string.IsNullOrEmpty(workingName) ? "db.bytes" : workingName);
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					if (databaseFile != null && (overwriteIfExists || !File.Exists(path))) File.WriteAllBytes(path, databaseFile.bytes);
					connection = new SQLiteConnection(new SQLiteConnectionString(path, false));
					// SimpleSQL's SQLite took "double-quoted" text as a string literal; the scripts' SQL relies on it.
					SQLitePCL.raw.sqlite3_db_config(connection.Handle, SQLitePCL.raw.SQLITE_DBCONFIG_DQS_DML, 1, out int _);
				}
				return connection;
			}
		}

		void OnDestroy()
		{
			if (connection != null) connection.Close();
			connection = null;
		}

		static T Run<T>(Func<T> work)
		{
			try { return work(); }
			catch (SQLite.SQLiteException e) { throw new SQLiteException(e.Message); }
		}
		public void BeginTransaction() { Run(() => { Connection.BeginTransaction(); return 0; }); }
		public void Commit() { Connection.Commit(); }
		public void Rollback() { Connection.Rollback(); }
		/// <summary>Creates the table for T, or adds the columns it lacks; "id" is the auto-increment key.</summary>
		public int CreateTable<T>() where T : new() { return Run(() => (int)Connection.CreateTable(typeof(T), CreateFlags.ImplicitPK | CreateFlags.AutoIncPK)); }
		public int Execute(string query, params object[] args) { return Run(() => Connection.Execute(query, args)); }
		public List<T> Query<T>(string query, params object[] args) where T : new() { return Run(() => Connection.Query<T>(query, args)); }
	}

	public class SQLiteException : Exception
	{
		public SQLiteException(string message) : base(message) { }
	}

	[AttributeUsage(AttributeTargets.Property)] public class PrimaryKeyAttribute : SQLite.PrimaryKeyAttribute { }
	[AttributeUsage(AttributeTargets.Property)] public class AutoIncrementAttribute : SQLite.AutoIncrementAttribute { }
	[AttributeUsage(AttributeTargets.All)] public class IgnoreAttribute : SQLite.IgnoreAttribute { }
}
