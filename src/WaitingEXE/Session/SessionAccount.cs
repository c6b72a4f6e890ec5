/*
 * Models the logged-in account and builds it from a login query. SessionAccount holds read-only
 * account, FTP and k_ fields that only subclasses set; SessionAccountDefault fills them with empty
 * values and a NotConnected state, and SessionAccountVAN copies query results and derives its
 * state from an enable flag and an expiry date. SessionAuth.Auth opens a short-lived connection,
 * runs one parameterized join of auth and agent rows, and returns a VAN account on a match or the
 * default account on no match or any error, so callers check State rather than catch exceptions.
 */
using MySql.Data.MySqlClient;
using System;
using System.Text;
using WaitingSystem.Session;

namespace WaitingEXE.Session
{
    // 계정정보를 나타내는 추상 클래스
    public abstract class SessionAccount
    {
        #region
        /// <summary>
        /// Database name that MySqlSessionConnection puts in its connection string, with Ip below
        /// as the server.
        /// </summary>
        protected string? database;
        public string? Database
        {
            get { return database; }
        }

        protected string? ip;
        public string? Ip
        {
            get { return ip; }
        }
        /// <summary>
        /// Account display name; the default account shows a login label here instead.
        /// </summary>
        protected string? name;
        public string Name
        {
            get { return name; }
        }
        protected string company;
        public string Company
        {
            get { return company; }
        }
        protected string tel;
        public string Tel
        {
            get { return tel; }
        }
        /// <summary>
        /// For a VAN account this is true only when the caller asked for SMS and the agent row also
        /// allows it.
        /// </summary>
        protected bool sms;
        public bool Sms
        {
            get { return sms; }
        }
        /// <summary>
        /// The default account uses -1 to mark that no account row was loaded.
        /// </summary>
        protected long level;
        public long Level
        {
            get { return level; }
        }
        /// <summary>
        /// The default account never sets postype, so it stays null there.
        /// </summary>
        protected string? postype;
        public string? Postype
        {
            get { return postype; }
        }
        protected string code;
        public string Code
        {
            get { return code; }
        }
        /// <summary>
        /// Holds the codeindex column, which together with code picks the agent row joined at
        /// login.
        /// </summary>
        protected string? index;
        public string? Index
        {
            get { return index; }
        }
        /// <summary>
        /// NotConnected for the default account; for a VAN account Available or Disabled from the
        /// enable flag, replaced by Expired once the expiry date is reached.
        /// </summary>
        protected AccountState state;
        public AccountState State
        {
            get { return state; }
        }
        /// <summary>
        /// Not set by the default account, so it is null until a VAN account is built.
        /// </summary>
        protected SessionTelecom telecom;
        public SessionTelecom Telecom
        {
            get { return telecom; }
        }
        protected string? ftp_ip;
        public string? Ftp_ip
        {
            get { return ftp_ip; }
        }
        protected string? ftp_user;
        public string? Ftp_user
        {
            get { return ftp_user; }
        }
        protected string? ftp_pw;
        public string? Ftp_pw
        {
            get { return ftp_pw; }
        }
        protected string? ftp_path;
        public string? Ftp_path
        {
            get { return ftp_path; }
        }
        protected string? app_version;
        public string? App_version
        {
            get { return app_version;  }
        }
        protected string? k_bsid;
        public string? K_bsid
        {
            get { return k_bsid; }
        }
        protected string? k_passwd;
        public string? K_passwd
        {
            get { return k_passwd; }
        }
        protected string? k_token;
        public string? K_token
        {
            get { return k_token; }
        }
        protected string? k_tokenexpdate;
        public string? K_tokenexpdate
        {
            get { return k_tokenexpdate; }
        }
        protected string? k_senderkey;
        public string? K_senderkey
        {
            get { return k_senderkey; }
        }
        #endregion
    }

