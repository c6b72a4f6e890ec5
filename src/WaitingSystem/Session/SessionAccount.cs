/*
 * Describes an agent account and looks it up in the admin database. SessionAccount exposes
 * read-only fields that subclasses fill in their constructors. SessionAccountDefault represents
 * the signed-out state, and SessionAccountVAN represents a row found by code and code index.
 * SessionAuth.Auth opens a connection, reads the first matching agent row and returns a
 * SessionAccountVAN. When no row matches or any step throws, it returns the default account. The
 * SessionAccountVAN constructor derives the account state from the enable flag and the expiry
 * date.
 */
using System;
using MySql.Data.MySqlClient;

namespace WaitingSystem.Session
{
    /// <summary>
    /// The class offers getters only, and the subclasses here set the fields only in their
    /// constructors, so a built account does not change.
    /// </summary>
    public abstract class SessionAccount
    {
        protected string database;
        protected string ip;
        protected string name;
        protected string company;
        protected string tel;
        protected string code;
        protected string index;
        protected bool sms;

        protected int level;
        protected AccountState state;
        protected SessionTelecom telecom;

        protected string app_version;
        protected string k_bsid;
        protected string k_passwd;
        protected string k_token;
        protected string k_tokenexpdate;
        protected string k_senderkey;

        public string Database
        {
            get
            {
                return database;
            }
        }

