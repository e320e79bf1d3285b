/// <summary>
/// Record management
/// 
/// This implements a static interface to records which are backed by EEDBInterface.
/// 
/// To use it, derive a class from this: 
/// class MyClass : EEDBRecord<MyClass>
/// 
/// Then call any static interface calls on it:
/// 
/// MyClass.All();
/// MyClass.Find(1);
/// 
/// To save a record, instantiate it and call Save().
/// 
///   MyClass a = new MyClass();
///   a.id = 4;
///   a.Save();
/// 
/// The Where call will allow you to use any valid SQL where parameters.
/// 
/// All calls are performed against EEDBRecord<T>.dbManager.
/// 
/// </summary>
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;

//simple sql
using SimpleSQL;

using UnityEngine;

//requires EEDBInterface.cs to be in the project

/// <summary>
/// Make sure to init EEDBRecord<MyDerivedClass>.dbManager at some point prior.
/// </summary>
/// <typeparam name="T"></typeparam>
public class EEDBRecord<T> where T : EEDBRecord<T>, new() {

    /// <summary>
    /// manages connection to sqlite
    /// </summary>
    public static EEDBInterface dbManager = null;
    
    //Some Common Methods

    /// <summary>
    /// The id to be used for records.
    /// </summary>
    [AutoIncrement, PrimaryKey] public int id {get; set;}

    /// <summary>
    /// Soft delete flag
    /// </summary>
    public int deleted { get; set;}

    #region static accessors

    /// <summary>
    /// Return all the records.
    /// orderedBy is an optional ORDER BY expression.
    /// Default is no ordering.
    /// </summary>
    /// <returns></returns>
    public static List<T> All(string orderedBy = "")
    {
        String sql = String.Format("SELECT * FROM \"{0}\" {1}", typeof(T).ToString(), GetOrderByString(orderedBy));
        return dbManager.Query<T>(sql);
    }

    /// <summary>
    /// Find a particular model
    /// </summary>
    /// <param name="id">model id</param>
    /// <param name="idname">Name of ID field</param>
    /// <returns></returns>
    public static T Find(int id, string idname = "id")
    {
        List<T> result = FindAll(id, idname);

        if (result != null && result.Count > 0)
        {
            return result.First();
        }
        return null;
    }

    /// <summary>
    /// Find a particular model by matching an exact string (this comparison is case sensitive)
    /// You can select which field you want to search on by setting name
    /// </summary>
    /// <param name="s">string to search</param>
    /// <param name="name">param name to search on (optional)</param>
    /// <returns></returns>
    public static T Find(string s, string name = "name")
    {
        List<T> result = FindAll(s, name);

        if (result != null && result.Count > 0)
        {
            return result.First();
        }
        return null;
    }


    /// <summary>
    /// Find all matching models
    /// </summary>
    /// <param name="id">model id</param>
    /// <param name="idname">Name of ID field</param>
    /// <returns></returns>
    public static List<T> FindAll(int id, string idname = "id")
    {
        String sql = String.Format("SELECT * FROM \"{0}\" WHERE {1} = ?", typeof(T).ToString(), idname);

        return dbManager.Query<T>(sql, new object[] { id, idname });
    }

    /// <summary>
    /// Find all matching models
    /// You can select which field you want to search on by setting name
    /// </summary>
    /// <param name="s"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static List<T> FindAll(string s, string name = "name")
    {
        string sql = String.Format("SELECT * FROM \"{0}\" WHERE {1} = ?", typeof(T).ToString(), name);

        return dbManager.Query<T>(sql, new object[]{s});
    }

    /// <summary>
    /// Retrieve a table subset based on a sql where clause
    /// Direct sql access.
    /// </summary>
    /// <param name="sqlWhere"></param>
    /// <returns></returns>
    public static List<T> Where(string sqlWhere = "")
    {
        string sql = String.Format("SELECT * FROM \"{0}\" WHERE {1}", typeof(T).ToString(), (sqlWhere != null && sqlWhere.Length>0) ? sqlWhere : "1=1" );
        return dbManager.Query<T>(sql);
    }

