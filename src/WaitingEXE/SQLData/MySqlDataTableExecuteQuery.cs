using System;
using System.Data;
using System.Windows.Forms;
using WaitingSystem.SQLData;

using MySql.Data.MySqlClient;

namespace WaitingEXE.SQLData
{
    internal class MySqlDataTableExecuteQuery : IMySqlDataTableExecute
    {
        private string? MySqlQuery;
        private MySqlConnection? connection;
        private MySqlDataAdapter? dataAdapter;

        // 데이터 테이블을 담는 데이터셋
        private DataSet dataSet = new DataSet();

        // 데이터
        private DataTable dataTable = new DataTable();

        // 바인딩 오브젝트, 데이터를 바인딩 할 때 사용. dataTable 객체를 바인딩
        private BindingSource bindingSource = new BindingSource();

        // 생성자, 조회에 사용할 Query와 커넥션을 입력 받는다.
        public MySqlDataTableExecuteQuery(string MySqlQuery, MySqlConnection connection)
        {
            this.connection = connection;
            this.MySqlQuery = MySqlQuery;
        }

        // 새로고침 기능
        public void ReloadData()
        {
            // 데이터셋에 존재하는 테이블 제거
            dataSet.Tables.Clear();

            // 데이터 테이블 새 객체 할당
            dataTable = new DataTable();

            // 데이터 어뎁터 새 객체 할당, 지정된 쿼리와 커넥션을 사용하여 어답터 초기화
            dataAdapter = new MySqlDataAdapter(MySqlQuery, connection);
            dataSet.Tables.Add(dataTable);
            try
            {
                // DB 정보를 DataTable에 채우고
                dataAdapter.Fill(dataTable);
                // 생성된 DataTable을 BindingSource에 바인딩
                bindingSource.DataSource = dataTable;

                MySqlCommandBuilder sqlbuilder = new MySqlCommandBuilder(dataAdapter);
                dataAdapter.InsertCommand = sqlbuilder.GetInsertCommand();
                dataAdapter.UpdateCommand = sqlbuilder.GetUpdateCommand();
                dataAdapter.DeleteCommand = sqlbuilder.GetDeleteCommand();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
        }

        // Update 기능
        public int Update(MySqlTransaction? transaction)
        {
            int result = -1;

            // 변경된 데이터를 MySQL에 반영하기 위해, 데이터 바인딩 UI(Control)이 가지고 있는 CurrencyManager 의 EndCurrentEdit 명령을 대신 수행함
            bindingSource.EndEdit();

            try
            {
                if (transaction != null)
                {
                    // 각 명령에 트랜잭션 할당하여 트랜잭션 수행
                    dataAdapter.InsertCommand.Transaction = transaction;
                    dataAdapter.UpdateCommand.Transaction = transaction;
                    dataAdapter.DeleteCommand.Transaction = transaction;
                }
   
                // DataSource로 등록 되어 있는 테이블을 불러와서 함수를 수행
                // 이 함수를 통해 유무에 따라 수정, 생성, 제거 쿼리를 내부적으로 선택하고 수행
                // result는 수정된 행들의 수를 의미
                DataTable? dt = bindingSource.DataSource as System.Data.DataTable;
                result = dataAdapter.Update(dt);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            
            return result;
        }

        // Insert 기능
        public int Insert(DataTable dt, bool ShouldReload, MySqlTransaction? transaction)
        {
            // 변경된 데이터를 MySQL에 반영하기 위해, 데이터 바인딩 UI(Control)이 가지고 있는 CurrencyManager 의 EndCurrentEdit 명령을 대신 수행함
            bindingSource.EndEdit();

            // 지정된 쿼리와 커넥션으로 어댑터 생성
            MySqlDataAdapter dataAdapter = new MySqlDataAdapter(MySqlQuery, connection);

            // 테이블을 채우고 명령을 생성한 뒤, 입력받은 트랜잭션을 각 명령에 할당
            dataAdapter.Fill(dt);
            MySqlCommandBuilder sqlbuilder = new MySqlCommandBuilder(dataAdapter);
            dataAdapter.InsertCommand = sqlbuilder.GetInsertCommand();
            dataAdapter.UpdateCommand = sqlbuilder.GetUpdateCommand();
            dataAdapter.DeleteCommand = sqlbuilder.GetDeleteCommand();
            dataAdapter.InsertCommand.Transaction = transaction;
            dataAdapter.UpdateCommand.Transaction = transaction;
            dataAdapter.DeleteCommand.Transaction = transaction;

            // 입력받은 테이블로 Update를 수행하여 변경된 정보를 반영
            int ret = dataAdapter.Update(dt);
            if(ShouldReload)
            {
                ReloadData();
            }
            return ret;
        }

        // Delete 기능
        public int Delete(int Index, bool ShouldReload, MySqlTransaction? transaction)
        {
            int result = -1;
            try
            {
                // 바인딩 되어 있는 데이터 테이블에서 Index 행을 제거한 후, Update 메서드로 반영한 결과를 반환
               (this.bindingSource.DataSource as DataTable).Rows[Index].Delete();
               result = this.Update(transaction);

                if(ShouldReload)
                {
                    this.ReloadData();
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return result;
        }

        // 입력 내용 취소 (아직 Update 메서드를 통해 DB에 반영되지 않은 상태여야 한다)
        public void Reject()
        {
                // 데이터 셋의 변경 내용 취소
                dataSet.RejectChanges();
        }

        // Dirty or Clean 상태를 체크
        public bool HasChanged()
        {
            return dataSet.HasChanges();
        }


        // 바인딩 속성, 데이터를 갱신하면 BindingSource도 갱신. 그럼 바인딩 해둔 UI Control이 모두 변경됨. (bindingSource 참고, 얘가 DataSource의 인스턴스를 가진다)
        public BindingSource? BindingSource
        {
            get { return bindingSource; }
        }
    }
}
