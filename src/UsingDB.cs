using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public class UsingDB : MonoBehaviour
{

    public string DatabaseName = "SamuraiKills.sqdb"; // Name of your database
    public string TableName = "Scores";              // Name of your Table

    public dbAccess db; // Declare a database wrapper

    public string Username = "";
    public int Score;

    public int DatabaseEntryStringWidth = 100;
    public Vector2 scrollPosition;

    public ArrayList databaseData = new ArrayList(); // Local storage

    public void Start()
    {
        // Combines the score totals, then zeroes them in GameMaster so a new run starts from 0.
        Score = GameMaster.GM.oldScore + GameMaster.GM.score;
        GameMaster.GM.score = 0;
        GameMaster.GM.oldScore = 0;

        db = new dbAccess(); // Create a new database wrapper

        db.OpenDB(DatabaseName); // Open a database connection

        // Create a table. If the table already exists, an exception will be throw and caught.
        Array Cols = new Array(new object[] { "Username", "Score" });
        Array ColType = new Array(new object[] { "text", "int" });
        try
        {
            db.CreateTable(TableName, Cols, ColType); // Create a table

        } catch (System.Exception ex) { // The table already exists      
        }
    }

    // Closes the database connection that Start opened
    public void OnDestroy()
    {
        db.CloseDB();
    }


    public void OnGUI()
    {
        // Because We want everything to be on top of the background,
        //we "Draw" our background first. or at least primarily.
        GUI.Box(new Rect(25, 25, Screen.width - 50, Screen.height - 50), "");

        GUILayout.BeginArea(new Rect(50, 50, Screen.width - 100, Screen.height - 100));

        GUILayout.BeginHorizontal();

        GUILayout.Label("Score: " + Score);

        // The username is refreshed from GameMaster on every GUI pass.
        Username = GameMaster.GM.username;

        GUILayout.EndHorizontal();

        if (GUILayout.Button("Add to database"))
        {
            // Every click inserts another row, so repeated clicks store the score again.
            InsertRow(Username, Score);
            // The list stays empty until the first click, because nothing else fills databaseData.
            databaseData = ReadFullTable();
        }

        // Display the contents from the database-table
        GUILayout.Label("High Scores");

        scrollPosition = GUILayout.BeginScrollView(scrollPosition, GUILayout.Height( 100 ) );
        foreach (ArrayList row in databaseData)
        {
            GUILayout.BeginHorizontal();

            foreach (var column in row)
            {
                GUILayout.Label(column.ToString(), GUILayout.Width(DatabaseEntryStringWidth) );
            }

            GUILayout.EndHorizontal();
        }
        GUILayout.EndScrollView();

        GUILayout.EndArea();
    }

    // Creates a new row
    public void InsertRow(object Username, object Score)
    {
        // Doubles single quotes and wraps the name in quotes, as in InsertRow in SamuraiSettings.
        Array Data = new Array(new object[] { "'" + (Username + "").Replace("'", "''") + "'", Score }); // remember to use 'single quotes' when using text.
        db.InsertInto(TableName, Data);
    }

    public ArrayList ReadFullTable()
    {
        return db.ReadTopTable(TableName);
    }

    public void DeleteTableContents()
    {
        db.DeleteTableContents(TableName);
    }
}