    /// <summary>
    /// Retrieve a table subset based on a model id
    /// </summary>
    /// <param name="id"></param>
    /// <param name="idname"></param>
    /// <param name="moreWhere"></param>
    /// <returns></returns>
    public static List<T> Where(int id, string idname = "id", string moreWhere = "")
    {
        string sql = String.Format("SELECT * FROM \"{0}\" WHERE {1} = ? {2}", typeof(T).ToString(), idname, (moreWhere != null && moreWhere.Length>0) ? " AND " + moreWhere : string.Empty);
        return dbManager.Query<T>(sql, new object[] { id });
    }

    /// <summary>
    /// Count the number of potential result we could get with possible
    /// sql where parameters.
    /// </summary>
    /// <param name="sqlWhere"></param>
    /// <returns></returns>
    public static int Count(string sqlWhere = "")
    {
        String sql = String.Format("SELECT id FROM \"{0}\" {1}", typeof(T).ToString(), GetWhereString(sqlWhere));

        List<EEDBCountRecord> arr = dbManager.Query<EEDBCountRecord>(sql);

        return arr.Count;
    }

    /// <summary>
    /// Get all the potential object id's we could get with possible
    /// orderedBy and with sql where parameters
    /// </summary>
    /// <param name="orderedBy"></param>
    /// <param name="sqlWhere"></param>
    /// <returns></returns>
    public static List<int> IDList(string orderedBy = "", string sqlWhere = "")
    {
        String sql = String.Format("SELECT id FROM \"{0}\" {1}{2}", typeof(T).ToString(), GetWhereString(sqlWhere), GetOrderByString(orderedBy));

        List<EEDBCountRecord> arr = dbManager.Query<EEDBCountRecord>(sql);

        List<int> returnArr = new List<int>();

        for (int i = 0; i < arr.Count; i++)
        {
            returnArr.Add(arr[i].id);
        }

        return returnArr;
    }

    /// <summary>
    /// Return all the records for this T. But only with the supplied paramter string of columns
    /// These will be in the form of an array of T's with only those values supplied in the column set.
    /// </summary>
    /// <param name="onlyColumnNameToUse"></param>
    /// <param name="orderedBy"></param>
    /// <param name="sqlWhere"></param>
    /// <returns></returns>
    public static List<T> AllSpecificColumnsOnly(string onlyColumnNameToUse, string orderedBy = "", string sqlWhere = "")
    {
        return AllSpecificColumnsOnly(new List<string> { onlyColumnNameToUse }, orderedBy, sqlWhere);
    }

    /// <summary>
    /// Return all the records for this T. But only with the supplied parameter strings of columns, but supplying more than one column name
    /// </summary>
    /// <param name="columnNamesToUse"></param>
    /// <param name="orderedBy"></param>
    /// <param name="sqlWhere"></param>
    /// <returns></returns>
    public static List<T> AllSpecificColumnsOnly(List<string> columnNamesToUse, string orderedBy = "", string sqlWhere = "")
    {
        String sql = String.Format("SELECT {0} FROM \"{1}\" {2}{3}", GetColumnNameString(columnNamesToUse), typeof(T).ToString(), GetWhereString(sqlWhere), GetOrderByString(orderedBy));
        return dbManager.Query<T>(sql);
    }

    /// <summary>
    /// Create table for this type of record.
    /// Any existing table is dropped first.
    /// </summary>
    public static void DBTableCreate()
    {
        try
        {
            dbManager.Execute(String.Format("DROP TABLE \"{0}\"", typeof(T).ToString()));
        }
        catch (SQLiteException)
        {
            //don't care if this fails
        }

        DBTableMigrate();
    }

    /// <summary>
    /// Update the table so that it matches the defined class.
    /// WARNING! This can cause data loss. So as long as you define your types properly from the get-go you should be all right.
    /// If you change anything this could destroy local data.
    /// </summary>
    public static void DBTableMigrate()
    {
        dbManager.CreateTable<T>();
    }
    #endregion
    
