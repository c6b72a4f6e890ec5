/*
 * Checks the admin database for a client version newer than the given revision and dated at or
 * before the given time. UpdateIfNeeded returns true and fills info from the matching row with the
 * highest NO. Otherwise it returns false, and info keeps its -1 and empty defaults.
 */
using MySql.Data.MySqlClient;
using System;

namespace WaitingSystem.Session
{
    public class SessionVersionInfo
    {
        public int No { get { return mNo; } set { mNo = value; } }
        public string Datetime { get { return mDatetime; } set { mDatetime = value; } }
        public int Version { get { return mVersion; } set { mVersion = value; } }
        public string Comment { get { return mComment; } set { mComment = value; } }

        /// <summary>
        /// -1 and "" mean that no version row was found.
        /// </summary>
        private int mNo = -1;
        private string mDatetime = "";
        private int mVersion = -1;
        private string mComment = "";
    }

    public class SessionVersion
    {
        public static bool UpdateIfNeeded(string Datetime, int Revision, out SessionVersionInfo info)
        {
            info = new SessionVersionInfo();

            bool result = false;
            MySqlConnection conn = new MySqlConnection("Server=" + Food_Client.ConfigHelper.ReadValue("SERVER", "Ip", "203.0.113.10") + ";Database=agent_admincenter;Uid=" + Food_Client.ConfigHelper.ReadValue("SERVER", "Uid", "root") + ";Pwd=" + Food_Client.ConfigHelper.ReadValue("SERVER", "Pwd", "YOUR_DB_PASSWORD") + ";");

            // Open sits outside the try, so a connection failure throws to the caller instead of
            // returning false.
            conn.Open();
            try
            {
                string query = "SELECT NO, DATETIME, APPVERSION, COMMENT FROM food_client_version " +
                    "WHERE DATETIME <= @DATETIME AND APPVERSION > @APPVERSION ORDER BY NO DESC";
                MySqlCommand command = new MySqlCommand(query, conn);

                command.Parameters.Add(new MySqlParameter("DATETIME", Datetime));
                command.Parameters.Add(new MySqlParameter("APPVERSION", Revision));
                MySqlDataReader dataReader = command.ExecuteReader();
                if (dataReader.Read())
                {
                    info.No = dataReader.GetInt32("NO");
                    info.Datetime = dataReader.GetString("DATETIME");
                    info.Version = dataReader.GetInt32("APPVERSION");
                    info.Comment = dataReader.GetString("COMMENT");

                    result = true;
                }
                dataReader.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                conn.Close();
            }
            return result;
        }
    }
}
