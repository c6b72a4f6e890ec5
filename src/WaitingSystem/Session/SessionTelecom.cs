/*
 * Holds a card-terminal carrier type with its login identity and password. The constructor maps a
 * type code string to SessionTelecomType and keeps the credentials exactly as given.
 */
namespace WaitingSystem.Session
{
    public enum SessionTelecomType
    {
        None = 0,   // 사용 안함
        SK = 1,     // SKT 카드단말기
        KT = 2,     // KT 카드단말기
        LG = 3      // LG유플러스 카드단말기
    };
    public class SessionTelecom
    {
        private SessionTelecomType type;
        private string identity;
        private string password;

        public SessionTelecom(string type, string identity, string password)
        {
            // Matching is exact and case-sensitive: "SK" maps to SK, while "sk", null or any
            // unlisted value falls back to None.
            switch (type)
            {
                case "SK":
                    this.type = SessionTelecomType.SK;
                    break;
                case "KT":
                    this.type = SessionTelecomType.KT;
                    break;
                case "LG":
                    this.type = SessionTelecomType.LG;
                    break;
                default:
                    this.type = SessionTelecomType.None;
                    break;
            }
            this.identity = identity;
            this.password = password;
        }

        public SessionTelecomType Type
        {
            get
            {
                return type;
            }
        }

        public string Identity
        {
            get
            {
                return identity;
            }
        }

        public string Password
        {
            get
            {
                return password;
            }
        }
    }
}