    /// <summary>
    /// Destroys all records of this type.
    /// </summary>
    public static void DeleteAll() {

        dbManager.Execute(String.Format("DELETE FROM \"{0}\"", typeof(T).ToString()));

    }

    /// <summary>
    /// Delete a particular instance of a record.
    /// </summary>
    /// <param name="id"></param>
    /// <param name="idname"></param>
    public static void Delete(int id, string idname = "id") {
        
        dbManager.Execute(String.Format("DELETE FROM \"{0}\" WHERE {1} = {2}", typeof(T).ToString(), idname, id));

    }

    /// <summary>
    /// Save the model, also sets the id for you.
    /// </summary>
    /// <returns></returns>
    public int Save() {
        string sql = MakeSqlReplaceString(this);

        dbManager.BeginTransaction();

        try {
            //this will either insert or update record
            dbManager.Execute(sql);

            //if the id is 0, then it's an insert, let's get the new id and set it
            if (id == 0)
            {
                //get the new id back
                List<T> inserted = dbManager.Query<T>(String.Format("SELECT id FROM \"{0}\" WHERE (id = last_insert_rowid())",typeof(T).ToString())); 
                
                if (inserted != null && inserted.Count > 0) {

                    //set id and forget, so as not to cause recursion.
                    this.id = inserted.First().id;
                }
            }
        } 
        catch (Exception ex) {

            dbManager.Rollback();

            Debug.LogWarning("EEDBRecord<" + typeof(T) + ">.Save(): Failed to save: " + this.id  + ".\n" + ex.Message);
            
            throw new Exception("EEDBRecord<" + typeof(T) + ">.Save(): Failed to save: " + this.id + ".\n", ex);

        }finally{
            dbManager.Commit();
        }

        return this.id;
    }

    #region commaSeparatedIds
    /// <summary>
    /// This method can be used when columns are comma separated strings (i.e. record foreign keys but as a single column). This will simply add the id to the list if it doesn't exist in the current list.
    /// </summary>
    /// <param name="commaSepratedIds"></param>
    /// <param name="id"></param>
    /// <returns>The new comma separated list, or null if the id was already in it</returns>
    public static string CommaSeparatedIdsAdd(string commaSepratedIds, int id)
    {
        List<int> ids = new List<int>();

        if (commaSepratedIds != null && commaSepratedIds.Length > 0) {
            string[] idStrings = commaSepratedIds.Split(new char[]{','});
            foreach (string add in idStrings)
            {
                ids.Add(int.Parse(add));
            }
        }

        if (!ids.Exists(c => c == id))
        {
            ids.Add(id);
            return string.Join(",", Array.ConvertAll(ids.ToArray(), x => x.ToString()));
        }
        
        return null;

    }
    #endregion
    #region sql manipulation
    /// <summary>
    /// Convert an object to a sql replacement string.
    /// Public so I can use it elsewhere.
    /// Properties marked with SimpleSQL's Ignore attribute are skipped.
    /// </summary>
    /// <param name="obj"></param>
    /// <returns>(e.g. REPLACE INTO "mytable" (id,name) VALUES ("2","fred")</returns>
    public static string MakeSqlReplaceString(object obj) {
        List<string> column_name_strings = new List<string>();
        List<string> values = new List<string>();

        PropertyInfo[] props = obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

        foreach (PropertyInfo property in props) {

            //skip ignored property ones
            var ignore_attributes = property.GetCustomAttributes(typeof(SimpleSQL.IgnoreAttribute), false);
            if (ignore_attributes != null && ignore_attributes.Length != 0) {
                continue; //skip this one as its marked as ignored
            }

            object uncast_value = property.GetGetMethod().Invoke(obj,null);

            if(uncast_value != null) {

                if (property.Name == "id" && int.Parse(uncast_value.ToString()) == 0) continue;

                //SQL Bools are 1 or 0 chars
                string valueString = uncast_value.ToString();
                if (uncast_value.GetType() == typeof(bool)) {
                    if((bool)uncast_value) valueString = "1";
                    else valueString = "0";
                }
                else if(uncast_value.GetType()==typeof(DateTime)){
                    DateTime t = ((DateTime)uncast_value);
                    valueString = DORTANEX.Helper.DateConverter.ConvertToUTC(t.ToString());
                }

                column_name_strings.Add(property.Name);
                values.Add( "\"" + valueString.Replace("\"", "\"\"") + "\"");


            }
        }

        string realSql = String.Format("REPLACE INTO \"{0}\" ({1}) VALUES ({2})",
            obj.GetType().ToString(),
            String.Join(",", column_name_strings.ToArray()),
            String.Join(",", values.ToArray()));

        return realSql;
    }

