/*
 * Builds a string dictionary from the arguments after the third, posts it through HttpHelper and
 * polls ResultMsg for the reply. The outcome is wrapped in an OperationResult, and its JSON is
 * printed and logged.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using CommonLibrary;
using Newtonsoft.Json;

namespace Example
{
    /// <summary>
    /// Posts a model made of key=value arguments to the server in App.config, then prints, logs and
    /// keeps what came of it: Example controller method token [key=value ...]
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 3)
            {
                Console.WriteLine("usage: Example controller method token [key=value ...]");
                return 1;
            }

            Dictionary<string, string> model = null;
            for (int i = 3; i < args.Length; i++)
            {
                // At most two parts keeps any later '=' in the value, so "note=a=b" gives key note
                // and value "a=b". A bare word gets "" as its value, and a repeated key keeps its
                // last value.
                string[] pair = args[i].Split(new[] { '=' }, 2);
                // The dictionary is created only at the first pair, so with no pairs the model
                // stays null.
                model = model ?? new Dictionary<string, string>();
                model[pair[0]] = pair.Length > 1 ? pair[1] : "";
            }

            var http = new HttpHelper();
            http.RequestData(model, args[0], args[1], "AccessToken", args[2]);
            if (model == null)
            {
                Console.WriteLine("No key=value pairs: the model is null and nothing was sent.");
            }
            else
            {
                // Sleeps in 100 ms steps until ResultMsg is set or 10 s have passed, which is at
                // most 100 sleeps.
                for (int waited = 0; http.ResultMsg == null && waited < 10000; waited += 100)
                {
                    Thread.Sleep(100);
                }
            }

            var result = new OperationResult();
            if (http.ResultMsg != null)
            {
                result.SetSuccess("Reply received", http.ResultMsg);
            }
            else
            {
                result.SetOperation(ResultStatus.Failure, model == null ? "Nothing sent" : "No reply came; see the day log");
            }

            string json = JsonConvert.SerializeObject(result);
            Console.WriteLine(json);
            RecordLog.Write(json);
            RecordLog.WirteToken(args[2]);
            // Returns 0 even when the result is a failure.
            return 0;
        }
    }
}
