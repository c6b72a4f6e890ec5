/*
 * Shared helpers for tests that run against a local MariaDB. Exec runs one SQL batch with
 * positional parameters. Store seeds a store row, an admin account and a fresh per-store database
 * holding two waiting rows. Login seeds and then authenticates through the WaitingEXE overload.
 * ConfigFolder moves the working directory to a new temporary folder so that each test gets its
 * own config.ini. The assembly attribute runs tests one at a time because they share that
 * directory and the database.
 */
using System;
using System.IO;
using MySql.Data.MySqlClient;
using Xunit;

// 설정 파일(작업 폴더)과 DB를 공유하므로 순서대로 실행
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WaitingEXE.Tests
{
    // sql/mariadb.sh 로 시작한 로컬 MariaDB
    static class Db
    {
        public const string Ip = "127.0.0.1";

        // 쿼리를 실행하고 첫 값을 반환
        public static object Exec(string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection($"Server={Ip};Uid=root;Pwd=DB_PASSWORD;Charset=utf8;"))
            {
                connection.Open();
                MySqlCommand command = new MySqlCommand(sql, connection);
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("p" + i, values[i]);
                // Returns the first column of the first row, so COUNT(*) comes back as a long (see
                // 0L in StoreDataTests).
                return command.ExecuteScalar();
            }
        }

        // 매장(code, 인덱스 1)과 계정 admin/secret, 새 매장 DB store_{code}에 대기 두 건
        public static void Store(string code, bool enable = true, string expired = "9999-12-31", bool accountEnable = true)
        {
            Exec("REPLACE INTO agent_admincenter.agent (code, codeindex, `database`, ip, name, tel, sms, enable, expired, app_version)" +
                " VALUES (@p0, '1', @p1, @p2, '맛집', '0212345678', 1, @p3, @p4, '1.0')", code, "store_" + code, Ip, enable, expired);
            Exec("REPLACE INTO agent_admincenter.auth (name, pw, code, codeindex, enable, level, ctype) VALUES ('admin', 'secret', @p0, '1', @p1, 5, 'KT')", code, accountEnable);
            // The database name is interpolated because identifiers cannot be parameters. Dropping
            // and recreating it gives every call the waiting.sql schema plus exactly two rows.
            Exec($"DROP DATABASE IF EXISTS store_{code}; CREATE DATABASE store_{code}; USE store_{code}; {File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "waiting.sql"))}" +
                " INSERT INTO waiting (waitphonenumber, waitnumber) VALUES ('01012345678', '1'), ('01098765432', '2');");
        }

        public static Session.SessionAccount Login(string code)
        {
            Store(code);
            return Session.SessionAuth.Auth(Ip, "agent_admincenter", "admin", "secret", true, code, "1");
        }
    }

    // 테스트 전용 작업 폴더: config.ini가 여기에 생긴다
    sealed class ConfigFolder : IDisposable
    {
        /// <summary>
        /// Captured by the field initializer before the constructor changes directory, so Dispose
        /// can go back.
        /// </summary>
        private readonly string previous = Directory.GetCurrentDirectory();

        public ConfigFolder(bool localServer = true)
        {
            // A new GUID folder per instance keeps config files of different tests apart.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            if (localServer)
                Food_Client.ConfigHelper.WriteValue("SERVER", "Ip", Db.Ip);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(previous);
        }
    }
}