    // 미 연결상태
    public class SessionAccountDefault : SessionAccount
    {
        /// <summary>
        /// Every string field except postype becomes empty rather than null, and telecom is left
        /// null.
        /// </summary>
        public SessionAccountDefault()
        {
            database = string.Empty;
            ip = string.Empty;
            name = "로그인";
            company = string.Empty;
            tel = string.Empty;
            sms = false;
            code = string.Empty;
            index = string.Empty;
            level = -1;
            state = AccountState.NotConnected;
            ftp_ip = string.Empty;
            ftp_user = string.Empty;
            ftp_pw = string.Empty;
            ftp_path = string.Empty;
            app_version = string.Empty;
            k_bsid = string.Empty;
            k_passwd = string.Empty;
            k_token = string.Empty;
            k_tokenexpdate = string.Empty;
            k_senderkey = string.Empty;
        }
    }

    // VAN 계정
    public class SessionAccountVAN : SessionAccount
    {
        /// <summary>
        /// Throws FormatException if expired is not exactly four-digit year, two-digit month and
        /// two-digit day; Auth's catch then falls back to the default account.
        /// </summary>
        public SessionAccountVAN(string database, string ip, string name, string company, string tel, bool sms, string code, string index, bool enable, long level, string postype,
            string expired, SessionTelecom telecom, string ftp_ip, string ftp_user, string ftp_pw, string ftp_path, string app_version, string k_bsid, string k_passwd, string k_token, string k_tokenexpdate, string k_senderkey)
        {
            // 계정 정보를 입력
            this.database = database;
            this.ip = ip;
            this.name = name;
            this.company = company;
            this.tel = tel;
            this.sms = sms;
            this.code = code;
            this.index = index;
            this.level = level;
            this.postype = postype;
            // 활성화 되어 있지 않다면 상태를 비활성 처리
            state = enable ? AccountState.Available : AccountState.Disabled;

            this.ftp_ip = ftp_ip;
            this.ftp_user = ftp_user;
            this.ftp_pw = ftp_pw;
            this.ftp_path = ftp_path;
            this.app_version = app_version;
            this.k_bsid = k_bsid;
            this.k_token = k_token;
            this.k_passwd = k_passwd;
            this.k_tokenexpdate = k_tokenexpdate;
            this.k_senderkey = k_senderkey;

            // 만료일자를 검사하여, 아직 만료되지 않았다면, 계속 정보를 사용할 수 있음
            DateTime date = DateTime.ParseExact(expired, "yyyy-MM-dd", null);
            // ParseExact yields midnight at the start of the expiry day, so the account becomes
            // Expired as soon as that day begins, not after it ends.
            if (DateTime.Now > date)
            {
                state = AccountState.Expired;
            }

            // 텔레콤 정보 설정
            this.telecom = telecom;
        }

    }

    /// <summary>
    /// Static-only login helper; the private constructor prevents instances.
    /// </summary>
    class SessionAuth
    {
        private SessionAuth() { }
        // 인증하는 함수, 호출하는 시점은 FoodPOS 프로그램 로그인
        public static SessionAccount Auth(string Identity, string Password, bool Sms, string Code, string Index)
        {
            // Uses the SERVER Ip from config.ini, falling back to a built-in host, and a fixed
            // authentication database name.
            return Auth(Food_Client.ConfigHelper.ReadValue("SERVER", "Ip", "authdb.example"),"agent_admincenter", Identity, Password, Sms, Code, Index);
        }

