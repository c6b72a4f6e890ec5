/*
 * Keeps the process-wide current account in a lazily created singleton. The account starts as the
 * signed-out default and is replaced through the Account setter, for example with the result of
 * SessionAuth.Auth.
 */
namespace WaitingSystem.Session
{
    public enum AccountState
    {
        NotConnected = 0,   // 연결되지 않음
        Expired = 1,        // 연결됨, 만료됨
        Available = 2,      // 연결됨, 서버 동작중
        Disabled = 3        // 연결됨, 비활성화됨
    };
    public sealed class SessionCenter
    {
        /// <summary>
        /// volatile makes the double-checked lock in Shared work: another thread never sees a
        /// reference to a half-built instance.
        /// </summary>
        private static volatile SessionCenter defaultCenter = null;
        private static object synchronizer = new object();

        private SessionAccount account = new SessionAccountDefault();

        private SessionCenter() { }

        public static SessionCenter Shared
        {
            get
            {
                if (defaultCenter == null)
                {
                    lock (synchronizer)
                    {
                        if (defaultCenter == null)
                        {
                            defaultCenter = new SessionCenter();
                        }
                    }
                }
                return defaultCenter;
            }
        }

        public SessionAccount Account
        {
            get
            {
                return account;
            }
            set
            {
                // The setter takes no lock; a reference assignment is atomic, so readers see
                // either the old account or the new one.
                account = value;
            }
        }
    }
}