    private static string GetOrderByString(string toOrderBy) {
        return string.IsNullOrEmpty(toOrderBy) ? string.Empty : string.Format("ORDER BY {0} ", toOrderBy);
    }

    private static string GetWhereString(string whereString) {
        return string.IsNullOrEmpty(whereString) ? string.Empty : string.Format("WHERE {0} ", whereString);
    }

    private static string GetColumnNameString(List<string> fromColumnNames, bool addID = true) {
        string returnString = addID ? "id" : string.Empty;
        if (fromColumnNames != null && fromColumnNames.Count > 0) {
                
            for (int i = 0; i < fromColumnNames.Count; i++) {

                string column = fromColumnNames[i];
                    
                if (!string.IsNullOrEmpty(column)) {

                    column = column.Replace(" ", string.Empty); // no spaces due to SQL 

                    if (returnString.Length > 0) { returnString += ","; }

                    returnString += column;
                }
            }
        }
        return returnString;
    }
    #endregion
    #region Texture handling code

    /// <summary>
    /// Loads a texture from a string stored in the db.
    /// 
    /// The db contains images either as base64 encoded strings or as URLs.
    /// 1. If the string is empty, preExistingTexture is returned.
    /// 2. If the string is a URL, the texture is taken from the EEDownloadCache, downloading it if needed.
    /// 3. Otherwise the string is decoded as base64.
    /// </summary>
    /// <returns>The texture.</returns>
    /// <param name="fromString">base64 string or URL.</param>
    /// <param name="preExistingTexture">texture to load into, a new one is made when null.</param>
    public static Texture2D TextureFromString(string fromString, Texture2D preExistingTexture = null) {
        if (string.IsNullOrEmpty(fromString)) {
            return preExistingTexture;
        }

        bool asURL = EEDBRecord<T>.StringIsURL(ref fromString);
        if (asURL) {
            return TextureFromURL(fromString, preExistingTexture);
        } else {
            return TextureFromB64(fromString, preExistingTexture);
        }
    }

    /// <summary>
    /// Checks if a URL connection has been completed yet.
    /// If the supplied string is not a URL, returns 100% - as there is nothing to download, for consistency
    /// </summary>
    /// <param name="fromString"></param>
    /// <returns></returns>
    public static float TextureProgress(string fromString) {
        if (string.IsNullOrEmpty(fromString)) {
            return 0f;
        }

        bool asURL = EEDBRecord<T>.StringIsURL(ref fromString);
        if (asURL) {
            EEDownloadCache.EECacheEntry existingEntry = EEDownloadCache.LookupUrl(fromString);
            if (existingEntry != null) {
                return existingEntry.GetPercentage();
            }
        }
        else {
            return 1f;
        }

        return 0f;
    }

    public static byte[] BytesFromB64(string b64) {
        if (!string.IsNullOrEmpty(b64)) {
            return Convert.FromBase64String(b64);
        }
        return null;
    }

    public static Texture2D TextureFromB64(string b64, Texture2D preExistingTexture = null) {
        if (b64 != null && b64.Length > 0) {
            Texture2D tex = preExistingTexture != null ? preExistingTexture : new Texture2D(1,1,TextureFormat.ARGB32,false);

            byte[] bytes = Convert.FromBase64String(b64);
            tex.LoadImage(bytes);

            return tex;
        }
        return preExistingTexture;
    }

