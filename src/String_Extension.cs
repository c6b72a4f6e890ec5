public static class String_Extension {
    public static string Left(this string sString, int nLength) {
        if (nLength > sString.Length) {
            nLength = sString.Length;
        }
        return sString.Substring(0, nLength);
    }
    public static string Right(this string sString, int nLength) {
        if (nLength > sString.Length) {
            nLength = sString.Length;
        }
        return sString.Substring(sString.Length - nLength, nLength);
    }
    public static string Mid(this string sString, int nStart, int nLength) {
        nStart--;
        if (nStart <= sString.Length) {
            if (nStart + nLength <= sString.Length) {
                return sString.Substring(nStart, nLength);
            }
            return sString.Substring(nStart);
        }
        return string.Empty;
    }
    public static bool isVerifyMerchant(this string sString) {
        if (sString.Length != 10) {
            return false;
        }
        int c = 0;
        string e = "137137135";
        for (int m = 0; m < e.Length; m++) {
            c += (int)char.GetNumericValue(sString[m]) * (int)char.GetNumericValue(e[m]);
        }
        c += (int)char.GetNumericValue(sString[8]) * 5 / 10;
        c %= 10;
        if (c != 0) {
            c = 10 - c;
        }
        return c == (int)char.GetNumericValue(sString[9]);
    }
    public static bool isVerifyIdentifier(this string sString) {
        string c = Left(sString, 6);
        string e = Right(sString, 7);
        if (c != "" && e != "" && c.Length == 6 && e.Length == 7) {
            int m = 0;
            for (int r = 0; r <= 5; r++) {
                m += System.Convert.ToInt32(Mid(c, r + 1, 1)) * (r + 2);
            }
            m = m + System.Convert.ToInt32(Mid(e, 1, 1)) * 8 + System.Convert.ToInt32(Mid(e, 2, 1)) * 9;
            for (int s = 2; s <= 5; s++) {
                m += System.Convert.ToInt32(Mid(e, s + 1, 1)) * s;
            }
            m %= 11;
            m = 11 - m;
            m %= 10;
            return m == System.Convert.ToInt32(Right(e, 1));
        }
        return false;
    }
    public static string AddHyphen(this string sString) {
        string c = string.Empty;
        string e = string.Empty;
        string m = string.Empty;
        string r = string.Empty;
        if (sString.Length == 8) {
            c = sString.Substring(0, 4);
            e = sString.Substring(4, 4);
            r = c + "-" + e;
        } else if (sString.Length == 9) {
            c = sString.Substring(0, 2);
            e = sString.Substring(2, 3);
            m = sString.Substring(5, 4);
            r = c + "-" + e + "-" + m;
        } else if (sString.Length == 10) {
            if (sString.Substring(0, 2) == "01") {
                c = sString.Substring(0, 3);
                e = sString.Substring(3, 3);
                m = sString.Substring(6, 4);
                r = c + "-" + e + "-" + m;
            } else if (sString.Substring(0, 2) == "02") {
                c = sString.Substring(0, 2);
                e = sString.Substring(2, 4);
                m = sString.Substring(6, 4);
                r = c + "-" + e + "-" + m;
            } else {
                c = sString.Substring(0, 3);
                e = sString.Substring(3, 3);
                m = sString.Substring(6, 4);
                r = c + "-" + e + "-" + m;
            }
        } else if (sString.Length == 11) {
            c = sString.Substring(0, 3);
            e = sString.Substring(3, 4);
            m = sString.Substring(7, 4);
            r = c + "-" + e + "-" + m;
        }
        return r;
    }
}