        public string Ip
        {
            get
            {
                return ip;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
        }

        public string Company
        {
            get
            {
                return company;
            }
        }

        public string Tel
        {
            get
            {
                return tel;
            }
        }

        public bool Sms
        {
            get
            {
                return sms;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public string Code
        {
            get
            {
                return code;
            }
        }

        public string Index
        {
            get
            {
                return index;
            }
        }

        public AccountState State
        {
            get
            {
                return state;
            }
        }

        public SessionTelecom Telecom
        {
            get
            {
                return telecom;
            }
        }

        public string App_version
        {
            get
            {
                return app_version;
            }
        }

        public string K_bsid
        {
            get
            {
                return k_bsid;
            }
        }
        public string K_passwd
        {
            get
            {
                return k_passwd;
            }
        }
        public string K_token
        {
            get
            {
                return k_token;
            }
        }
        public string K_tokenexpdate
        {
            get
            {
                return k_tokenexpdate;
            }
        }
        public string K_senderkey
        {
            get
            {
                return k_senderkey;
            }
        }

    }

    /// <summary>
    /// Signed-out account: state NotConnected, level -1 and empty strings, so callers get "" rather
    /// than null. Telecom is left null.
    /// </summary>
    public class SessionAccountDefault : SessionAccount
    {
        public SessionAccountDefault()
        {
            database = "";
            ip = "";
            name = "로그인";
            company = "";
            tel = "";
            sms = false;
            code = "";
            index = "";
            level = -1;
            state = AccountState.NotConnected;
            app_version = "";
            k_bsid = "";
            k_passwd = "";
            k_token = "";
            k_tokenexpdate = "";
            k_senderkey = "";
        }
    }

    public class SessionAccountVAN : SessionAccount
    {
        public SessionAccountVAN(
            string database,
            string ip,
            string name,
            string company,
            string tel,
            bool sms,
            string code,
            string index,
            bool enable,
            int level,
            string expired,
            SessionTelecom telecom,
            string app_version,
            string k_bsid,
            string k_passwd,
            string k_token,
            string k_tokenexpdate,
            string k_senderkey
        )
        {
            this.database = database;
            this.ip = ip;
            this.name = name;
            this.company = company;
            this.tel = tel;
            this.sms = sms;
            this.code = code;
            this.index = index;
            this.level = level;
            // Starts from the enable flag, where true gives Available and false gives Expired. The
            // date check below can only turn Available into Expired, never the reverse, and
            // Disabled is never assigned here.
            state = enable ? AccountState.Available : AccountState.Expired;

            this.app_version = app_version;
            this.k_bsid = k_bsid;
            this.k_passwd = k_passwd;
            this.k_token = k_token;
            this.k_tokenexpdate = k_tokenexpdate;
            this.k_senderkey = k_senderkey;

            // 만료 체크
            DateTime exp = DateTime.ParseExact(expired, "yyyy-MM-dd", null);
            // exp is midnight at the start of the given day, so the account counts as expired from
            // 00:00 of that day onward.
            if (DateTime.Now > exp)
            {
                state = AccountState.Expired;
            }

            this.telecom = telecom;
        }
    }
    /// <summary>
    /// Has static members only; the private constructor prevents instances.
    /// </summary>
    class SessionAuth
    {
        private SessionAuth() { }

        public static SessionAccount Auth(string Identity, string Password, string Code, string Index)
        {
            // Uses the configured server Ip, or a fallback, with the fixed admin database name.
            return Auth(Food_Client.ConfigHelper.ReadValue("SERVER", "Ip", "203.0.113.10"), "agent_admincenter", Identity, Password, Code, Index);
        }
        public static SessionAccount Auth(string Ip, string Database, string Identity, string Password, string Code, string Index)
        {
            // Starts as the signed-out account, so every failure path returns it instead of null.
            SessionAccount info = new SessionAccountDefault();
            MySqlConnection conn = new MySqlConnection(
                string.Format("Server={0};Database={1};Uid={2};Pwd={3};", Ip, Database, Food_Client.ConfigHelper.ReadValue("SERVER", "Uid", "root"), Food_Client.ConfigHelper.ReadValue("SERVER", "Pwd", "YOUR_DB_PASSWORD"))
                );

            try
            {
                // The outer catch handles Open failures and the inner catch handles query and read
                // failures; the finally closes the connection in both cases.
                conn.Open();
                try
                {
                    try
                    {
                        // The row is selected by code and codeindex alone. IFNULL gives expired a
                        // far-future date, so a null expiry never expires the account.
                        string query = "SELECT " +
                            " B.database, B.ip, B.name as company, B.tel, B.sms, B.code, B.codeindex, B.enable, IFNULL(B.expired, '9999-12-31') as expired, " +
                            " B.app_version, B.k_bsid, B.k_passwd, B.k_token, B.k_tokenexpdate, B.k_senderkey " +
                            " FROM agent B " +
                            " WHERE B.code = @code AND B.codeindex = @index;";
                        MySqlCommand command = new MySqlCommand(query, conn);

                        command.Parameters.Add(new MySqlParameter("code", Code));
                        command.Parameters.Add(new MySqlParameter("index", Index));
                        MySqlDataReader dataReader = command.ExecuteReader();
                        // Only the first matching row is used; with no match, info stays the
                        // default account.
                        if (dataReader.Read())
                        {
                            string database = dataReader.GetString("database");
                            string ip = dataReader.GetString("ip");
                            string company = dataReader.GetString("company");
                            // GetString throws on a NULL column. Only expired has an IFNULL, so a
                            // null in any other column sends control to the catch and returns the
                            // default account.
                            string tel = dataReader.GetString("tel");
                            bool sms = dataReader.GetBoolean("sms");
                            string aCode = dataReader.GetString("code");
                            string aIndex = dataReader.GetString("codeindex");
                            bool enable = dataReader.GetBoolean("enable");
                            string expired = dataReader.GetString("expired");

                            string app_version = dataReader.GetString("app_version");
                            string k_bsid = dataReader.GetString("k_bsid");
                            string k_passwd = dataReader.GetString("k_passwd");
                            string k_token = dataReader.GetString("k_token");
                            string k_tokenexpdate = dataReader.GetString("k_tokenexpdate");
                            string k_senderkey = dataReader.GetString("k_senderkey");

                            // Name is passed as null, level as -1 and telecom as null, so accounts
                            // built here return those values.
                            info = new SessionAccountVAN(
                                database, ip, null, company, tel, sms, aCode, aIndex, enable, -1, expired, null,
                                app_version, k_bsid, k_passwd, k_token, k_tokenexpdate, k_senderkey
                            );
                        }
                        dataReader.Close();
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine(ex.Message);
                    }
                }
                finally
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return info;
        }
    }
}
