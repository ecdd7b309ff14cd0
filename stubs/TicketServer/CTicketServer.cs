// Stand-in for the ticket retrieval service, which can't be had here: it answers the library's
// lookup POST from the tickets in tickets.json beside it.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace TicketServer
{
    /// <summary>
    /// Answers each POST with the ticket that its Request.DocNumber names, or 404 when
    /// tickets.json holds none.
    /// </summary>
    public class CTicketServer
    {
        public static void Main(string[] args)
        {
            var strPrefix = args.Length > 0 ? args[0] : "http://localhost:8080/";
            Start(strPrefix);
            Console.WriteLine("Listening on " + strPrefix);
            Thread.Sleep(Timeout.Infinite);
        }

        public static HttpListener Start(string strPrefix)
        {
            var tickets = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tickets.json")));
            var listener = new HttpListener();
            listener.Prefixes.Add(strPrefix);
            listener.Start();
            new Thread(() => Serve(listener, tickets)) { IsBackground = true }.Start();
            return listener;
        }

        private static void Serve(HttpListener listener, JObject tickets)
        {
            while (true)
            {
                var context = listener.GetContext();
                var strBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                var docNumber = (string)JObject.Parse(strBody).SelectToken("Request.DocNumber");
                Console.WriteLine("PSEUDOCITYCODE=" + context.Request.Headers["PSEUDOCITYCODE"] + " DocNumber=" + docNumber);
                var ticket = tickets.Property(docNumber)?.Value;
                if (ticket == null)
                {
                    context.Response.StatusCode = 404;
                }
                else
                {
                    var bytes = Encoding.UTF8.GetBytes(ticket.ToString());
                    context.Response.ContentType = "application/json";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }
    }
}
