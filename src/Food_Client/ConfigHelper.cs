using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Food_Client
{
    /// <summary>
    /// INI 파일 읽기/쓰기 유틸리티
    /// 포트 설정을 config.ini로 관리하여 빌드 후에도 값 유지
    /// </summary>
    public static class ConfigHelper
    {
        /// <summary>
        /// CharSet.Unicode binds these imports to the wide-character Win32 variants, so non-ASCII
        /// values such as the Korean meal names round-trip without a code-page conversion.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        private static string IniFilePath
        {
            // The path is built from the current working directory, not the executable's folder,
            // so launching from another directory reads and creates a different config.ini.
            get { return Path.Combine(Directory.GetCurrentDirectory(), "config.ini"); }
        }

        /// <summary>
        /// INI 파일에서 값 읽기
        /// </summary>
        public static string ReadValue(string section, string key, string defaultValue = "")
        {
            StringBuilder sb = new StringBuilder(512);
            // The 512-character buffer caps every value read here; longer stored values come back
            // truncated. A missing key or file yields defaultValue.
            GetPrivateProfileString(section, key, defaultValue, sb, 512, IniFilePath);
            return sb.ToString();
        }

        /// <summary>
        /// INI 파일에 값 쓰기
        /// </summary>
        public static void WriteValue(string section, string key, string value)
        {
            WritePrivateProfileString(section, key, value, IniFilePath);
        }

        /// <summary>
        /// 포트 이름 읽기 (기본값: COM9)
        /// </summary>
        public static string GetPortName()
        {
            return ReadValue("PORT", "PortName", "COM9");
        }

        /// <summary>
        /// 포트 이름 저장
        /// </summary>
        public static void SetPortName(string portName)
        {
            WriteValue("PORT", "PortName", portName);
        }

        /// <summary>
        /// 보드레이트 읽기 (기본값: 9600)
        /// </summary>
        public static int GetBaudRate()
        {
            int val;
            // A stored value that is not an integer, for example "abc", falls back to 9600 rather
            // than throwing.
            if (int.TryParse(ReadValue("PORT", "BaudRate", "9600"), out val))
                return val;
            return 9600;
        }

        /// <summary>
        /// 보드레이트 저장
        /// </summary>
        public static void SetBaudRate(int baudRate)
        {
            WriteValue("PORT", "BaudRate", baudRate.ToString());
        }

        /// <summary>
        /// 리더기 타입 읽기 (기본값: DEFAULT)
        /// </summary>
        public static string GetReaderType()
        {
            return ReadValue("READER", "Type", "DEFAULT");
        }

        /// <summary>
        /// 리더기 타입 저장
        /// </summary>
        public static void SetReaderType(string readerType)
        {
            WriteValue("READER", "Type", readerType);
        }

        // ===== 리더기 모드 =====
        public const string ModeSingle = "SINGLE";
        public const string ModeMeal = "MEAL";
        public const string MealBreakfast = "조식";
        public const string MealLunch = "중식";
        public const string MealDinner = "석식";
        /// <summary>
        /// Order is breakfast, lunch, dinner.
        /// </summary>
        public static readonly string[] MealTypes = { MealBreakfast, MealLunch, MealDinner };

        /// <summary>
        /// 리더기 모드 읽기 (기본값: SINGLE)
        /// </summary>
        public static string GetReaderMode()
        {
            return ReadValue("READER", "Mode", ModeSingle);
        }

        /// <summary>
        /// 리더기 모드 저장
        /// </summary>
        public static void SetReaderMode(string mode)
        {
            WriteValue("READER", "Mode", mode);
        }

        /// <summary>
        /// 현재 모드가 3대 식사 리더 모드인지 확인
        /// </summary>
        public static bool IsMealReaderMode()
        {
            // The comparison ignores case, so "meal" also enables meal mode; any other value,
            // including an empty one, means single mode.
            return string.Equals(GetReaderMode(), ModeMeal, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// 식사 타입에 대응하는 INI 섹션 접미사를 반환
        /// </summary>
        private static string MealSuffix(string mealType)
        {
            // Anything unrecognised, including null or a misspelt meal name, falls to BREAKFAST,
            // so such input silently reads and writes the breakfast sections.
            switch (mealType)
            {
                case MealLunch: return "LUNCH";
                case MealDinner: return "DINNER";
                default: return "BREAKFAST";
            }
        }

        // ===== 식사별 포트/리더 설정 =====

        /// <summary>
        /// 식사별 포트 이름 읽기
        /// </summary>
        public static string GetMealPortName(string mealType)
        {
            // Unlike GetPortName, an unset meal port returns an empty string instead of COM9.
            return ReadValue("PORT_" + MealSuffix(mealType), "PortName", "");
        }

        /// <summary>
        /// 식사별 포트 이름 저장
        /// </summary>
        public static void SetMealPortName(string mealType, string portName)
        {
            WriteValue("PORT_" + MealSuffix(mealType), "PortName", portName);
        }

        /// <summary>
        /// 식사별 보드레이트 읽기
        /// </summary>
        public static int GetMealBaudRate(string mealType)
        {
            int val;
            if (int.TryParse(ReadValue("PORT_" + MealSuffix(mealType), "BaudRate", "9600"), out val))
                return val;
            return 9600;
        }

        /// <summary>
        /// 식사별 보드레이트 저장
        /// </summary>
        public static void SetMealBaudRate(string mealType, int baudRate)
        {
            WriteValue("PORT_" + MealSuffix(mealType), "BaudRate", baudRate.ToString());
        }

        /// <summary>
        /// 식사별 리더기 타입 읽기
        /// </summary>
        public static string GetMealReaderType(string mealType)
        {
            return ReadValue("READER_" + MealSuffix(mealType), "Type", "DEFAULT");
        }

        /// <summary>
        /// 식사별 리더기 타입 저장
        /// </summary>
        public static void SetMealReaderType(string mealType, string readerType)
        {
            WriteValue("READER_" + MealSuffix(mealType), "Type", readerType);
        }

        /// <summary>
        /// config.ini 파일이 없으면 기본값으로 생성
        /// </summary>
        public static void EnsureConfigExists()
        {
            // Only the general PORT and READER keys are written; meal sections are never created
            // here, and an existing file with missing keys is left as is.
            if (!File.Exists(IniFilePath))
            {
                // WritePrivateProfileString creates the file on its first write, which is what
                // brings config.ini into existence.
                SetPortName("COM9");
                SetBaudRate(9600);
                SetReaderType("DEFAULT");
                SetReaderMode(ModeSingle);
                Console.WriteLine("[ConfigHelper] config.ini 기본값으로 생성됨: " + IniFilePath);
            }
        }
    }
}
