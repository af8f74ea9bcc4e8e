/*
 * Data access for the site. Every Database call opens its own SQLite connection from the "site"
 * connection string and binds its values as numbered parameters. It then either loads the whole
 * result into a DataTable or runs a statement with no result. Each of the other classes wraps
 * fixed SQL for one table and returns a table, a single row or nothing.
 */
using System.Configuration;
using System.Data;
using Mono.Data.Sqlite;

namespace ZAdmin
{
    /// <summary>
    /// Runs one statement on the site database; values go in as @p0, @p1 … in the order given.
    /// </summary>
    internal static class Database
    {
        private static SqliteCommand command(SqliteConnection connection, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, connection);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            return cmd;
        }

        private static SqliteConnection open()
        {
            SqliteConnection connection = new SqliteConnection(ConfigurationManager.ConnectionStrings["site"].ConnectionString);
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The reader is loaded completely before the connection is disposed, so the returned table
        /// stays usable once it is closed.
        /// </summary>
        public static DataTable Query(string sql, params object[] values)
        {
            using (SqliteConnection connection = open())
            using (SqliteCommand cmd = command(connection, sql, values))
            {
                DataTable table = new DataTable();
                table.Load(cmd.ExecuteReader());
                return table;
            }
        }

        public static DataRow QueryRow(string sql, params object[] values)
        {
            DataTable table = Query(sql, values);
            // Gives null when nothing matches, so callers must check before indexing the row.
            return table.Rows.Count > 0 ? table.Rows[0] : null;
        }

        public static void Execute(string sql, params object[] values)
        {
            using (SqliteConnection connection = open())
            using (SqliteCommand cmd = command(connection, sql, values))
            {
                cmd.ExecuteNonQuery();
            }
        }
    }

    public static class Articles
    {
        public static DataTable GetArticleByID(int id, bool publishedOnly)
        {
            // @p1 = 0 turns off the published check: publishedOnly true passes 1, so only
            // published rows match, while false passes 0 and any row with the id matches.
            return Database.Query("SELECT * FROM articles WHERE id = @p0 AND (published = 1 OR @p1 = 0)", id, publishedOnly ? 1 : 0);
        }

        public static void UpdateArticleReadCount(int id)
        {
            // The increment happens in SQL; an unknown id updates nothing and raises no error.
            Database.Execute("UPDATE articles SET read_count = read_count + 1 WHERE id = @p0", id);
        }

        /// <summary>
        /// Published articles of the given comma-separated columns, newest first; a count of -1
        /// lists them all.
        /// </summary>
        public static DataTable GetArticlesByColumns(string columns, int count)
        {
            // The list loses its spaces and is wrapped in commas, then each row's column_id is
            // looked for as ",id,". For example, "2, 5" becomes ",2,5,", which matches column 5
            // but not 25. SQLite treats LIMIT -1 as no limit.
            return Database.Query("SELECT * FROM articles WHERE published = 1 AND instr(',' || replace(@p0, ' ', '') || ',', ',' || column_id || ',') > 0 ORDER BY date DESC, id DESC LIMIT @p1", columns, count);
        }
    }

    public static class RolesLogins
    {
        public static DataTable GetUser(string username)
        {
            return Database.Query("SELECT username, first, last FROM users WHERE username = @p0", username);
        }
    }

    public static class Columns
    {
        public static DataRow GetColumnByID(int id)
        {
            return Database.QueryRow("SELECT * FROM columns WHERE id = @p0", id);
        }
    }

    public static class Contacts
    {
        public static DataTable GetContacts()
        {
            return Database.Query("SELECT * FROM contacts ORDER BY id");
        }

        public static DataRow GetContactFormData()
        {
            // Without ORDER BY, which row is returned is not fixed; an empty table gives null.
            return Database.QueryRow("SELECT * FROM contact_form LIMIT 1");
        }

        public static DataRow GetCategoryByID(int id)
        {
            return Database.QueryRow("SELECT * FROM contact_categories WHERE id = @p0", id);
        }
    }

    public static class Configuration
    {
        public static DataTable GetConfiguration()
        {
            // Ordering by rowid returns rows in the order they were inserted.
            return Database.Query("SELECT key, value FROM configuration ORDER BY rowid");
        }

        public static DataTable GetConfigurationValue(string key)
        {
            return Database.Query("SELECT key, value FROM configuration WHERE key = @p0 ORDER BY rowid", key);
        }
    }

    public static class Pages
    {
        public static DataTable GetPageByID(string id)
        {
            return Database.Query("SELECT * FROM pages WHERE id = @p0", id);
        }
    }

    public static class CustomPages
    {
        public static DataTable GetPageByID(int id)
        {
            return Database.Query("SELECT * FROM custom_pages WHERE id = @p0", id);
        }
    }

    public static class WebUsersGroups
    {
        public static DataRow GetUser(string username, string password)
        {
            // Null unless one row matches both the username and the password.
            return Database.QueryRow("SELECT * FROM web_users WHERE username = @p0 AND password = @p1", username, password);
        }
    }

    public static class News
    {
        public static DataTable GetNewsByID(int id)
        {
            return Database.Query("SELECT * FROM news WHERE id = @p0", id);
        }
    }
}
