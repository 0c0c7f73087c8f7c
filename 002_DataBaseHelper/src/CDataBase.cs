/*
 * Defines table wrappers over a SQLite helper, with each subclass giving its column list through a
 * createtable override and, in some cases, indexes built in its constructor. Every DataBase
 * constructor points the helper at database.dll in the application startup folder and, when a
 * table name is given, runs createtable().submit(), so the override supplies the schema during
 * base construction. PlayerList instead builds an in-memory DataTable with typed columns. UserList
 * changes the totalintegral value held in the instance and writes it back through a second
 * UserList filtered on myid.
 */
using System;
using System.Windows.Forms;
using Phosphor.Dal5;

namespace DataBaseHelper
{
    /// <summary>
    /// 数据库基类
    /// </summary>
    public class DataBase : SqlLiteHelper
    {
        /// <summary>
        /// The one-argument constructor chains to the two-argument one with a fixed password, and
        /// only after the table has been created does it set myid to 0 through keyvalue.
        /// </summary>
        public DataBase(string tablename)
            : this(tablename, "<database-password>")
        {
            keyvalue("myid", 0);
        }

        /// <summary>
        /// Because createtable is virtual and called here, the subclass override runs before the
        /// subclass constructor body; the overrides shown only call inherited members and read
        /// tablename. A null or empty name skips table creation entirely.
        /// </summary>
        public DataBase(string tablename,string password)
            : base(Application.StartupPath + @"\database.dll", password, tablename)
        {
            if (!string.IsNullOrEmpty(tablename)) createtable().submit();
        }

        /// <summary>
        /// 若不存在,创建数据库
        /// </summary>
        public override SqlHelper createDataBase()
        {
            // The base creation runs only when no file exists at dbpath, so an existing database
            // file is left untouched.
            if (!System.IO.File.Exists(dbpath))
            {
                base.createDataBase();
            }

            return this;
        }
    }
    /// <summary>
    /// 文章列表
    /// </summary>
    public class ArticleList:DataBase
    {
        public ArticleList():base("article_list")
        {
            // The index sorts by myid ascending and then by id descending.
            createIndex(@"myid_id",@"myid asc,id desc").submit();

            // Gives the instance a default title once the table and index exist.
            this["title"]= "未命名";
        }

        public override SqlHelper createtable()
        {
            createtable(@"id integer primary key,"+
                @"title,matter,declaimer,language,myid integer,integral integer default 0,sync integer default 0,"+
                @"syncid integer default 0,qurview integer default 0,playerlistid integer default 0,"+
                @"playerlistposition integer default 0,date integer,time integer");

            return this;
        }
    }
    /// <summary>
    /// 软件配置
    /// </summary>
    public class SoftConfig : DataBase
    {
        public SoftConfig() : base("softconfig") { }

        public override SqlHelper createtable()
        {
            createtable(@"myid integer,account,password,autologin,fontsize,fontfamily,fontstyle,forecolor,backcolor,loopread,sidebar,autoupdate default 1");

            return this;
        }
    }
    /// <summary>
    /// 文章音频
    /// </summary>
    public class PlayerList : DataTableHelper
    {
        public PlayerList() : base("article_player_list"){ }

        public override SqlHelper createtable()
        {
            // Each call replaces Table with a new DataTable named after tablename, so any rows
            // held in the earlier table are no longer reachable through Table.
            Table = new System.Data.DataTable(tablename);
            System.Data.DataColumn dc;

            // With a seed of 1 and the default step of 1, rows added without an id receive 1, 2, 3
            // and so on.
            dc = new System.Data.DataColumn("id", System.Type.GetType("System.Int32"));
            dc.AutoIncrement = true;
            dc.AutoIncrementSeed = 1;
            Table.Columns.Add(dc);
            Table.Columns.Add("matter", System.Type.GetType("System.String"));
            Table.Columns.Add("downurl", System.Type.GetType("System.String"));
            Table.Columns.Add("filename", System.Type.GetType("System.String"));
            Table.Columns.Add("isdown", System.Type.GetType("System.Int32"));
            Table.Columns.Add("startpoint", System.Type.GetType("System.Int32"));
            Table.Columns.Add("length", System.Type.GetType("System.Int32"));
            Table.Columns.Add("size", System.Type.GetType("System.Int32"));
            Table.Columns.Add("time", System.Type.GetType("System.Double"));
            Table.Columns.Add("state", System.Type.GetType("System.Int32"));

            return this;
        }
    }
    /// <summary>
    /// 用户列表
    /// </summary>
    public class UserList : DataBase
    {
        public UserList() : base("user_list")
        {
            // These are two separate single-column indexes, one on myid and one on account, rather
            // than one combined index.
            createIndex("myid", "myid").submit();
            createIndex("account", "account").submit();
        }

