/*
 * Runs HttpHelper end to end against EchoService. Each test calls RequestData and then polls,
 * because the outcome appears later, either in ResultMsg or as a day-log line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CommonLibrary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CommonLibrary.Tests
{
    // Posts to the stand-in EchoService, started once on the serverUrl of this project's App.config.
    [Collection("Program folder")]
    public class HttpHelperTests
    {
        static HttpHelperTests()
        {
            // Listens on the address a new HttpHelper reports as ServerIP, so the requests in the
            // tests reach this listener. The static constructor runs this once for all tests.
            EchoService.Program.Start(new HttpHelper().ServerIP);
        }

        private static bool WaitFor(Func<bool> done, int milliseconds)
        {
            // Checks every 50 ms until done holds or the time is spent. It then checks once more,
            // so a result that arrives during the last sleep still counts.
            for (int waited = 0; !done() && waited < milliseconds; waited += 50)
            {
                Thread.Sleep(50);
            }
            return done();
        }

        private static readonly Dictionary<string, string> Model = new Dictionary<string, string> { { "name", "pen" }, { "count", "2" } };

        [Fact]
        public void APostedModelsReplyReachesResultMsg()
        {
            var http = new HttpHelper();
            http.RequestData(Model, "Orders", "Create", "AccessToken", "token-1");

            Assert.True(WaitFor(() => http.ResultMsg != null, 10000), "a reply came");
            JObject reply = JObject.Parse(http.ResultMsg);
            Assert.Equal("/api/Orders/Create", (string)reply["path"]);
            Assert.Equal("token-1", (string)reply["token"]);
            // The body is compared as parsed JSON, so key order and spacing in the echoed body
            // don't matter.
            Assert.True(JToken.DeepEquals(JToken.Parse(JsonConvert.SerializeObject(Model)), reply["body"]));
        }

        [Fact]
        public void ANullModelSendsNothing()
        {
            var http = new HttpHelper();
            http.RequestData(null, "Orders", "Create", "AccessToken", "token-1");

            // Two seconds with no reply is taken to mean nothing was sent.
            Assert.False(WaitFor(() => http.ResultMsg != null, 2000), "no reply came");
        }

        [Fact]
        public void AnErrorStatusGoesToTheDayLogAndLeavesResultMsg()
        {
            // Counts "(401)" lines before and after the call, because the shared day log may
            // already hold such lines.
            Func<int> unauthorized = () => RecordLogTests.DayLog("log").Count(line => line.Contains("(401)"));
            int before = unauthorized();
            var http = new HttpHelper();
            http.RequestData(Model, "Orders", "Create", "AccessToken", "");

            Assert.True(WaitFor(() => unauthorized() > before, 10000), "the 401 is in the day log");
            Assert.Null(http.ResultMsg);
        }
    }
}
