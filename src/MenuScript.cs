using UnityEngine;

/// <summary>
/// Draws the world picker on the menu and on the "GG WP" scene; each button loads a scene and
/// records its index in GameMaster.GM.thisLevel, 0 for World1 through 3 for World4.
/// </summary>
public class MenuScript : MonoBehaviour
{

	
    public GUISkin skin;
    public void OnGUI()
    {
        // Assign my custom skin to the GUI object, for the look
        GUI.skin = skin;

        // Build index 1 is taken to be the "GG WP" scene, so reordering scenes in the build
        // settings changes where this label appears.
        if (Application.loadedLevel == 1) // If we're on GG WP
            // then "GAME OVER"
            GUI.Label(new Rect(Screen.width / 2.5f, 100, 250, 50), "GAME OVER");

        // Button(Position, Text)
        if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2, 200, 20), "Load World 1")) // Load World1
        {
            Application.LoadLevel("World1");

            // Remember what is our current level
            GameMaster.GM.thisLevel = 0;
        }

        // Buttons are stacked 20 pixels apart, matching their 20-pixel height, so a taller button
        // needs a larger step.
        if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2 + 20, 200, 20), "Load World 2")) // Load World2
        {
            Application.LoadLevel("World2");

            // Remember what is our current level
            GameMaster.GM.thisLevel = 1;
        }

        if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2 + 40, 200, 20), "Load World 3")) // Load World3
        {
            Application.LoadLevel("World3");

            // Remember what is our current level
            GameMaster.GM.thisLevel = 2;
        }

        if (GUI.Button(new Rect(Screen.width / 2, Screen.height / 2 + 60, 200, 20), "Load World 4")) // Load World4
        {
            Application.LoadLevel("World4");

            // Remember what is our current level
            GameMaster.GM.thisLevel = 3;
        }
    }
}
