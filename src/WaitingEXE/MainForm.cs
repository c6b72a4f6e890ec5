/*
 * Shows the logged-in store's waiting table in a grid and writes edits back.
 * SessionCenter.Shared.Account must be set before construction, because both the connection field
 * and the window title read it. Load runs an asynchronous SELECT, and its result replaces the
 * placeholder in waiting. The save button then pushes that same object's changes inside one
 * transaction.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using WaitingEXE.Session;
using WaitingEXE.SQLData;

namespace WaitingEXE
{
    // 대기 목록 화면
    public class MainForm : Form
    {
        private MySqlSessionConnection connection = new MySqlSessionConnection(SessionCenter.Shared.Account);
        /// <summary>
        /// Placeholder until the load continuation assigns the queried table; Save_Click works on
        /// whichever object is here when it is clicked.
        /// </summary>
        private WaitingSystem.SQLData.IMySqlDataTableExecute waiting = new MySqlDataTableExecuteDefault();
        private DataGridView grid = new DataGridView();

        public MainForm()
        {
            Text = SessionCenter.Shared.Account.Company;

            grid.Dock = DockStyle.Fill;
            grid.DoubleBuffered(true);

            Button save = new Button();
            save.Text = "저장";
            save.Dock = DockStyle.Bottom;
            save.Click += Save_Click;

            // The grid is added before the button, so the Fill grid takes only the space the
            // bottom-docked button leaves.
            Controls.Add(grid);
            Controls.Add(save);
            Load += MainForm_Load;
        }

        // 별도의 Task에서 대기 목록을 읽고, UI Thread에서 그리드에 바인딩
        private void MainForm_Load(object sender, EventArgs e)
        {
            connection.AsyncSqlDataTableExecute("SELECT * FROM waiting").ContinueWith(task =>
            {
                waiting = task.Result;
                CrossThreadWorkHelper<DataGridView>.CrossThreadWorker(grid, waiting.BindingSource, (control, bindingSource) =>
                {
                    control.DataSource = bindingSource;
                });
            });
        }

        // 수정 내용을 트랜잭션으로 반영, 실패하면 되돌린다
        private void Save_Click(object sender, EventArgs e)
        {
            connection.Open();
            MySqlTransaction transaction = connection.BeginTransaction();
            // A non-negative count commits, including zero; only a negative result rolls back.
            if (waiting.Update(transaction) >= 0)
            {
                transaction.Commit();
            }
            else
            {
                transaction.Rollback();
            }
            connection.Close();
        }
    }
}
