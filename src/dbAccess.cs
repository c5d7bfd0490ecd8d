using Microsoft.Data.Sqlite;
using UnityScript.Lang;
using System.Collections;

/// <summary>
/// The scripts' wrapper over an SQLite file. A user name is bound as a parameter; the values that
/// InsertInto takes come already written as SQL literals by the scripts.
/// </summary>
public class dbAccess
{
    private SqliteConnection dbcon;

    // Opens the file, creating it if it is not there
    public void OpenDB(string path)
    {
        dbcon = new SqliteConnection("Data Source=" + path);
        dbcon.Open();
    }

    public void CloseDB()
    {
        dbcon.Close();
    }

    // Throws when the table exists already; the scripts catch that and go on.
    public void CreateTable(string name, Array col, Array colType)
    {
        string query = "CREATE TABLE " + name + " (" + col[0] + " " + colType[0];
        for (int i = 1; i < col.Count; i++)
        {
            query += ", " + col[i] + " " + colType[i];
        }
        Query(query + ")", null);
    }

    public void InsertInto(string tableName, Array values)
    {
        Query("INSERT INTO " + tableName + " VALUES (" + string.Join(", ", values.ToArray()) + ")", null);
    }

    // The Score of each row of that user, oldest first
    public ArrayList ReadTableForUser(string tableName, string username)
    {
        return Query("SELECT Score FROM " + tableName + " WHERE Username = $username ORDER BY rowid", username);
    }

    public void DeleteByUser(string tableName, string username)
    {
        Query("DELETE FROM " + tableName + " WHERE Username = $username", username);
    }

    // The ten rows of highest Score, highest first
    public ArrayList ReadTopTable(string tableName)
    {
        return Query("SELECT Username, Score FROM " + tableName + " ORDER BY Score DESC LIMIT 10", null);
    }

    public void DeleteTableContents(string tableName)
    {
        Query("DELETE FROM " + tableName, null);
    }

    // Runs one statement and returns its rows, each an ArrayList of its values
    private ArrayList Query(string sql, string username)
    {
        SqliteCommand dbcmd = dbcon.CreateCommand();
        dbcmd.CommandText = sql;
        if (username != null)
        {
            dbcmd.Parameters.AddWithValue("$username", username);
        }
        ArrayList rows = new ArrayList();
        using (SqliteDataReader reader = dbcmd.ExecuteReader())
        {
            while (reader.Read())
            {
                ArrayList row = new ArrayList();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    row.Add(reader.GetValue(i));
                }
                rows.Add(row);
            }
        }
        return rows;
    }
}
