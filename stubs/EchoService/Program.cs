// Stand-in for the web API that CommonLibrary.HttpHelper posts to: it is not the real service. It
// answers a POST to api/{controller}/{method} with 200 and one JSON object holding the request's
// path, its AccessToken header and the JSON body it received; an empty or missing AccessToken gets
// 401, anything else 404.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace EchoService
{
    public class Program
    {
        public static void Main(string[] args)
        {
            Start(args.Length > 0 ? args[0] : "http://localhost:5089/");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>Listens on the prefix (e.g. http://localhost:5089/) and answers on a background thread.</summary>
        public static void Start(string prefix)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("EchoService listening on " + prefix);
            new Thread(() => { while (true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
        }

        private static void Answer(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            string path = request.Url.AbsolutePath;
            string token = request.Headers["AccessToken"];
            string reply = "";

            if (request.HttpMethod != "POST" || !Regex.IsMatch(path, "^/api/[^/]+/[^/]+$"))
            {
                context.Response.StatusCode = 404;
            }
            else if (string.IsNullOrEmpty(token))
            {
                context.Response.StatusCode = 401;
            }
            else
            {
                using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    var echo = new JObject { ["path"] = path, ["token"] = token, ["body"] = new JRaw(reader.ReadToEnd()) };
                    reply = echo.ToString(Formatting.None);
                }
            }

            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }
}
