/*
 * xUnit tests that set the expected results of Proclaimdetail's connection and query methods
 * against live databases: the default one, one named Archive, and a MySql one. Each test starts
 * from an empty note table.
 */
using System.Data;
using System.Data.SqlClient;
using Proclaim.cs;
using Xunit;

public class ProclaimdetailTests
{
    readonly Proclaimdetail db = new Proclaimdetail();

    /// <summary>
    /// xUnit builds a new instance for every test, so this constructor empties note again before
    /// each one.
    /// </summary>
    public ProclaimdetailTests()
    {
        db.SelactAllByConNonQuery("DROP TABLE IF EXISTS note", null);
        db.SelactAllByConNonQuery("CREATE TABLE note (id INT, text NVARCHAR(9))", null);
    }

    [Fact]
    public void ConnectOpensTheNamedDatabase()
    {
        Assert.Equal("proclaim", Proclaimdetail.connect().Database);
        Assert.Equal("archive", Proclaimdetail.connectbypar("Archive").Database);
        // A null name is expected to open the default proclaim database, and Archive to open
        // archive in lower case.
        Assert.Equal("proclaim", Proclaimdetail.connectbypar(null).Database);
    }

    [Fact]
    public void MysqlOpensAndReadsMariaDb()
    {
        Assert.Equal(ConnectionState.Open, Proclaimdetail.connectbyparMysql("MySql").State);
        Assert.Equal(42, db.SelactAllByConMysql("SELECT 6 * 7", "MySql").Rows[0][0]);
    }

    [Fact]
    public void DMLOpperationIsTrueOnlyForOneRow()
    {
        Assert.True(db.DMLOpperation("INSERT INTO note VALUES (1, 'a')"));
        db.DMLOpperation("INSERT INTO note VALUES (2, 'b')");
        // No row has id 3, so no row changes and the result is false; the next update changes both
        // rows and is also false.
        Assert.False(db.DMLOpperation("UPDATE note SET id = 3 WHERE id = 3"));
        Assert.False(db.DMLOpperation("UPDATE note SET id = 3"));
    }

    [Fact]
    public void SelactAllReadsBackRows()
    {
        db.DMLOpperation("INSERT INTO note VALUES (1, 'hello')");
        var row = db.SelactAll("SELECT id, text FROM note").Rows[0];
        // The INT id is expected back as the long 1L, not an int.
        Assert.Equal(new object[] { 1L, "hello" }, row.ItemArray);
    }

    [Fact]
    public void SelactAllByConReadsTheNamedDatabase()
    {
        db.SelactAllByConNonQuery("DROP TABLE IF EXISTS kept", "Archive");
        db.SelactAllByConNonQuery("CREATE TABLE kept (id INT)", "Archive");
        Assert.True(db.SelactAllByConNonQuery("INSERT INTO kept VALUES (7)", "Archive"));
        Assert.Equal(7L, db.SelactAllByCon("SELECT id FROM kept", "Archive").Rows[0][0]);
        // Without a name the default database is used, where kept does not exist, so both calls
        // are expected to throw.
        Assert.Throws<SqlException>(() => db.SelactAll("SELECT id FROM kept"));
        Assert.Throws<SqlException>(() => db.SelactAllByConNonQuery("DELETE FROM kept", null));
    }
}
