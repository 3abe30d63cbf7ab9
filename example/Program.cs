/*
 * Creates a note table in the default database, writes one row and prints it back, then prints the
 * version reported by the MySql connection.
 */
using System;
using Proclaim.cs;

var db = new Proclaimdetail();
// Dropping first lets the program run again without the create failing on a table left over from
// an earlier run.
db.SelactAllByConNonQuery("DROP TABLE IF EXISTS note", null);
db.SelactAllByConNonQuery("CREATE TABLE note (id INT, text NVARCHAR(50))", null);
db.DMLOpperation("INSERT INTO note VALUES (1, 'hello')");
var row = db.SelactAll("SELECT id, text FROM note").Rows[0];
Console.WriteLine($"{row["id"]} {row["text"]}");
Console.WriteLine(db.SelactAllByConMysql("SELECT VERSION()", "MySql").Rows[0][0]);
