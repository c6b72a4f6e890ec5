/*
 * Checks that ConfigHelper keeps port, baud-rate, reader and per-meal settings in the config file
 * of the current working directory. Most tests wrap their work in ConfigFolder(false), so each one
 * starts from an empty temporary folder with no server entry. The last two tests use
 * ConfigFolder(), which points the server setting at the local database, and they seed that
 * database first. They check the version lookup and both login overloads that take no explicit
 * server address.
 */
using Food_Client;
using WaitingSystem.Session;
using Xunit;

namespace WaitingEXE.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void EnsureConfigExistsWritesDefaultsOnce()
        {
            using (new ConfigFolder(false))
            {
                ConfigHelper.EnsureConfigExists();
                Assert.Equal("COM9", ConfigHelper.ReadValue("PORT", "PortName"));
                Assert.Equal("9600", ConfigHelper.ReadValue("PORT", "BaudRate"));
                Assert.Equal("DEFAULT", ConfigHelper.ReadValue("READER", "Type"));
                Assert.Equal("SINGLE", ConfigHelper.ReadValue("READER", "Mode"));

                // After a value is changed, a second EnsureConfigExists call must keep COM3, so it
                // only writes defaults when no config exists.
                ConfigHelper.SetPortName("COM3");
                ConfigHelper.EnsureConfigExists();
                Assert.Equal("COM3", ConfigHelper.GetPortName());
            }
        }

        [Fact]
        public void SettingsAreKept()
        {
            using (new ConfigFolder(false))
            {
                ConfigHelper.SetPortName("COM4");
                ConfigHelper.SetBaudRate(115200);
                ConfigHelper.SetReaderType("USB");
                // No EnsureConfigExists call is needed first: setters work on an empty folder, and
                // meal mode reads false until SetReaderMode("meal").
                Assert.False(ConfigHelper.IsMealReaderMode());
                ConfigHelper.SetReaderMode("meal");
                Assert.Equal("COM4", ConfigHelper.GetPortName());
                Assert.Equal(115200, ConfigHelper.GetBaudRate());
                Assert.Equal("USB", ConfigHelper.GetReaderType());
                Assert.True(ConfigHelper.IsMealReaderMode());
            }
        }

        [Fact]
        public void MealSettingsAreKeptApart()
        {
            using (new ConfigFolder(false))
            {
                ConfigHelper.SetPortName("COM1");
                for (int i = 0; i < 3; i++)
                {
                    // For i = 0, 1, 2 this stores COM5/1200/R0, COM6/2400/R1 and COM7/3600/R2
                    // under the three MealTypes entries.
                    ConfigHelper.SetMealPortName(ConfigHelper.MealTypes[i], "COM" + (i + 5));
                    ConfigHelper.SetMealBaudRate(ConfigHelper.MealTypes[i], 1200 * (i + 1));
                    ConfigHelper.SetMealReaderType(ConfigHelper.MealTypes[i], "R" + i);
                }
                for (int i = 0; i < 3; i++)
                {
                    Assert.Equal("COM" + (i + 5), ConfigHelper.GetMealPortName(ConfigHelper.MealTypes[i]));
                    Assert.Equal(1200 * (i + 1), ConfigHelper.GetMealBaudRate(ConfigHelper.MealTypes[i]));
                    Assert.Equal("R" + i, ConfigHelper.GetMealReaderType(ConfigHelper.MealTypes[i]));
                }
                // The base port stays COM1, so meal settings never overwrite the plain PORT
                // section.
                Assert.Equal("COM1", ConfigHelper.GetPortName());
            }
        }

        [Fact]
        public void BaudRateThatIsNoNumberReads9600()
        {
            using (new ConfigFolder(false))
            {
                ConfigHelper.WriteValue("PORT", "BaudRate", "fast");
                // Text that is not a number, in either the base or the lunch baud-rate entry,
                // reads back as the default 9600.
                ConfigHelper.WriteValue("PORT_LUNCH", "BaudRate", "fast");
                Assert.Equal(9600, ConfigHelper.GetBaudRate());
                Assert.Equal(9600, ConfigHelper.GetMealBaudRate(ConfigHelper.MealLunch));
            }
        }

        [Fact]
        public void UpdateIfNeededFindsReleasedNewerVersion()
        {
            // Seeds two versions: version 5, dated before the first query time, and version 9,
            // dated between the two query times.
            Db.Exec("DELETE FROM agent_admincenter.food_client_version;" +
                " INSERT INTO agent_admincenter.food_client_version (DATETIME, APPVERSION, COMMENT) VALUES ('2026-01-01 09:00:00', 5, '대기 알림'), ('2099-01-01 09:00:00', 9, '예정');");
            using (new ConfigFolder())
            {
                SessionVersionInfo info;
                // At the earlier time with current version 3, only version 5 counts as released,
                // so it returns true and fills info from that row. Current 5 gives false, and at
                // the later time current 9 equals the newest release, which also gives false.
                Assert.True(SessionVersion.UpdateIfNeeded("2026-06-01 00:00:00", 3, out info));
                Assert.Equal("2026-01-01 09:00:00", info.Datetime);
                Assert.Equal(5, info.Version);
                Assert.Equal("대기 알림", info.Comment);
                Assert.False(SessionVersion.UpdateIfNeeded("2026-06-01 00:00:00", 5, out info));
                Assert.False(SessionVersion.UpdateIfNeeded("2099-06-01 00:00:00", 9, out info));
            }
        }

        [Fact]
        public void LoginsGoToTheServerSetting()
        {
            Db.Store("C1");
            using (new ConfigFolder())
            {
                // Neither overload gets an address, so both must take the server from the config
                // entry that ConfigFolder wrote.
                Assert.Equal(AccountState.Available, Session.SessionAuth.Auth("admin", "secret", true, "C1", "1").State);
                Assert.Equal(AccountState.Available, SessionAuth.Auth("admin", "secret", "C1", "1").State);
            }
        }
    }
}
