using System.Collections.Generic;

/// <summary>
/// The database that EEDBRecord<T> works against. EESimpleSQLDBInterface hands these calls to SimpleSQL.
/// </summary>
public interface EEDBInterface
{
	void BeginTransaction();
	void Rollback();
	void Commit();
	int CreateTable<T>() where T : new();
	int Execute(string query, params object[] args);
	List<T> Query<T>(string query, params object[] args) where T : new();
}
