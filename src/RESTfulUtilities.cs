/*
 * Sends a GET request and reports only the HTTP status code. A successful body is read as EUC-KR
 * and split on commas and colons, but none of those parts leave the method.
 */
using System;
using System.IO;
using System.Net;
using System.Text;

internal class RESTfulUtilities
{
    public static HttpStatusCode GET(string url)
    {
        // BadGateway stays as the result when the request fails with no HTTP response at all, such
        // as a connection error.
        HttpStatusCode result = HttpStatusCode.BadGateway;
        try
        {
            HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(new Uri(url));
            httpWebRequest.Method = "GET";
            // Turns off the Expect: 100-continue handshake so the request goes out without waiting
            // for an interim reply.
            httpWebRequest.ServicePoint.Expect100Continue = false;

            using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
            {
                // The status is stored before the body is split, so a body with too few parts
                // still returns this code through the general catch.
                result = httpWebResponse.StatusCode;
                Stream responseStream = httpWebResponse.GetResponseStream();
                StreamReader streamReader = new StreamReader(responseStream, Encoding.GetEncoding("EUC-KR"), true);
                string body = streamReader.ReadToEnd();
                string[] bodys = body.Split(',');

                string[] result_res_codes = bodys[0].Split(':');
                string[] result_res_msgs = bodys[1].Split(':');
                result_res_codes[1].Replace("\"", "");
                result_res_msgs[1].Replace("\"", "").Replace("}", "");
                return result;
            }
        }
        catch (WebException ex)
        {
            Console.WriteLine(ex.Message);
            // Statuses such as 404 or 500 arrive as a WebException, and its attached response
            // still carries the real code.
            if (ex.Response != null)
            {
                using (HttpWebResponse errorResponse = (HttpWebResponse)ex.Response)
                {
                    result = errorResponse.StatusCode;
                }
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
        }
        return result;
    }
}
