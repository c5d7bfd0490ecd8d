using UnityEngine;
using UnityScript.Lang;
using System.Collections;

public class SamuraiSettings : MonoBehaviour
{

	// Name of your database
    public string DatabaseName = "SamuraiKills.sqdb"; 

    // Name of your Table
    public string TableName = "Save"; 

    // Declare a database wrapper
    public dbAccess db;

    /// <summary>
    /// Static so skeletons can check it without a reference; Start clears it because static state
    /// survives scene loads.
    /// </summary>
    public static bool dead = false;
    public GUISkin skin;

    public Modifiers[] changeableVariables;

    /// <summary>
    /// Copied every frame for SkeletonGenerator, which picks the skeleton type from the player's x
    /// position.
    /// </summary>
    public static Vector3 pos;

    public Texture[] texture;

    // Use this for initialization
    public void Start()
    {
        dead = false;

        // Create a new database wrapper, then open a database connection
        db = new dbAccess(); 
        db.OpenDB(DatabaseName); 

        // Create a table. If the table already exists, an exception will be throw and caught.
        Array Cols = new Array(new object[] { "Username", "Score" });
        Array ColType = new Array(new object[] { "text", "int" }); 
        // The table may already exist, in which case CreateTable throws and the error is ignored.
        try {
            db.CreateTable(TableName, Cols, ColType); 
        }
        catch (System.Exception ex) {
        }
    }

    // Closes the database connection that Start opened
    void OnDestroy()
    {
        db.CloseDB();
    }

    // Update is called once per frame
    void Update()
    {
        pos = transform.position;

        if (Input.GetKey("q"))
        {
            // Saves the running total, current score plus oldScore, before quitting; this writes
            // to "Save", the table User reads back at the next start.
            InsertRow(GameMaster.GM.username, (GameMaster.GM.score + GameMaster.GM.oldScore));
            Application.Quit();
        }
    }

    public void InsertRow(object Username, object Score)
    { // remember to use 'single quotes' when using text.
            // Single quotes in the name are doubled and the text is wrapped in quotes, so O'Neil
            // is stored as 'O''Neil'.
            Array Data = new Array(new object[] { "'" + (Username + "").Replace("'", "''") + "'", Score });
            db.InsertInto(TableName, Data);
    }

    IEnumerator OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Strike an enemy
        if (Input.GetKeyDown("z"))
        {
            // A hit counts only in the frame "z" is pressed during the collision, so each press
            // strikes once.
            animation.Play("Attack");
            if (hit.transform.tag == "Enemy")
            {
                foreach (Modifiers v in changeableVariables)
                {
                    if (v.Modifiername == "Damage")
                    {
                        hit.transform.SendMessage("DecreaseHealth", v.Value);
                        hit.transform.GetComponent<SkeletonSettings>().stop = true;
                    }
				}

                // If enemy still alive, increase score
                if (hit.transform.GetComponent<SkeletonSettings>().health > 0)
                {
                    GameMaster.GM.score += hit.transform.GetComponent<SkeletonSettings>().scoreIncrement;
                }
            }
        }

        // Collect a food box
        if(hit.collider.tag == "hp")
        {
            // Untagged at once, so the contact frames that follow don't collect it again
            hit.collider.tag = "Untagged";

            // Swaps in texture[1] and waits half a second before healing, so the box visibly
            // changes before it is destroyed.
            hit.collider.renderer.material.mainTexture = texture[1];
            yield return new WaitForSeconds(0.5f);
            IncreaseHealth();
            hit.collider.SendMessage("DestroyBox");
        }
    }

	//Increases Health when collects food
    public void IncreaseHealth() 
    {
       foreach (Modifiers v in changeableVariables)
        {
            if (v.Modifiername == "Health")
            {
				// Health is capped at 2; each box adds 0.8, so from 1.5 it goes to 2, not 2.3.
				if(v.Value < 2) //if HP not max
				{
					if((v.Value + 0.8f) > 2)
						v.Value = 2;
					else
						v.Value += 0.8f;
				}
            }
        }
    }

    // Decrease Health when player gets hit by an enemy
    public void DecreaseHealth(float dmg) 
    {
        foreach (Modifiers v in changeableVariables)
        {
            if (v.Modifiername == "Health")
            {
                v.Value -= dmg;
                // Every hit that leaves health at or below zero sets dead and loads "GG WP" again.
                if (v.Value <= 0)
                {
                    dead = true;
                    Application.LoadLevel("GG WP");
                }
            }
        }
    }

    public void OnGUI()
    {
        GUI.skin = skin;

        // GUI HEALTH DISPLAY
        for (int i = 0; i < 2; i++)
        {
            // Assumes changeableVariables holds at least two entries; rows are placed at y 12 and
            // 22.
            GUI.Label(new Rect(10, 10 * (i + 1.2f), 250, 50), changeableVariables[i].Modifiername + ": " + changeableVariables[i].Value);
        }
    }
}
