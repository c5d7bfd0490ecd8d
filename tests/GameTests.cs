/*
 * Each test feeds text commands to Game.Command through Run, so every step runs one or more Engine
 * frames as the example's host does. The test then reads the static Engine lists, GameMaster.GM
 * and the scripts' fields to check the result. The engine's state is static, so the constructor's
 * call to Game.Start, which resets the engine and loads Menu, keeps one test's objects from
 * reaching the next. Db opens a second connection to the same database file, so a test can seed
 * rows or read what the scripts wrote.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

// Tests of the game, driven through the example's scenes and the stand-in's loop, with the
// rules it rests on. Each test starts a new game in a fresh temporary directory, where the
// scripts open SamuraiKills.sqdb.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this runs before each one, and the relative
    /// file name used by the scripts and by Db then points into the new directory.
    /// </summary>
    public GameTests()
    {
        System.IO.Directory.SetCurrentDirectory(System.IO.Directory.CreateTempSubdirectory().FullName);
        Game.Start();
    }

    /// <summary>
    /// Each command runs one frame, or for wait round(seconds / 0.02) frames: wait 0.1 runs 5
    /// frames and wait 10.1 runs 505.
    /// </summary>
    private static void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            Game.Command(command);
        }
    }

    private static string Scene() => Engine.scenes[Engine.level].name;
    /// <summary>
    /// Only active objects count, so the inactive skeleton prefabs are skipped, and an object taken
    /// out after a Destroy gives null.
    /// </summary>
    private static GameObject Find(string name) => Engine.objects.Find(o => o.active && o.name == name);
    /// <summary>
    /// The prefabs made in World are inactive, so this gives the first active copy in
    /// Engine.objects order.
    /// </summary>
    private static GameObject Enemy() => GameObject.FindWithTag("Enemy");
    private static SamuraiSettings Samurai() => Find("Samurai").GetComponent<SamuraiSettings>();
    /// <summary>
    /// Index 0 is the Health modifier, which World starts at 2.
    /// </summary>
    private static float Health() => Samurai().changeableVariables[0].Value;

    private static dbAccess Db()
    {
        dbAccess db = new dbAccess();
        db.OpenDB("SamuraiKills.sqdb");
        return db;
    }

    [Fact]
    public void WorldButtonLoadsItsWorldAndRecordsTheLevel()
    {
        Run("wait 0.02");
        Assert.DoesNotContain("label GAME OVER", Engine.drawn);
        // One command is enough, because the click holds for that frame and a load asked for in it
        // runs at the end of the same Frame.
        Run("click Load World 3");
        Assert.Equal("World3", Scene());
        Assert.Equal(2, GameMaster.GM.thisLevel);
    }

    [Fact]
    public void InsertUsernameRestoresTheNewestSavedScoreOnce()
    {
        Run("wait 0.02");
        dbAccess db = Db();
        // The scripts rely on CreateTable throwing where the table exists
        Assert.ThrowsAny<System.Exception>(() => db.CreateTable("Save", new Array(new object[] { "Username", "Score" }), new Array(new object[] { "text", "int" })));
        // The values go in as SQL literals, so text carries its own quotes, and rowid order makes
        // 7 Bob's newest score.
        db.InsertInto("Save", new Array(new object[] { "'Bob'", 5 }));
        db.InsertInto("Save", new Array(new object[] { "'Bob'", 7 }));
        db.InsertInto("Save", new Array(new object[] { "'Ann'", 9 }));
        // Engine.typed is cleared after one frame's OnGUI, so the click one command later sees
        // only what the field kept.
        Run("type Bob", "click Insert Username");
        Assert.Equal(7, GameMaster.GM.score);
        Assert.Empty(db.ReadTableForUser("Save", "Bob"));
        Assert.Single(db.ReadTableForUser("Save", "Ann"));

        // A user with nothing saved keeps the score; the name is cut to 25 characters
        Run("type " + new string('c', 30), "click Insert Username");
        Assert.Equal(new string('c', 25), GameMaster.GM.username);
        Assert.Equal(7, GameMaster.GM.score);
    }

    [Fact]
    public void HoldingQSavesTheScoreAndQuits()
    {
        // The name holds an apostrophe, and the check below finds it through ReadTableForUser,
        // which binds the name as a parameter.
        Run("type O'Neil", "click Insert Username", "click Load World 1", "wait 0.1", "hold z");
        // The touch is sent before its command's frames run, while Engine.down still holds z from
        // the hold frame, so it counts as a fresh strike.
        Run("touch " + Enemy().name, "hold q");
        Assert.True(Engine.quit);
        Assert.NotEqual(0, GameMaster.GM.score);
        // SQLite hands back integer columns as long, so the score is widened before the compare.
        Assert.Equal((long)GameMaster.GM.score, ((ArrayList)Assert.Single(Db().ReadTableForUser("Save", "O'Neil")))[0]);
    }

    [Fact]
    public void StrikeHurtsTheSkeletonAndScoresOnlyWhileItLives()
    {
        Run("click Load World 1", "wait 0.1", "hold z");
        GameObject enemy = Enemy();
        SkeletonSettings skeleton = enemy.GetComponent<SkeletonSettings>();
        float health = skeleton.health;
        Run("touch " + enemy.name);
        Assert.True(Samurai().animation.IsPlaying("Attack"));
        Assert.Equal(health - 1, skeleton.health);
        Assert.Equal(skeleton.scoreIncrement, GameMaster.GM.score);

        // Still holding z, touching again is no new strike
        Run("touch " + enemy.name);
        Assert.Equal(health - 1, skeleton.health);

        // The strike that kills adds no score
        while (skeleton.health > 0)
        {
            // Release takes z only out of keys; hold then adds it back to both keys and pressed,
            // so down holds z again when the touch is sent.
            Run("release z", "hold z", "touch " + enemy.name);
        }
        // Every strike but the killing one adds scoreIncrement: with health 3 and increment 1, two
        // strikes score, for a total of 2.
        Assert.Equal((health - 1) * skeleton.scoreIncrement, GameMaster.GM.score);
    }

    [Fact]
    public void FoodBoxChangesTextureThenHealsUpToTwoAndGoes()
    {
        Run("click Load World 1", "wait 0.1");
        // Health drops from 2 to 1.5, which leaves the box room to heal.
        Samurai().DecreaseHealth(0.5f);
        Run("touch FoodBox");
        Assert.Same(Samurai().texture[1], Find("FoodBox").GetComponent<Renderer>().material.mainTexture);
        Assert.Equal(1.5f, Health());
        // This runs 25 frames, enough for the healing to finish and the box to be removed.
        Run("wait 0.5");
        Assert.Equal(2f, Health());
        Assert.Null(Find("FoodBox"));
    }

    [Fact]
    public void HealthShowsAndFallsAndDeathLoadsGameOver()
    {
        Run("click Load World 1", "wait 0.1");
        Assert.Contains("label Health: 2", Engine.drawn);
        Assert.Contains("label Damage: 1", Engine.drawn);
        Samurai().DecreaseHealth(1.5f);
        // The labels come from the last frame only, since Frame clears drawn before its OnGUI
        // pass.
        Run("wait 0.02");
        Assert.Contains("label Health: 0.5", Engine.drawn);

        // At 0 the samurai dies, and in that frame the skeletons stand still
        Transform skeleton = Enemy().transform;
        Vector3 position = skeleton.position;
        Samurai().DecreaseHealth(0.5f);
        // In this one frame the samurai dies and the load of GG WP runs at its end; GAME OVER
        // shows only after one more frame, since the load clears drawn and the new scripts first
        // run in the next Frame.
        Run("wait 0.02");
        Assert.True(SamuraiSettings.dead);
        Assert.Equal(position, skeleton.position);
        Assert.Equal("GG WP", Scene());
        Run("wait 0.02");
        Assert.Contains("label GAME OVER", Engine.drawn);
    }

    [Fact]
    public void SpawnerPicksTheSkeletonByThePlayersX()
    {
        Run("click Load World 1", "move 225 0 0", "wait 10.1");
        // Last gives the newest copy, since Instantiate appends it to Engine.objects.
        GameObject spawned = Engine.objects.Last(o => o.tag == "Enemy");
        Assert.Equal("SkeletonNormal(Clone)", spawned.name);
        Assert.InRange(spawned.transform.position.x, 50, 399);
        SkeletonSettings skeleton = spawned.GetComponent<SkeletonSettings>();
        Assert.Equal((2f, 1), (skeleton.health, skeleton.scoreIncrement));

        // 249.5 lies between two ranges and picks Skeletons[3]
        Run("move 249.5 0 0", "wait 10");
        Assert.Equal("Skeleton(Clone)", Engine.objects.Last(o => o.tag == "Enemy").name);
    }

    [Fact]
    public void SkeletonChasesAttacksAndIsDestroyedASecondAfterDying()
    {
        Run("click Load World 1", "wait 0.1");
        GameObject enemy = Enemy();
        SkeletonSettings skeleton = enemy.GetComponent<SkeletonSettings>();
        Vector3 p = enemy.transform.position;
        // This runs 50 frames after the samurai is placed 10 units along x from the skeleton.
        Run($"move {p.x + 10} {p.y} {p.z}", "wait 1");
        Assert.InRange(Vector3.Distance(Samurai().transform.position, enemy.transform.position), 7, 9);
        Assert.Equal(2f, Health());

        p = enemy.transform.position;
        Run($"move {p.x} {p.y} {p.z}");
        // One frame with the two at the same point costs between 0.005 and 0.01 health.
        Assert.InRange(2 - Health(), 0.005f, 0.01f);

        // Struck, it plays gethit and chases again
        Run("hold z", "touch " + enemy.name);
        Assert.True(enemy.GetComponent<Animation>().IsPlaying("gethit"));
        Assert.False(skeleton.stop);
        while (skeleton.health > 0)
        {
            Run("release z", "hold z", "touch " + enemy.name);
        }
        // Destroy stamps the removal at Engine.time plus its delay, and Frame removes the object
        // once that time is reached: 45 frames is 0.9 seconds, too soon, and 10 more frames pass
        // the second.
        Run("wait 0.9");
        Assert.Contains(enemy, Engine.objects);
        Run("wait 0.2");
        Assert.DoesNotContain(enemy, Engine.objects);
    }

    [Fact]
    public void HighScoresListTheTenBestFirst()
    {
        Run("type Bob", "click Insert Username", "click Load World 1", "wait 0.1", "hold z");
        Run("touch " + Enemy().name);
        int score = GameMaster.GM.score;
        Samurai().DecreaseHealth(2);
        // This runs two frames: the first loads GG WP and the second lets its scripts draw the
        // score.
        Run("wait 0.04");
        Assert.Contains("label Score: " + score, Engine.drawn);
        Assert.Equal((0, 0), (GameMaster.GM.score, GameMaster.GM.oldScore));
        dbAccess db = Db();
        for (int i = 0; i < 10; i++)
        {
            // These ten rows score 0 to 90; with Bob's row added, LIMIT 10 keeps users 9 down to 1
            // and Bob, whose score ranks below 10 and above user0's 0.
            db.InsertInto("Scores", new Array(new object[] { "'user" + i + "'", i * 10 }));
        }
        Run("click Add to database");
        // Range(1, 9) reversed runs from 9 down to 1, and each user gives a name label followed by
        // a score label.
        string[] expected = Enumerable.Range(1, 9).Reverse().SelectMany(i => new[] { "user" + i, "" + i * 10 }).Concat(new[] { "Bob", "" + score }).ToArray();
        Assert.Equal(expected.Select(text => "label " + text), Engine.drawn.SkipWhile(text => text != "label High Scores").Skip(1));

        // The script is called directly, with no click, and the table is then read through the
        // test's own connection.
        Find("UsingDB").GetComponent<UsingDB>().DeleteTableContents();
        Assert.Empty(db.ReadTopTable("Scores"));
    }
}
