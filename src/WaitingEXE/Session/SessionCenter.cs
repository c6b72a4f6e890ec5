/*
 * Keeps one process-wide SessionCenter holding the current account, which starts as the
 * not-connected default account until a caller assigns a login result.
 */
namespace WaitingEXE.Session
{
    // 세션 센터
    public sealed class SessionCenter
    {
        private static volatile SessionCenter? defaultCenter;
        private static object synchronizer = new object();  // 동기화 객체 생성
        private SessionCenter()
        { }

        // 싱글톤 패턴으로 공유 객체를 구현함.
        public static SessionCenter Shared
        {
            get
            {
                // Double-checked locking: the outer check skips the lock once created, the inner
                // one stops two racing threads from each creating an instance, and volatile makes
                // the published reference visible to every thread.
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

        // 계정 정보를 포함하는 클래스의 Getter, Setter
        private SessionAccount account = new SessionAccountDefault();
        public SessionAccount Account
        {
            get { return account; }
            set { account = value; }
        }
    }
}
