using System;
using System.Windows.Forms;
using Food_Client;
using WaitingEXE.Session;

namespace WaitingEXE
{
    static class Program
    {
        // 실행 인자: 아이디, 비밀번호, 매장 코드, 매장 인덱스
        [STAThread]
        static void Main(string[] args)
        {
            ConfigHelper.EnsureConfigExists();

            // 로그인하여 계정 정보를 세션 센터에 보관
            SessionCenter.Shared.Account = SessionAuth.Auth(args[0], args[1], true, args[2], args[3]);
            if (SessionCenter.Shared.Account.State != WaitingSystem.Session.AccountState.Available)
            {
                Console.WriteLine(SessionCenter.Shared.Account.State);
                return;
            }

            Application.Run(new MainForm());
        }
    }
}
