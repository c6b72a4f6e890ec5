/*
 * Wraps one MySQL connection and hands out table objects that load a query into a DataTable bound
 * to a BindingSource, then write edits back through generated insert, update and delete commands.
 * MySqlSessionConnection builds the connection from the account's server and database plus the
 * configured user and password. SqlDataTableExecute returns a query-backed object, or a do-nothing
 * default when the connection field is null. ReloadData must run before Update or Delete, because
 * those use the adapter and commands it creates. A transaction from BeginTransaction can be passed
 * to the writes so they commit together.
 */
using MySql.Data.MySqlClient;
using System;
using System.Data;
using System.Windows.Forms;

namespace WaitingSystem.SQLData
{
    public interface IMySqlDataTableExecute
    {
        void ReloadData();
        int Update(MySqlTransaction transaction);
        int Insert(DataTable dt, bool ShouldReload, MySqlTransaction transaction);
        int Delete(int Index, bool ShouldReload, MySqlTransaction transaction);
        void Reject();
        bool HasChanged();
        BindingSource BindingSource { get; }
    }

    /// <summary>
    /// Every write returns -1, HasChanged is false and BindingSource is null, so callers must
    /// handle a null binding source.
    /// </summary>
    public class MySqlDataTableExecuteDefault : IMySqlDataTableExecute
    {
        public MySqlDataTableExecuteDefault() { }
        public void ReloadData() { }
        public int Update(MySqlTransaction transaction)
        {
            return -1;
        }
        public int Insert(DataTable dt, bool ShouldReload, MySqlTransaction transaction)
        {
            return -1;
        }
        public int Delete(int Index, bool ShouldReload, MySqlTransaction transaction)
        {
            return -1;
        }
        public void Reject() { }
        public bool HasChanged() { return false; }

        public BindingSource BindingSource { get { return null; } }
    }

    /// <summary>
    /// Each ReloadData replaces the adapter and the table, while dataSet and bindingSource remain
    /// the same objects, so existing bindings keep working.
    /// </summary>
    class MySqlDataTableExecuteQuery : IMySqlDataTableExecute
    {
        private string MySqlQuery;
        private MySqlConnection connection;
        private MySqlDataAdapter dataAdapter;
        private DataSet dataSet = new DataSet();
        private DataTable dataTable = new DataTable();
        private BindingSource bindingSource = new BindingSource();

        public MySqlDataTableExecuteQuery(string MySqlQuery, MySqlConnection connection)
        {
            this.connection = connection;
            this.MySqlQuery = MySqlQuery;
        }

        public void ReloadData()
        {
            // Initialize
            dataSet.Tables.Clear();
            // The old table is removed from dataSet first, so dataSet holds only the current
            // table, which Reject and HasChanged inspect.
            dataTable = new DataTable();

            dataAdapter = new MySqlDataAdapter(MySqlQuery, connection);
            dataSet.Tables.Add(dataTable);
            try
            {
                dataAdapter.Fill(dataTable);

                bindingSource.DataSource = dataTable;

                // 셀 업데이트 쿼리 구축
                MySqlCommandBuilder cb = new MySqlCommandBuilder(dataAdapter);
                // The commands are derived from the SELECT text, so the query must be one the
                // command builder can derive them from; if it is not, the exception is rethrown
                // below.
                dataAdapter.InsertCommand = cb.GetInsertCommand();
                dataAdapter.UpdateCommand = cb.GetUpdateCommand();
                dataAdapter.DeleteCommand = cb.GetDeleteCommand();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // The exception is logged and then rethrown, so callers of SqlDataTableExecute see
                // load failures.
                throw;
            }
        }

