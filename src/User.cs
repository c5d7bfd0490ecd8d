using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public class User : MonoBehaviour {

	
	public string username;
	public ArrayList databaseData = new ArrayList();
	public string TableName = "Save";
	public dbAccess db;

	// Name of your database
	public string DatabaseName = "SamuraiKills.sqdb";

	void Start () {
		// Create a new database wrapper, then open a database connection
		db = new dbAccess(); 
		db.OpenDB(DatabaseName); 
		
		// Create a table. If the table already exists, an exception will be throw and caught.
		Array Cols = new Array(new object[] { "Username", "Score" });
		Array ColType = new Array(new object[] { "text", "int" });
		try {
			db.CreateTable(TableName,Cols,ColType); 
		} catch (System.Exception ex) { // The table already exists      
		}
	}
	// Closes the database connection that Start opened
	void OnDestroy () {
		db.CloseDB();
	}
	void Update () {
	}
	void OnGUI(){
		GUI.Label(new Rect(Screen.width/2, 10, 100, 20), "Username: ");
		// The name is limited to 25 characters.
		username = GUI.TextField(new Rect(Screen.width/2 + 100, 10, 100, 20), username, 25);
		
		if(GUI.Button(new Rect(Screen.width/2, 30, 200, 20), "Insert Username")){

			GameMaster.GM.username = username;
			// Loads this user's saved rows, takes the score from them and then deletes them, so
			// each saved score is restored only once.
			databaseData = ReadFullTable(username);
			
			if(databaseData.Count != 0)
			{
				foreach(ArrayList row in databaseData)
				{
					// Every column is parsed as an int and the last one wins, so the rows must
					// hold only the score; a text value throws a FormatException.
					foreach(var column in row)
					{
						GameMaster.GM.score = int.Parse(column.ToString());
						Debug.Log(column.ToString());
					}
				}
				DeleteTableContents(username);

			}
		}
	}
	public ArrayList ReadFullTable(string myUsername)
	{
		return db.ReadTableForUser(TableName, myUsername);
	}
	
	public void DeleteTableContents(string myUsername) {
		db.DeleteByUser(TableName, myUsername);
	}
}
