using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace TicketRetrievalAPI
{
    public class CTicketRetrievalAPI : ITicketRetrievalAPI
    {
        /// <summary>
        /// Parses the full JSON text on each call and reports whether the path pattern selects a
        /// token; a property whose value is JSON null still yields a token, so it counts as
        /// present.
        /// </summary>
        public bool CheckIfPropertyExist(string JSONResponse, string pattern)
        {
            var JSONObject = JObject.Parse(JSONResponse);
            var token = JSONObject.SelectToken(pattern);
            if (token == null)
                return false;
            else
                return true;
        }

        public int GetObjectCount(string JSONResponse, string pattern)
        {
            var count = 0;
            var JSONObject = JObject.Parse(JSONResponse);
            // The as-cast makes a missing path or a non-array match, such as an object or string,
            // give a count of 0.
            var lstToken = JSONObject.SelectToken(pattern) as JArray;
            if (lstToken != null)
                count = lstToken.Count();
            return count;
        }

        public string GetValueOfTypeString(string JSONResponse, string pattern)
        {
            string value = null;
            var JSONObject = JObject.Parse(JSONResponse);
            var token = JSONObject.SelectToken(pattern);
            // Value<string> converts scalar tokens, so a number 5 comes back as "5"; a missing
            // path returns null.
            if (token != null)
                value = token.Value<string>();
            return value;
        }

        /// <summary>
        /// Posts the document number, wrapped in request objects and serialized, with the PCC
        /// header, and returns the raw response body; failures do not throw but come back as text.
        /// </summary>
        public string GetTicketRetrievalResponse(string strUri, string docNumber, string pcc)
        {
            // Sets the static, process-wide protocol before the request is created, so every later
            // connection in the process also uses TLS 1.2.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = WebRequest.Create(new Uri(strUri)) as HttpWebRequest;
            try
            {
                var tktno = new TicketRequest<TicketInput<string>>(new TicketInput<string>(docNumber));
                var json = JsonConvert.SerializeObject(tktno);
                string strResponse = string.Empty;

                request.KeepAlive = false;
                request.Method = WebRequestMethods.Http.Post;
                request.Accept = "application/json";
                request.ContentType = "application/json";
                request.ContentLength = json.Length;
                request.Headers.Add("PSEUDOCITYCODE", pcc);

                StreamWriter sw = new StreamWriter(request.GetRequestStream());
                sw.Write(json);
                // Closing the writer flushes the JSON into the request stream before GetResponse
                // sends it.
                sw.Close();

                HttpWebResponse resp = request.GetResponse() as HttpWebResponse;
                StreamReader sr = new StreamReader(resp.GetResponseStream());
                strResponse = sr.ReadToEnd();

                request.Abort();
                sw.Dispose();
                sr.Dispose();
                resp.Close();

                if (strResponse != null)
                {
                    // A body of "{}" has no values and falls through to the final null; text that
                    // is not a JSON object makes Parse throw, and its message is returned by the
                    // general catch.
                    var jsonBody = JObject.Parse(strResponse);
                    if (jsonBody.HasValues)
                        return strResponse;
                }
                else
                {
                    return null;
                }
            }
            catch (WebException wEx)
            {
                string responseText;
                HttpWebResponse httpResponse = wEx.Response as HttpWebResponse;
                if (httpResponse != null)
                    responseText = "HTTP Error: " + httpResponse.StatusCode + " " + httpResponse.StatusDescription;
                else
                    responseText = "Web Exception: " + wEx.Message;
                request.Abort();
                return responseText;
            }
            catch (Exception exp)
            {
                request.Abort();
                return exp.Message;
            }
            return null;
        }

        /// <summary>
        /// The interface overload forwards with a null PCC.
        /// </summary>
        string ITicketRetrievalAPI.GetTicketRetrievalResponse(string strUri, string docNumber)
        {
            return GetTicketRetrievalResponse(strUri, docNumber, null);
        }
    }
}