        public static SessionAccount Auth(string Ip, string Db, string Identity, string Password, bool Sms, string Code, string Index)
        {
            // 내부에서 사용될 로그인 추상체
            SessionAccount ret = new SessionAccountDefault();


            // 매장 전용 DB에 접근
            MySqlConnection connection = new MySqlConnection($"Server={Ip};Database={Db};Uid={Food_Client.ConfigHelper.ReadValue("SERVER", "Uid", "root")};Pwd={Food_Client.ConfigHelper.ReadValue("SERVER", "Pwd", "DB_PASSWORD")};allow user variables=true;Charset=utf8;Connect Timeout=5;");

            // Any failure, such as an unreachable server or a column value that cannot be read as
            // the requested type, is logged and leaves ret as the default account; finally always
            // closes the connection.
            try
            {
                // 데이터베이스 열기
                connection.Open();

                // 쿼리 준비
                MySqlCommand command = new MySqlCommand($"SELECT " +
                            $" B.database" +
                            $", B.ip, A.name, B.name as company, B.tel, B.sms, A.code, A.codeindex, (A.enable && B.enable) as enable, A.level" +
                            $", IFNULL(B.ftp_ip, 'ftp.example') as ftp_ip" +
                            $", IFNULL(B.ftp_user, 'ftpuser') as ftp_user" +
                            $", IFNULL(B.ftp_pw, 'FTP_PASSWORD') as ftp_pw" +
                            $", IFNULL(B.ftp_path, '/VOL1/Home.ftpuser/ImgUpload') as ftp_path" +
                            $", IFNULL(A.postype,'') as postype" +
                            $", IFNULL(A.ctype,'') as ctype" +
                            $", IFNULL(A.cid,'') as cid" +
                            $", IFNULL(A.cpw,'') as cpw" +
                            $", IFNULL(B.expired, '9999-12-31') as expired" +
                            $", B.app_version" +
                            $", B.k_bsid" +
                            $", B.k_passwd" +
                            $", B.k_token" +
                            $", B.k_tokenexpdate" +
                            $", B.k_senderkey" +
                            $" FROM auth A" +
                            $" INNER JOIN agent B ON A.code = B.code AND A.codeindex = B.codeindex" +
                            $" WHERE A.name = @name AND A.pw = @pw" +
                            $" AND A.code = @code AND A.codeindex = @index;",
                            connection);
                // User input travels as parameters, so the values never become part of the SQL
                // text.
                command.Parameters.Add(new MySqlParameter("name", Identity));
                command.Parameters.Add(new MySqlParameter("pw", Password));
                command.Parameters.Add(new MySqlParameter("code", Code));
                command.Parameters.Add(new MySqlParameter("index", Index));

                // 바인딩
                MySqlDataReader reader = command.ExecuteReader();

                // Only the first matching row is read; with no match ret stays the default
                // account, whose NotConnected state marks the failed login.
                if (reader.Read())
                {
                    string database = reader.GetString("database");
                    string ip = reader.GetString("ip");
                    string name = reader.GetString("name");

                    bool enable = reader.GetBoolean("enable");
                    long level = reader.GetInt64("level");
                    string postype = reader.GetString("postype");

                    string company = reader.GetString("company");
                    string tel = reader.GetString("tel");
                    bool sms = reader.GetBoolean("sms");

                    string code = reader.GetString("code");
                    string codeindex = reader.GetString("codeindex");

                    string ctype = reader.GetString("ctype");
                    string cid = reader.GetString("cid");
                    string cpw = reader.GetString("cpw");
                    string expired = reader.GetString("expired");

                    string ftp_ip = reader.GetString("ftp_ip");
                    string ftp_user = reader.GetString("ftp_user");
                    string ftp_pw = reader.GetString("ftp_pw");
                    string ftp_path = reader.GetString("ftp_path");
                    string app_version = reader.GetString("app_version");

                    string k_bsid = reader.GetString("k_bsid");
                    string k_passwd = reader.GetString("k_passwd");
                    string k_token = reader.GetString("k_token");
                    string k_tokenexpdate = reader.GetString("k_tokenexpdate");
                    string k_senderkey = reader.GetString("k_senderkey");

                    SessionTelecom telecom = new SessionTelecom(ctype, cid, cpw);
                    // The caller's Sms request is ANDed with the agent's sms column, so SMS is on
                    // only when both are true.
                    ret = new SessionAccountVAN(database, ip, name, company, tel, Sms && sms, code, codeindex, enable, level, postype, expired, telecom, ftp_ip, ftp_user, ftp_pw, ftp_path, app_version, k_bsid, k_passwd, k_token, k_tokenexpdate, k_senderkey);
                }

                reader.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine($"{ex.Message}");
            }
            finally
            {
                // 데이터 베이스 닫기
                connection.Close();
            }
            return ret;
        }
    }

}
