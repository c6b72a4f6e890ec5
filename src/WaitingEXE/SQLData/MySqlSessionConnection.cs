/*
 * Wraps one MySqlConnection built from the session account's server and database plus credentials
 * read from config.ini, and hands out table executors bound to it. Open and Close act only when
 * the state differs, so repeated calls do nothing extra. The executor factories give a do-nothing
 * executor when the connection is null, otherwise a query-backed one. BeginTransaction expects
 * Open to have been called first.
 */
using MySql.Data.MySqlClient;
using System.Threading.Tasks;
using System.Threading;
using WaitingEXE.Session;
using System.Data;
using WaitingSystem.SQLData;

namespace WaitingEXE.SQLData
{
    public class MySqlSessionConnection
    {
        private MySqlConnection connection;
        public MySqlSessionConnection(SessionAccount account)
        {
            // Connect Timeout limits a connection attempt to five seconds and default command
            // timeout limits each command to ten; Uid and Pwd come from the SERVER section with
            // built-in defaults.
            string strConn = $"Server={account.Ip};Database={account.Database};Uid={Food_Client.ConfigHelper.ReadValue("SERVER", "Uid", "root")};Pwd={Food_Client.ConfigHelper.ReadValue("SERVER", "Pwd", "DB_PASSWORD")};Charset=utf8;Connect Timeout=5;default command timeout=10;";
            connection = new MySqlConnection(strConn);
        }

        public void Open ()
        {
            if (this.connection.State != ConnectionState.Open)
                this.connection.Open();
        }

        public void Close()
        {
            if (this.connection.State != ConnectionState.Closed)
                this.connection.Close();
        }

        public MySqlConnection Connection
        {
            get { return connection; }
        }

        public bool IsOpen
        {
            get { return (this.connection.State == ConnectionState.Open); }
        }

        // 데이터베이스 반영 트랜잭션(Transaction)을 생성
        public MySqlTransaction BeginTransaction()
        {
            return connection.BeginTransaction();
        }

        // 지정한 쿼리를 실행하여 데이터셋 객체를 반환
        public IMySqlDataTableExecute SqlDataTableExecute(string MySqlQuery)
        {
            return SqlDataTableExecute(MySqlQuery, true); // Overloading
        }

        // 지정한 쿼리를 실행하여 데이터셋 객체를 반환
        public IMySqlDataTableExecute SqlDataTableExecute(string MySqlQuery, bool ShouldReload)
        {
            IMySqlDataTableExecute RetTable = new MySqlDataTableExecuteDefault(); // 기본 반환
            if (this.connection != null)
            {
                RetTable = new MySqlDataTableExecuteQuery(MySqlQuery, this.connection);
                if(ShouldReload)
                {
                    // With ShouldReload false the executor holds no rows and no adapter until the
                    // caller runs ReloadData.
                    RetTable.ReloadData();
                }

            }
            return RetTable;
        }

        public Task<IMySqlDataTableExecute> AsyncSqlDataTableExecute(string MySqlQuery)
        {
            IMySqlDataTableExecute result = new MySqlDataTableExecuteDefault();
            // ReloadData runs inside a task, so the BindingSource is filled off the UI thread and
            // needs marshalling before a control binds it; an exception rethrown by ReloadData
            // faults the returned task.
            return Task.Factory.StartNew(() =>
            {
                if (this.connection != null)
                {
                    result = new MySqlDataTableExecuteQuery(MySqlQuery, this.connection);
                    result.ReloadData();
                }
                return result;
            });
        }
    }
}
