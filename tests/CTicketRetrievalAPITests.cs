/*
 * Runs CTicketRetrievalAPI's three JSONPath helpers against the inline ticket, then runs its
 * lookup against CTicketServer on a fresh loopback port. The lookup test expects tickets.json to
 * hold 1251234567890 and 2209876543210 but not 999.
 */
using System.Net;
using System.Net.Sockets;
using Newtonsoft.Json;
using TicketServer;
using Xunit;

namespace TicketRetrievalAPI
{
    /// <summary>
    /// The lookup against the stand-in service, and the branches of the three JSONPath helpers.
    /// </summary>
    public class CTicketRetrievalAPITests
    {
        /// <summary>
        /// Two coupons, so that index 1 and a count of 2 can both be checked.
        /// </summary>
        private const string strTicket = "{\"DocNumber\":\"1251234567890\",\"Passenger\":\"SMITH/JOHN MR\",\"Coupons\":[{\"Flight\":\"BA117\"},{\"Flight\":\"BA116\"}]}";
        private readonly CTicketRetrievalAPI api = new CTicketRetrievalAPI();

        [Fact]
        public void CheckIfPropertyExist()
        {
            Assert.True(api.CheckIfPropertyExist(strTicket, "$.Coupons[1].Flight"));
            Assert.False(api.CheckIfPropertyExist(strTicket, "$.Fare"));
            // The text the lookup returns on a 404 isn't JSON, so parsing it throws instead of
            // answering false.
            Assert.Throws<JsonReaderException>(() => api.CheckIfPropertyExist("HTTP Error: NotFound Not Found", "$.Passenger"));
        }

        [Fact]
        public void GetObjectCount()
        {
            Assert.Equal(2, api.GetObjectCount(strTicket, "$.Coupons"));
            // A path that lands on a string rather than an array yields 0.
            Assert.Equal(0, api.GetObjectCount(strTicket, "$.Passenger"));
        }

        [Fact]
        public void GetValueOfTypeString()
        {
            Assert.Equal("BA116", api.GetValueOfTypeString(strTicket, "$.Coupons[1].Flight"));
            // A missing path gives null instead of throwing.
            Assert.Null(api.GetValueOfTypeString(strTicket, "$.Fare"));
        }

        [Fact]
        public void GetTicketRetrievalResponse()
        {
            var strUri = "http://127.0.0.1:" + FreePort() + "/";
            CTicketServer.Start(strUri);
            var strResponse = api.GetTicketRetrievalResponse(strUri, "1251234567890", "ABC1");
            Assert.Equal("SMITH/JOHN MR", api.GetValueOfTypeString(strResponse, "$.Passenger"));
            // The cast reaches the two-argument interface form, which sends no PCC of its own.
            strResponse = ((ITicketRetrievalAPI)api).GetTicketRetrievalResponse(strUri, "2209876543210");
            Assert.Equal("LH401", api.GetValueOfTypeString(strResponse, "$.Coupons[0].Flight"));
            Assert.Equal("HTTP Error: NotFound Not Found", api.GetTicketRetrievalResponse(strUri, "999", "ABC1"));
            // Nothing listens on a second free port, so the failed connection comes back as text
            // instead of being thrown.
            Assert.StartsWith("Web Exception: ", api.GetTicketRetrievalResponse("http://127.0.0.1:" + FreePort() + "/", "999", "ABC1"));
        }

        private static int FreePort()
        {
            // Port 0 lets the OS pick an unused port, which Stop then releases for the server to
            // bind.
            var tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            var port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }
    }
}
