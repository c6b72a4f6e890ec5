/*
 * Holds telecom login details read at sign-in and a set of waiting-list values. SessionTelecom
 * maps its type text to an enum once at construction and exposes it with the identity and password
 * as read-only properties. Waiting exposes instance properties over static fields, so every
 * Waiting object reads and writes the same values.
 */
using System;
using WaitingSystem.Session;

namespace WaitingEXE.Session
{
    public class SessionTelecom
    {
        private SessionTelecomType type;
        private string identity;
        private string password;

        public SessionTelecom(string type, string identity, string password)
        {
            // Matching is exact and case-sensitive, so lower-case or padded text such as "sk"
            // falls to None.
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
            get { return type; }
        }

        public string Identity
        {
            get { return identity; }
        }

        public string Password
        {
            get { return password; }
        }

    }

    public class Waiting
    {
        /// <summary>
        /// Static, so a value written through one Waiting instance is seen by all others and lasts
        /// for the whole process.
        /// </summary>
        public static string? _waitphonenumber;
        public static string? _waitnumber;
        public static string? _waitingtoken;
        public static string? _waitingindex;
        public static string? _rescodereturn;

        #region
        public string? WaitPhoneNumber
        {
            get { return _waitphonenumber; }
            set { _waitphonenumber = value; }
        }
        public string? WaitNumber
        {
            get { return _waitnumber; }
            set { _waitnumber = value; }
        }

        public string? WaitingToken
        {
            get { return _waitingtoken; }
            set { _waitingtoken = value; }
        }

        public string? WaitingIndex
        {
            get { return _waitingindex; }
            set { _waitingindex = value; }
        }

        public string? ResCodereturn
        {
            get { return _rescodereturn; }
            set { _rescodereturn = value; }
        }
        #endregion
    }
}
