using System.Collections;
using UnityEngine;
using UnityScript.Lang;
using Xunit;

// The database rules that the jobs rest on, through the scripts' own calls; each test works in a
// fresh temporary directory, where the scripts open SamuraiKills.sqdb.
public class DatabaseTests
{
    public DatabaseTests()
    {
        System.IO.Directory.SetCurrentDirectory(System.IO.Directory.CreateTempSubdirectory().FullName);
        Engine.Reset();
    }

    private static dbAccess Open()
    {
        dbAccess db = new dbAccess();
        db.OpenDB("SamuraiKills.sqdb");
        return db;
    }

    [Fact]
    public void CreateTableThrowsWhereTheTableExists()
    {
        dbAccess db = Open();
        Array cols = new Array(new object[] { "Username", "Score" }), types = new Array(new object[] { "text", "int" });
        db.CreateTable("Save", cols, types);
        Assert.ThrowsAny<System.Exception>(() => db.CreateTable("Save", cols, types));
    }

    [Fact]
    public void ANameWithAQuoteComesBackForThatNameAndOnlyItsRowsAreDeleted()
    {
        SamuraiSettings samurai = new GameObject("Samurai").AddComponent<SamuraiSettings>();
        samurai.Start();
        samurai.InsertRow("O'Neil", 3);
        samurai.InsertRow("Bob", 4);
        dbAccess db = Open();
        Assert.Equal(3L, ((ArrayList)Assert.Single(db.ReadTableForUser("Save", "O'Neil")))[0]);
        db.DeleteByUser("Save", "O'Neil");
        Assert.Empty(db.ReadTableForUser("Save", "O'Neil"));
        Assert.Single(db.ReadTableForUser("Save", "Bob"));
    }

    [Fact]
    public void ReadTopTableGivesTheTenBestFirst()
    {
        new GameObject("GameMaster").AddComponent<GameMaster>();
        UsingDB scores = new GameObject("UsingDB").AddComponent<UsingDB>();
        Engine.Frame();
        for (int i = 1; i <= 11; i++)
        {
            scores.InsertRow("user" + i, i);
        }
        ArrayList top = scores.ReadFullTable();
        Assert.Equal(10, top.Count);
        Assert.Equal(new object[] { "user11", 11L }, ((ArrayList)top[0]).ToArray());
        Assert.Equal(2L, ((ArrayList)top[9])[1]);
    }
}