    public static Texture2D TextureFromB64(string b64, string texName, Texture2D preExistingTexture = null) {
        Texture2D tex = TextureFromB64(b64, preExistingTexture);
        if (tex != null) {
            tex.name = texName;
        }
        return tex;
    }
    
    public static Texture2D TextureFromURL(string url, Texture2D preExistingTexture = null) {

        EEDownloadCache.EECacheEntry e = EEDownloadCache.DownloadUrl(url);
        if (e != null) {

            Texture2D texture = preExistingTexture!=null ? preExistingTexture : new Texture2D (1, 1, TextureFormat.ARGB32, false);
            
            if (e.done) {
                byte[] bytes = null;
                try
                {
                    bytes = System.IO.File.ReadAllBytes(e.filepath);
                }
                catch (Exception ex)
                {
                    Debug.LogError(string.Format("Exception: EEDBRecord.TextureFromURL({0}, {1}): Failed: {2}", url, preExistingTexture != null ? preExistingTexture.name : "<NULL>", ex.Message));
                }
                
                if (bytes != null) {
                    texture.LoadImage (bytes);
                } else {
                    //the cached file could not be read, drop the entry and request it again
                    e.Delete(); 
                    return TextureFromURL(url, texture);
                }

            } else {
                EECacheWatcherTextureAssigner watcher = e.downloader.gameObject.GetComponent<EECacheWatcherTextureAssigner>();
                if (watcher == null) {
                    watcher = e.downloader.gameObject.AddComponent<EECacheWatcherTextureAssigner>();
                }
                if (watcher != null) {
                    watcher.Init (e.downloader, texture);
                }
            }
            return texture;
        }
        return preExistingTexture;
    }
    #endregion

    #region asset loading trigger and status checks
    /// <summary>
    /// Check if this model is ready to be used. For models with multiple assets whose loader may have been initialized multiple times this will help you decide when to use things.
    /// </summary>
    /// <returns></returns>
    public virtual bool IsReady() {
        return (GetInitialisationProgress() == 1f);
    }

    /// <summary>
    /// Get a compound loader progress (i.e. not an overall progress) of the initialisation of this object.
    /// </summary>
    /// <returns></returns>
    public virtual float GetInitialisationProgress() {
        return 1f;
    }

    /// <summary>
    /// Allow inherited classes to clean up a url reference if necessary.
    /// </summary>
    public virtual void UnloadAdditionalReferences() {

    }

    /// <summary>
    /// Delete any data in the url cache for this url
    /// </summary>
    /// <param name="url"></param>
    [Obsolete]
    public static void UnloadURL(string url) {

        if (string.IsNullOrEmpty(url)) {
            return;
        }

        EEDownloadCache.EECacheEntry e = EEDownloadCache.LookupUrl(url);
        if (e != null) {

            GameObject go = e.downloader != null ? e.downloader.gameObject : null;
            if (go != null) {
                UnityEngine.Object.Destroy(go);
            }
        }

    }

    /// <summary>
    /// If this is a http url
    /// It determines if a string resembles a url (http or file://).
    /// </summary>
    /// <param name="toCheck"></param>
    /// <returns></returns>
    protected static bool StringIsURL(ref string toCheck) {
        if (string.IsNullOrEmpty(toCheck)) {
            return false;
        }

        if (toCheck.StartsWith("http")) { return true; }
        if (toCheck.StartsWith("file://")) { return true; }

        return false;
    }

    /// <summary>
    /// If request is for a URL, trigger a cancel function.
    /// </summary>
    /// <param name="toCancel"></param>
    protected static void CancelURLDownload(ref string toCancel) {
        if (!EEDBRecord<T>.StringIsURL(ref toCancel)) {
            return;
        }

        EEDownloadCache.CancelUrl(toCancel);
    }

    public class EEDBCountRecord : EEDBRecord<EEDBCountRecord> {
        public EEDBCountRecord() { }
    }
    #endregion
}
