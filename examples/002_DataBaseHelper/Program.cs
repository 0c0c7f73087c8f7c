/*
 * Exercises the DataBaseHelper table classes against database.dll in the startup folder. One user
 * row is written with plain SQL, then UserList logs that user in, spends 30 points and adds 5. A
 * second UserList logs in again to read the stored total and tries to spend 1000.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DataBaseHelper;
using Mono.Data.Sqlite;

// The table classes in use: database.dll lies beside this program.
class Program
{
    static void Main()
    {
        // Each table class is built once before the SQL below runs, and that SQL's insert fails
        // unless user_list already exists in the file.
        new ArticleList(); new SoftConfig(); new LinkTaskList(); new ArticleChapterList();
        new ArticlePagination(); new IntegralRecordList(); new UserList();

        // The calling program puts the user's row in place with its own SQL.
        using (var connection = new SqliteConnection("Data Source=" + Path.Combine(Application.StartupPath, "database.dll")))
        using (var command = new SqliteCommand("delete from user_list where myid=@myid; " +
            "insert into user_list (myid, account, totalintegral) values (@myid, @account, @total)", connection))
        {
            // Deleting every myid-1 row before the insert leaves exactly one, with total 100,
            // however often this runs.
            connection.Open();
            command.Parameters.AddWithValue("@myid", 1);
            command.Parameters.AddWithValue("@account", "demo");
            command.Parameters.AddWithValue("@total", 100);
            command.ExecuteNonQuery();
        }

        var user = new UserList();
        user["myid"] = 1;
        user.login();
        Console.WriteLine("logged in: " + user["account"] + ", total " + user["totalintegral"]);
        Console.WriteLine("spend 30: " + user.integraluse(30));
        user.integraladd(5);
        Console.WriteLine("add 5");

        var fresh = new UserList();
        fresh["myid"] = 1;
        fresh.login();
        Console.WriteLine("stored total: " + fresh["totalintegral"]);
        Console.WriteLine("spend 1000 (a message box shows the refusal): " + fresh.integraluse(1000));
    }
}
