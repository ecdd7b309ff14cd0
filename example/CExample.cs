using System;
using System.Linq;

namespace TicketRetrievalAPI
{
    /// <summary>
    /// Does a COM caller's part: looks a ticket up, prints the reply, then reads each JSONPath given.
    /// Arguments: uri docNumber pcc [JSONPath ...]; "-" for the PCC looks it up through
    /// ITicketRetrievalAPI's two-argument form.
    /// </summary>
    public class CExample
    {
        public static void Main(string[] args)
        {
            var api = new CTicketRetrievalAPI();
            var strResponse = args[2] == "-"
                ? ((ITicketRetrievalAPI)api).GetTicketRetrievalResponse(args[0], args[1])
                : api.GetTicketRetrievalResponse(args[0], args[1], args[2]);
            Console.WriteLine(strResponse);
            foreach (var pattern in args.Skip(3))
            {
                Console.Write(pattern + ":");
                try
                {
                    Console.Write(" exists " + api.CheckIfPropertyExist(strResponse, pattern));
                    Console.Write(", count " + api.GetObjectCount(strResponse, pattern));
                    Console.Write(", string " + api.GetValueOfTypeString(strResponse, pattern));
                }
                catch (Exception ex)
                {
                    Console.Write(" " + ex.Message);
                }
                Console.WriteLine();
            }
        }
    }
}
