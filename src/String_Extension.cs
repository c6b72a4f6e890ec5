/// <summary>
/// Adds slicing, check-digit and formatting helpers to string. Left and Right clamp the length to
/// the string; Mid takes a 1-based start, returns the tail when the span overruns, and returns
/// empty when the start is past the end. isVerifyMerchant weights the first nine digits
/// 1,3,7,1,3,7,1,3,5, adds the ninth digit times 5 divided by 10, and compares 10 minus the sum's
/// last digit (0 stays 0) with the tenth. isVerifyIdentifier weights twelve digits 2–9 then 2–5 and
/// checks (11 − sum mod 11) mod 10 against the last. AddHyphen groups 8 to 11 character strings,
/// otherwise returning empty.
/// </summary>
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
        int sum = 0;
        string weights = "137137135";
        for (int i = 0; i < weights.Length; i++) {
            sum += (int)char.GetNumericValue(sString[i]) * (int)char.GetNumericValue(weights[i]);
        }
        sum += (int)char.GetNumericValue(sString[8]) * 5 / 10;
        sum %= 10;
        if (sum != 0) {
            sum = 10 - sum;
        }
        return sum == (int)char.GetNumericValue(sString[9]);
    }
    public static bool isVerifyIdentifier(this string sString) {
        string birth = Left(sString, 6);
        string serial = Right(sString, 7);
        if (birth != "" && serial != "" && birth.Length == 6 && serial.Length == 7) {
            int sum = 0;
            for (int i = 0; i <= 5; i++) {
                sum += System.Convert.ToInt32(Mid(birth, i + 1, 1)) * (i + 2);
            }
            sum = sum + System.Convert.ToInt32(Mid(serial, 1, 1)) * 8 + System.Convert.ToInt32(Mid(serial, 2, 1)) * 9;
            for (int i = 2; i <= 5; i++) {
                sum += System.Convert.ToInt32(Mid(serial, i + 1, 1)) * i;
            }
            sum %= 11;
            sum = 11 - sum;
            sum %= 10;
            return sum == System.Convert.ToInt32(Right(serial, 1));
        }
        return false;
    }
    public static string AddHyphen(this string sString) {
        string first = string.Empty;
        string second = string.Empty;
        string third = string.Empty;
        string result = string.Empty;
        if (sString.Length == 8) {
            first = sString.Substring(0, 4);
            second = sString.Substring(4, 4);
            result = first + "-" + second;
        } else if (sString.Length == 9) {
            first = sString.Substring(0, 2);
            second = sString.Substring(2, 3);
            third = sString.Substring(5, 4);
            result = first + "-" + second + "-" + third;
        } else if (sString.Length == 10) {
            if (sString.Substring(0, 2) == "01") {
                first = sString.Substring(0, 3);
                second = sString.Substring(3, 3);
                third = sString.Substring(6, 4);
                result = first + "-" + second + "-" + third;
            } else if (sString.Substring(0, 2) == "02") {
                first = sString.Substring(0, 2);
                second = sString.Substring(2, 4);
                third = sString.Substring(6, 4);
                result = first + "-" + second + "-" + third;
            } else {
                first = sString.Substring(0, 3);
                second = sString.Substring(3, 3);
                third = sString.Substring(6, 4);
                result = first + "-" + second + "-" + third;
            }
        } else if (sString.Length == 11) {
            first = sString.Substring(0, 3);
            second = sString.Substring(3, 4);
            third = sString.Substring(7, 4);
            result = first + "-" + second + "-" + third;
        }
        return result;
    }
}
