/*
 * Tests the DataBaseHelper table classes against the SQLite file database.dll in the program's
 * folder, checking their work with separate SQL over connections of its own. Constructing a table
 * class creates its table and indexes. UserList then loads a user's row by myid on login and
 * changes the point total through integraluse and integraladd, and the tests read the total back
 * through fresh logins. One test handles, from a second thread, the modal message box that a
 * refused spend shows.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DataBaseHelper;
using Mono.Data.Sqlite;
using Xunit;

namespace Tests.DataBaseHelperTests
{
    // The table classes share database.dll in the program's folder: each test starts without it and removes it.
    public class DataBaseHelperTests : IDisposable
    {
        /// <summary>
        /// The same path the table classes use; deleting it gives each test an empty database.
        /// </summary>
        static readonly string DbFile = Path.Combine(Application.StartupPath, "database.dll");

        /// <summary>
        /// xUnit builds a new instance for each test, so the constructor and Dispose run around
        /// every test.
        /// </summary>
        public DataBaseHelperTests() { File.Delete(DbFile); }

        public void Dispose() { File.Delete(DbFile); }

        // The calling program's own SQL, outside the table classes.
        static object Sql(string sql, params object[] values)
        {
            // Each call opens and closes its own connection, and values bind by position as @0, @1
            // and so on; ExecuteScalar returns the first column of the first row, which comes back
            // as long for integers, hence 1L and 100L.
            using (var connection = new SqliteConnection("Data Source=" + DbFile))
            using (var command = new SqliteCommand(sql, connection))
            {
                connection.Open();
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// myid must be set before login, which loads the row with that myid into the object.
        /// </summary>
        static UserList LoggedIn(int myid)
        {
            var user = new UserList();
            user["myid"] = myid;
            user.login();
            return user;
        }

        static string BoxText(Form box)
        {
            // Reads Mono's private msgbox_text field; forms without it give an empty string, so
            // the search below skips them.
            return box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box) as string ?? "";
        }

        [Fact]
        public void Table_classes_create_their_tables_and_indexes_and_keep_existing_rows()
        {
            // Construction alone must create the tables and indexes that are checked below.
            new ArticleList(); new SoftConfig(); new UserList(); new LinkTaskList();
            new ArticleChapterList(); new ArticlePagination(); new IntegralRecordList();
            foreach (var table in new[] { "article_list", "softconfig", "user_list", "link_task_list",
                "article_chapter_list", "article_pagination", "integral_record_list" })
                Assert.Equal(1L, Sql("select count(*) from sqlite_master where type='table' and name=@0", table));
            foreach (var index in new[] { "myid_id", "myid", "account", "link_task_listmyid", "integral_record_listmyidid" })
                Assert.Equal(1L, Sql("select count(*) from sqlite_master where type='index' and name=@0", index));

            // A second construction on an existing file must not drop or recreate the table.
            Sql("insert into user_list (myid, account) values (@0, @1)", 5, "anna");
            new UserList();
            Assert.Equal("anna", Sql("select account from user_list where myid=@0", 5));
        }

        [Fact]
        public void Login_loads_the_users_row()
        {
            new UserList();
            Sql("insert into user_list (myid, account, totalintegral) values (@0, @1, @2)", 5, "anna", 100);
            var user = LoggedIn(5);
            Assert.Equal("anna", user["account"]);
            Assert.Equal(100L, user["totalintegral"]);
        }

        [Fact]
        public void Integraluse_spends_and_stores_the_total()
        {
            new UserList();
            // @1 is used twice, so users 5 and 6 both start at 100; user 6 checks that only the
            // logged-in row changes.
            Sql("insert into user_list (myid, totalintegral) values (@0, @1), (@2, @1)", 5, 100, 6);
            Assert.True(LoggedIn(5).integraluse(30));
            // A new login reads the stored value, which proves the total was written back and not
            // only changed in memory.
            Assert.Equal(70L, LoggedIn(5)["totalintegral"]);
            Assert.Equal(100L, LoggedIn(6)["totalintegral"]);
        }

        [Fact]
        public void Integraluse_shows_its_message_and_stores_nothing_when_the_total_is_too_small()
        {
            new UserList();
            Sql("insert into user_list (myid, totalintegral) values (@0, @1)", 5, 20);
            var user = LoggedIn(5);
            bool result = true;
            // integraluse shows a modal box and blocks, so it runs on its own thread while this
            // thread finds the box and closes it.
            var thread = new Thread(() => result = user.integraluse(30));
            thread.Start();
            // MessageBox.Show is modal: find its form (Mono's keeps the text in msgbox_text) and close it.
            Form box = null;
            // Polls every 50 ms for up to 10 seconds.
            for (int i = 0; i < 200 && box == null; i++)
            {
                Thread.Sleep(50);
                // The box is found by the requested amount in its text; OpenForms can change while
                // it is enumerated, which throws and leads to another try.
                try { box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.IsHandleCreated && f.Visible && BoxText(f).Contains("【30】")); }
                catch (InvalidOperationException) { } // another test's form opened meanwhile
            }
            Assert.NotNull(box);
            // The text also states the current total of 20.
            Assert.Contains("【20】", BoxText(box));
            box.Invoke(new Action(box.Close));
            Assert.True(thread.Join(10000));
            Assert.False(result);
            Assert.Equal(20L, LoggedIn(5)["totalintegral"]);
        }

        [Fact]
        public void Integraladd_adds_and_stores_the_total()
        {
            new UserList();
            Sql("insert into user_list (myid, totalintegral) values (@0, @1)", 5, 100);
            LoggedIn(5).integraladd(25);
            Assert.Equal(125L, LoggedIn(5)["totalintegral"]);
        }

        [Fact]
        public void PlayerList_numbers_its_rows_from_1()
        {
            var list = new PlayerList();
            // id is left null; PlayerList fills it in, numbering from 1.
            list.Table.Rows.Add(null, "a");
            list.Table.Rows.Add(null, "b");
            Assert.Equal(new[] { 1, 2 }, list.Table.Rows.Cast<System.Data.DataRow>().Select(r => (int)r["id"]));
        }
    }
}
