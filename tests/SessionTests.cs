/*
 * Checks the two login paths against seeded stores. The first is WaitingEXE's Session.SessionAuth,
 * which takes an extra bool. The second is WaitingSystem's SessionAuth. The tests cover the fields
 * copied from the store and account rows, and how wrong credentials, disabled rows and past expiry
 * map to AccountState. The telecom theory checks how type codes map to SessionTelecomType.
 */
using WaitingSystem.Session;
using Xunit;

namespace WaitingEXE.Tests
{
    public class SessionTests
    {
        private static Session.SessionAccount AuthWaitingEXE(string code, string password = "secret")
        {
            return Session.SessionAuth.Auth(Db.Ip, "agent_admincenter", "admin", password, true, code, "1");
        }

        [Fact]
        public void LoginWaitingEXE()
        {
            Session.SessionAccount account = Db.Login("L1");
            Assert.Equal(AccountState.Available, account.State);
            Assert.Equal("store_L1", account.Database);
            Assert.Equal(Db.Ip, account.Ip);
            Assert.Equal("맛집", account.Company);
            Assert.Equal(5, account.Level);
            Assert.True(account.Sms);
            Assert.Equal(SessionTelecomType.KT, account.Telecom.Type);

            // A wrong account password yields NotConnected rather than a state of its own.
            Assert.Equal(AccountState.NotConnected, AuthWaitingEXE("L1", "wrong").State);
            using (new ConfigFolder())
            {
                // Even with the address given explicitly, a wrong server password in config.ini
                // turns the correct login into NotConnected, so this overload reads the database
                // password from the config.
                Food_Client.ConfigHelper.WriteValue("SERVER", "Pwd", "wrong");
                Assert.Equal(AccountState.NotConnected, AuthWaitingEXE("L1").State);
            }
        }

        [Fact]
        public void LoginWaitingEXEDisabledOrExpired()
        {
            // In the WaitingEXE path, a disabled account row gives Disabled and a past expiry
            // gives Expired.
            Db.Store("L2", accountEnable: false);
            Assert.Equal(AccountState.Disabled, AuthWaitingEXE("L2").State);
            Db.Store("L3", expired: "2020-01-01");
            Assert.Equal(AccountState.Expired, AuthWaitingEXE("L3").State);
        }

        [Fact]
        public void LoginWaitingSystem()
        {
            Db.Store("M1");
            SessionAccount account = SessionAuth.Auth(Db.Ip, "agent_admincenter", "admin", "secret", "M1", "1");
            Assert.Equal(AccountState.Available, account.State);
            Assert.Equal("store_M1", account.Database);

            // In the WaitingSystem path, a disabled store row is reported as Expired, the same as
            // a past expiry date.
            Db.Store("M2", enable: false);
            Assert.Equal(AccountState.Expired, SessionAuth.Auth(Db.Ip, "agent_admincenter", "admin", "secret", "M2", "1").State);
            Db.Store("M3", expired: "2020-01-01");
            Assert.Equal(AccountState.Expired, SessionAuth.Auth(Db.Ip, "agent_admincenter", "admin", "secret", "M3", "1").State);
        }

        [Theory]
        [InlineData("SK", SessionTelecomType.SK)]
        [InlineData("KT", SessionTelecomType.KT)]
        [InlineData("LG", SessionTelecomType.LG)]
        [InlineData("XX", SessionTelecomType.None)]
        public void Telecom(string type, SessionTelecomType expected)
        {
            // Any code outside SK, KT and LG, such as XX, maps to None.
            Assert.Equal(expected, new Session.SessionTelecom(type, "id", "pw").Type);
        }
    }
}
