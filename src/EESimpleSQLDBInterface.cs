/*
 * Wraps a SimpleSQL manager behind the database interface and forwards transactions, table
 * creation, statements and queries to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class EESimpleSQLDBInterface : EEDBInterface 
{
	SimpleSQL.SimpleSQLManager dbmanager;

	public EESimpleSQLDBInterface(SimpleSQL.SimpleSQLManager withDBManager)
	{
		dbmanager = withDBManager;
	}
	public void BeginTransaction ()
	{
		// When there is no manager, every call does nothing, counts come back as 0 and queries
		// return an empty list.
		if(dbmanager!=null)
		{
			dbmanager.BeginTransaction();
		}
	}

	public void Rollback ()
	{
		if(dbmanager!=null)
		{
			dbmanager.Rollback();
		}
	}

	public void Commit ()
	{
		if(dbmanager!=null)
		{
			dbmanager.Commit();
		}
	}

	public int CreateTable<T> () where T : new()
	{
		if(dbmanager!=null)
		{
			return dbmanager.CreateTable<T>();
		}
		return 0;
	}

	public int Execute (string query, params object[] args)
	{
		if(dbmanager!=null)
		{
			return dbmanager.Execute(query, args);
		}
		return 0;

	}

	public List<T> Query<T> (string query, params object[] args) where T : new()
	{
		if(dbmanager!=null)
		{
			return dbmanager.Query<T>(query, args);
		}
		return new List<T>();
	}
}
