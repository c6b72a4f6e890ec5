/*
 * Do-nothing IMySqlDataTableExecute that MySqlSessionConnection returns when it has no connection:
 * writes report -1, HasChanged is false and BindingSource is null.
 */
using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
using WaitingSystem.SQLData;

namespace WaitingEXE.SQLData
{
    public class MySqlDataTableExecuteDefault : IMySqlDataTableExecute
    {
        public void ReloadData()
        {
        }

        public int Update(MySqlTransaction? transaction)
        {
            // -1 tells the caller that no rows were written, which a real count of zero could not
            // express.
            return -1;
        }

        public int Insert(DataTable dt, bool ShouldReload, MySqlTransaction? transaction)
        {
            return -1;
        }

        public int Delete(int Index, bool ShouldReload, MySqlTransaction? transaction)
        {
            return -1;
        }

        public void Reject()
        {
        }

        public bool HasChanged()
        {
            return false;
        }

        public BindingSource? BindingSource
        {
            get { return null; }
        }
    }
}
