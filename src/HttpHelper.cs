/*
 * Posts a model as UTF-8 JSON to a server API and keeps the response text for later reading. The
 * constructor fixes the Accept header, HTTP method and content type. RequestData builds the URL
 * from the configured serverUrl plus api/{controller}/{method}, writes the body synchronously and
 * then starts an asynchronous response fetch. ProcessData runs as that callback and either sets
 * ResultMsg to the body or logs the exception message through RecordLog.
 */
using Newtonsoft.Json;
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Text;

namespace CommonLibrary
{
    public class HttpHelper
    {
        // 结果消息
        public string ResultMsg { get; set; }
        // 文件流类型：如浏览器那边的text/html，application/json等
        private string _Accept { get; set; }
        // 请求类型：如GET、POST等
        private string _Method { get; set; }
        // 提交表单类型：如application/x-www-form-urlencoded等等
        private string _ContentType { get; set; }
        // 默认服务器IP地址
        public string ServerIP { get { return ConfigurationManager.AppSettings["serverUrl"]; } }

        public HttpHelper(string accept = "application/text", string method = "POST", string contentType = "application/json")
        {
            _Accept = accept;
            _Method = method;
            _ContentType = contentType;
        }

        /// <summary>
        /// Returns as soon as the response fetch has started, so ResultMsg holds the new body only
        /// after ProcessData has run. A null model sends nothing and leaves ResultMsg unchanged.
        /// </summary>
        public void RequestData(object model, string controller, string method, string headName= "AccessToken", string accessToken = "")
        {
            if (model != null)
            {
                // Example: controller User and method Login give api/User/Login. This is appended
                // directly to serverUrl with no separator, so serverUrl must end with a slash to
                // form a valid path.
                string ServerApiUri = string.Format("api/{0}/{1}", controller, method);
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ServerIP + ServerApiUri);
                request.Accept = _Accept;
                request.Method = _Method;
                // The header is added even when accessToken is empty.
                request.Headers.Add(headName, accessToken);
                request.ContentType = _ContentType;

                string jsonStr = JsonConvert.SerializeObject(model);
                byte[] paramArry = Encoding.UTF8.GetBytes(jsonStr);

                Stream postData = request.GetRequestStream();//讲字节转成data stream
                postData.Write(paramArry, 0, paramArry.Length);
                postData.Close();
                // The request is passed as the callback state so that ProcessData can end this
                // same request.
                request.BeginGetResponse(new AsyncCallback(ProcessData), request);
            }
        }

        private void ProcessData(IAsyncResult ar)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)ar.AsyncState;

                // Failures are caught below, including error statuses, which EndGetResponse raises
                // as WebException.
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(ar);

                using (StreamReader reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
                {
                    ResultMsg = reader.ReadToEnd(); //这个便是返回的值
                }
            }
            catch (Exception ex)
            {
                // Only the message text is logged, and ResultMsg keeps whatever value it had
                // before.
                RecordLog.Write(ex.Message);
            }

        }

    }
}
