/*
 * Runs the application end to end. One test opens MainForm on a seeded store, waits for the
 * asynchronous load, then edits a cell and saves through the button, checking the database. The
 * other invokes the program's entry point with a wrong password and expects Main to print the
 * state and stop.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WaitingEXE.Session;
using Xunit;

namespace WaitingEXE.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowShowsAndSavesWaitingRows()
        {
            SessionCenter.Shared.Account = Db.Login("W1");
            using (MainForm form = new MainForm())
            {
                form.Show();
                DataGridView grid = form.Controls.OfType<DataGridView>().First();
                // Polls up to 100 × 50 ms, about 5 s, and pumps messages with DoEvents so the
                // binding marshalled onto this thread can run.
                for (int i = 0; i < 100 && grid.DataSource == null; i++)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(50);
                }
                Assert.Equal("맛집", form.Text);
                Assert.Equal("01012345678", grid.Rows[0].Cells["waitphonenumber"].Value);
                Assert.Equal("01098765432", grid.Rows[1].Cells["waitphonenumber"].Value);

                grid.Rows[0].Cells["waitnumber"].Value = "5";
                // PerformClick runs Save_Click synchronously, so the database already holds the
                // edit on the next line.
                form.Controls.OfType<Button>().First().PerformClick();
                Assert.Equal("5", Db.Exec("SELECT waitnumber FROM store_W1.waiting WHERE waitingindex = 1"));
            }
        }

        [Fact]
        public void StartEndsWhenLoginFails()
        {
            Db.Store("W2");
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            using (new ConfigFolder())
            {
                Console.SetOut(output);
                // Main prints the failed state and returns before Application.Run, so Invoke comes
                // back; the console is restored before the assert.
                typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "admin", "wrong", "W2", "1" } });
                Console.SetOut(console);
                Assert.Equal("NotConnected", output.ToString().Trim());
            }
        }
    }
}