        public override SqlHelper createtable()
        {
            createtable(@"myid integer,account,password,nickname,realname,avatar,"+
                @"totalintegral integer default 0,removedeclaration integer default 0," +
                @"closesiderbar integer default 0,readpunctuation integer default 0,makelrc integer default 0,hardwareid,"+
                @"autologin,loginnum integer default 0,lastlogindt,date integer default 0,time integer default 0");

            return this;
        }

        /// <summary>
        /// 用户登录 --登录
        /// </summary>
        public void login()
        {
            if (!select().where("myid=" + this["myid"]).first_rows)
            {
            }
        }

        /// <summary>
        /// 积分使用
        /// </summary>
        public bool integraluse(int integral)
        {
            // For example, with totalintegral "50" and integral 80, 50 < 80, so the message is
            // shown and false is returned with nothing changed. With integral 30, the value
            // becomes "20" and is written back.
            if (Convert.ToInt32(this["totalintegral"]) < integral)
            {
                MessageBox.Show("您可用积分【" + this["totalintegral"] + "】积分，" +
                    "不能完成本次【" + integral + "】积分的要求，请通过做任务来获取积分");

                return false;
            }

            // The value is held as a string, so it is converted to int, reduced, and converted
            // back before the update reads it.
            this["totalintegral"] = Convert.ToString(Convert.ToInt32(this["totalintegral"]) - integral);

            // A fresh UserList sets only totalintegral and its own myid, so the update writes those
            // columns alone and not the other values held by this instance.
            UserList ul = new UserList();
            ul.keyvalue("myid", this["myid"]);
            ul.keyvalue("totalintegral",this["totalintegral"]);
            ul.update().where("myid=" + this["myid"]).submit();

            return true;
        }
        /// <summary>
        /// 积分增加 --任务
        /// </summary>
        public void integraladd(int integral)
        {
            // This path has no lower-bound check. For example, "20" plus 15 becomes "35", which is
            // then written through the same fresh-instance update used by integraluse.
            this["totalintegral"] =Convert.ToString(Convert.ToInt32(this["totalintegral"])+integral);

            UserList ul = new UserList();
            ul.keyvalue("myid", this["myid"]);
            ul.keyvalue("totalintegral", this["totalintegral"]);
            ul.update().where("myid=" + this["myid"]).submit();
        }
    }
    /// <summary>
    /// 任务链接 --记录打开的链接时间
    /// </summary>
    public class LinkTaskList:DataBase
    {
        public LinkTaskList() : base("link_task_list")
        {
            // The index name is the table name with "myid" appended.
            createIndex(tablename + "myid", "myid").submit();
        }

        public override SqlHelper createtable()
        {
            createtable("id integer primary key,myid integer,"+
                "href,date integer,time integer");

            return this;
        }
    }
    /// <summary>
    /// 文章章节列表
    /// </summary>
    public class ArticleChapterList:DataBase
    {
        public ArticleChapterList() : base("article_chapter_list") { }

        public override SqlHelper createtable()
        {
            createtable("id integer primary key,"+
                "articleid integer,matter");

            return this;
        }
    }
    /// <summary>
    /// 文章分页
    /// </summary>
    public class ArticlePagination : DataBase
    {
        public ArticlePagination() : base("article_pagination") { }

        public override SqlHelper createtable()
        {
            createtable("id integer primary key,"+
                "articleid integer,guid,title varchar(100),myid integer,page integer,time integer");

            return this;
        }
    }
    /// <summary>
    /// 积分记录
    /// </summary>
    public class IntegralRecordList:DataBase
    {
        public IntegralRecordList() : base("integral_record_list") { }

        public override SqlHelper createtable()
        {
            createtable("id integer primary key,"+
                "myid integer,income integer default 0,outlay integer default 0,typeid integer default 0,remark,date integer,time integer");

            // No submit follows this call here. The DataBase constructor calls submit on the value
            // that createtable returns.
            createIndex(tablename + "myidid",@"myid asc,id desc");

            return this;
        }
    }
}
