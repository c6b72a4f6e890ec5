/*
 * Tests the data object returned by a session connection: loading a table, detecting and rejecting
 * edits, and updating, inserting and deleting rows inside transactions. xUnit builds a new
 * instance for every test, so the connection field reseeds store D1 each time and every test
 * starts from the same two rows. Save opens the connection, begins a transaction, runs the given
 * work, commits, closes and returns the work's count. Table reaches the DataTable behind the
 * BindingSource. The last test uses WaitingSystem's own connection on a separate store and repeats
 * the grid load and update.
 */
using System;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using WaitingSystem.SQLData;
using Xunit;

namespace WaitingEXE.Tests
{
    public class StoreDataTests
    {
        /// <summary>
        /// Runs once per test instance, so every test sees freshly seeded rows.
        /// </summary>
        private readonly SQLData.MySqlSessionConnection connection = new SQLData.MySqlSessionConnection(Db.Login("D1"));

        /// <summary>
        /// Commits whatever the work returns; the tests assert the count themselves.
        /// </summary>
        private int Save(Func<MySqlTransaction, int> work)
        {
            connection.Open();
            MySqlTransaction transaction = connection.BeginTransaction();
            int result = work(transaction);
            transaction.Commit();
            connection.Close();
            return result;
        }

        private static DataTable Table(IMySqlDataTableExecute data)
        {
            return (DataTable)data.BindingSource.DataSource;
        }

        [Fact]
        public void LoadEditAndUpdate()
        {
            IMySqlDataTableExecute data = connection.SqlDataTableExecute("SELECT * FROM waiting");
            Assert.Equal(2, data.BindingSource.Count);
            Assert.False(data.HasChanged());

            // Editing one cell makes HasChanged true, and Update then reports exactly one row
            // written.
            Table(data).Rows[0]["waitnumber"] = "7";
            Assert.True(data.HasChanged());
            Assert.Equal(1, Save(data.Update));
            Assert.Equal("7", Db.Exec("SELECT waitnumber FROM store_D1.waiting WHERE waitingindex = 1"));

            // A query on a table that does not exist throws MySqlException instead of returning an
            // empty object.
            Assert.ThrowsAny<MySqlException>(() => connection.SqlDataTableExecute("SELECT * FROM missing"));
        }

        [Fact]
        public void InsertAndDelete()
        {
            IMySqlDataTableExecute data = connection.SqlDataTableExecute("SELECT * FROM waiting");
            // Clone copies the schema without rows. The null first value leaves the first column
            // empty while the other two fill the next columns.
            DataTable added = Table(data).Clone();
            added.Rows.Add(null, "01055556666", "3");
            // The insert returns 1, and the bound count goes from 2 to 3, so the added row also
            // appears in the loaded table.
            Assert.Equal(1, Save(transaction => data.Insert(added, true, transaction)));
            Assert.Equal(3, data.BindingSource.Count);

            // Deleting bound row 0 removes it from the BindingSource and removes the database row
            // with waitingindex 1.
            Assert.Equal(1, Save(transaction => data.Delete(0, true, transaction)));
            Assert.Equal(2, data.BindingSource.Count);
            Assert.Equal(0L, Db.Exec("SELECT COUNT(*) FROM store_D1.waiting WHERE waitingindex = 1"));
        }

        [Fact]
        public void RejectUnsavedEdit()
        {
            IMySqlDataTableExecute data = connection.SqlDataTableExecute("SELECT * FROM waiting");
            Table(data).Rows[0]["waitnumber"] = "7";
            // Reject drops the pending edit, so the cell reads its stored value "1" again. A row
            // added afterwards counts as a change.
            data.Reject();
            Assert.False(data.HasChanged());
            Assert.Equal("1", Table(data).Rows[0]["waitnumber"]);

            Table(data).Rows.Add(null, "01055556666", "3");
            Assert.True(data.HasChanged());
        }

        // WaitingSystem 파트의 연결: 작업 Thread에서 읽어 그리드에 바인딩한 뒤 수정 내용 반영
        [Fact]
        public void WaitingSystemLoadIntoGridAndUpdate()
        {
            // Uses its own store D2 so that its update cannot touch D1's rows.
            Db.Store("D2");
            WaitingSystem.SQLData.MySqlSessionConnection waitingSystemConnection =
                new WaitingSystem.SQLData.MySqlSessionConnection(WaitingSystem.Session.SessionAuth.Auth(Db.Ip, "agent_admincenter", "admin", "secret", "D2", "1"));
            using (Form form = new Form())
            {
                DataGridView grid = new DataGridView();
                form.Controls.Add(grid);
                form.Show();
                Task<IMySqlDataTableExecute> load = waitingSystemConnection.AsyncSqlDataTableExecute("SELECT * FROM waiting");
                load.ContinueWith(task => WaitingSystem.SQLData.CrossThreadWorkHelper<DataGridView>.CrossThreadWorker(grid, task.Result.BindingSource, (control, bindingSource) =>
                {
                    control.DataSource = bindingSource;
                }));
                for (int i = 0; i < 100 && grid.DataSource == null; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal("01098765432", grid.Rows[1].Cells["waitphonenumber"].Value);

                grid.Rows[1].Cells["waitnumber"].Value = "9";
                waitingSystemConnection.Open();
                MySqlTransaction transaction = waitingSystemConnection.BeginTransaction();
                // The grid is bound to the same BindingSource as load.Result, so the cell edit is
                // the one change Update writes.
                Assert.Equal(1, load.Result.Update(transaction));
                transaction.Commit();
                Assert.Equal("9", Db.Exec("SELECT waitnumber FROM store_D2.waiting WHERE waitingindex = 2"));
            }
        }
    }
}