        public int Update(MySqlTransaction transaction)
        {
            // If the adapter throws, the method returns -1 and the error goes only to the console.
            int result = -1;
            // 커밋되지 않은 읽기 수정
            bindingSource.EndEdit();
            try
            {
                // 트랜잭션 삽입
                if (transaction != null)
                {
                    // With a null transaction this block is skipped, and the commands fetched in
                    // ReloadData stay outside any transaction.
                    dataAdapter.InsertCommand.Transaction = transaction;
                    dataAdapter.UpdateCommand.Transaction = transaction;
                    dataAdapter.DeleteCommand.Transaction = transaction;
                }

                DataTable dataTable = bindingSource.DataSource as DataTable;
                // Returns the number of rows written; for example, one edited row plus one deleted
                // row gives 2.
                result = dataAdapter.Update(dataTable);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        public int Insert(DataTable dt, bool ShouldReload, MySqlTransaction transaction)
        {
            // 커밋되지 않은 읽기 수정
            bindingSource.EndEdit();

            // A separate adapter on the same query writes dt, leaving this object's adapter and
            // bound table untouched. Rows that Fill loads arrive unchanged, so Update writes only
            // the changes dt already carried.
            var dataAdapter = new MySqlDataAdapter(MySqlQuery, connection);
            dataAdapter.Fill(dt);

            // 셀 업데이트 쿼리 구축
            MySqlCommandBuilder cb = new MySqlCommandBuilder(dataAdapter);
            dataAdapter.InsertCommand = cb.GetInsertCommand();
            dataAdapter.UpdateCommand = cb.GetUpdateCommand();
            dataAdapter.DeleteCommand = cb.GetDeleteCommand();

            // 트랜잭션 삽입
            dataAdapter.InsertCommand.Transaction = transaction;
            dataAdapter.UpdateCommand.Transaction = transaction;
            dataAdapter.DeleteCommand.Transaction = transaction;

            // There is no try/catch here, so unlike Update and Delete, failures reach the caller.
            int result = dataAdapter.Update(dt);

            if (ShouldReload == true)
            {
                // Reloading fetches the table again so the inserted rows appear in the bound view.
                ReloadData();
            }
            return result;
        }

        public int Delete(int Index, bool ShouldReload, MySqlTransaction transaction)
        {
            int result = -1;
            try
            {
                // Remove row
                (bindingSource.DataSource as DataTable).Rows[Index].Delete();

                // Update
                result = Update(transaction);
                if (ShouldReload == true)
                {
                    ReloadData();
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        public void Reject()
        {
            // Discards unsaved edits in the current table; rows written by a successful Update are
            // already accepted, so they are not reverted.
            dataSet.RejectChanges();
        }

        public bool HasChanged()
        {
            // True while the current table holds any added, modified or deleted row that has not
            // been written.
            return dataSet.HasChanges();
        }

        public BindingSource BindingSource { get { return bindingSource; } }
    }

    public class MySqlSessionConnection
    {
        MySqlConnection connection = null;
        public MySqlSessionConnection(Session.SessionAccount account)
        {
            // Uid and Pwd come from the SERVER config section, with fallback values. Connect
            // Timeout=5 makes Open give up after five seconds if the server does not answer.
            string Source = string.Format("Server={0};Database={1};Uid={2};Pwd={3};Charset=utf8;Connect Timeout=5;", account.Ip, account.Database, Food_Client.ConfigHelper.ReadValue("SERVER", "Uid", "root"), Food_Client.ConfigHelper.ReadValue("SERVER", "Pwd", "YOUR_DB_PASSWORD"));
            connection = new MySqlConnection(Source);
        }

        public void Open()
        {
            // Open and Close check State first, so repeated calls skip the driver call.
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }
        }

        public void Close()
        {
            if (connection.State != ConnectionState.Closed)
            {
                connection.Close();
            }
        }

        public MySqlConnection Connection
        {
            get
            {
                return connection;
            }
        }

        public bool IsOpen
        {
            get
            {
                return connection.State == ConnectionState.Open;
            }
        }

        public MySqlTransaction BeginTransaction()
        {
            // The connection must already be open.
            return connection.BeginTransaction();
        }

        public IMySqlDataTableExecute SqlDataTableExecute(string MySqlQuery)
        {
            return SqlDataTableExecute(MySqlQuery, true);
        }

        public IMySqlDataTableExecute SqlDataTableExecute(string MySqlQuery, bool ShouldReload)
        {
            IMySqlDataTableExecute result = new MySqlDataTableExecuteDefault();
            if (connection != null)
            {
                result = new MySqlDataTableExecuteQuery(MySqlQuery, connection);
                if (ShouldReload == true)
                {
                    result.ReloadData();
                }
            }
            return result;
        }

        public System.Threading.Tasks.Task<IMySqlDataTableExecute> AsyncSqlDataTableExecute(string MySqlQuery)
        {
            IMySqlDataTableExecute result = new MySqlDataTableExecuteDefault();
            // The load runs on a thread-pool thread, so binding the result to controls may need
            // marshalling back to the UI thread, as CrossThreadWorkHelper does. An exception
            // thrown by ReloadData surfaces through the Task.
            return System.Threading.Tasks.Task<IMySqlDataTableExecute>.Factory.StartNew(
                () =>
                {
                    if (connection != null)
                    {
                        result = new MySqlDataTableExecuteQuery(MySqlQuery, connection);
                        result.ReloadData();
                    }

                    return result;
                }
            );
        }
    }
}
