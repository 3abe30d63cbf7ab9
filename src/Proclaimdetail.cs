/*
 * Runs SQL text against SQL Server or MySQL databases whose connection strings come from the
 * application configuration. Static helpers look up a connection string by name, using the entry
 * named Connect when given null, and return an opened connection. The instance methods hand that
 * connection to a command or data adapter. Queries fill and return a new DataTable, while
 * non-queries report a Boolean.
 */
using System;

using MySql.Data.MySqlClient;
using System.Data.SqlClient;
using System.Data;
using System.Configuration;

namespace Proclaim.cs
{
    public class Proclaimdetail
    {
        /// <summary>
        /// The cmd, da and daMysql fields hold only the command or adapter from the latest call on
        /// this instance and are overwritten each time.
        /// </summary>
        SqlCommand cmd;
        SqlDataAdapter da;
        DataSet ds;
        MySqlDataAdapter daMysql;

        public static SqlConnection connect()
        {
            // A freshly constructed connection starts closed, so the else branch opens it before
            // it is returned.
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings["Connect"].ConnectionString);
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
            else
            {
                conn.Open();
            }
            return conn;
        }
        public static MySqlConnection connectbyparMysql(string koneksi)
        {
            String connectionName;
            if (koneksi == null)
            {
                connectionName = "Connect";
            }
            else
            {
                connectionName = koneksi;
            }

            // If the name is not in the configuration, the indexer yields null and reading
            // ConnectionString throws a NullReferenceException.
            MySqlConnection conn = new MySqlConnection(ConfigurationManager.ConnectionStrings[connectionName].ConnectionString);
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
            else
            {
                conn.Open();
            }
            return conn;
        }
    

        public static SqlConnection connectbypar(string koneksi)
        {
            String connectionName;
            if(koneksi == null)
            {
                connectionName = "Connect";
            }
            else
            {
                connectionName = koneksi;
            }

            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[connectionName].ConnectionString);
            if (conn.State == ConnectionState.Open)
            {
                conn.Close();
            }
            else
            {
                conn.Open();
            }
            return conn;
        }
        
        public Boolean DMLOpperation(string query)
        {
            cmd = new SqlCommand(query, connect());
            // True only when exactly one row is affected; an update touching 0 or 3 rows returns
            // false.
            if (cmd.ExecuteNonQuery() == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public DataTable SelactAll(string query)
        {
            da = new SqlDataAdapter(query, connect());
            DataTable dt = new DataTable();
            // Fill leaves an already-open connection open after reading.
            da.Fill(dt);
            return dt;
        }

        public DataTable SelactAllByCon(string query,string koneksi)
        {
            da = new SqlDataAdapter(query, connectbypar(koneksi));
            DataTable dt = new DataTable();
            da.Fill(dt);
            return dt;
        }
        public DataTable SelactAllByConMysql(string query, string koneksi)
        {
            daMysql = new MySqlDataAdapter(query, connectbyparMysql(koneksi));
            DataTable dt = new DataTable();
            daMysql.Fill(dt);
            return dt;
        }

        public Boolean SelactAllByConNonQuery(string query, string koneksi)
        {
            cmd = new SqlCommand(query, connectbypar(koneksi));
            // The affected-row count is ignored, so the method returns true whenever the statement
            // runs without throwing.
            cmd.ExecuteNonQuery();
            return true;
        }
        
    }
}
