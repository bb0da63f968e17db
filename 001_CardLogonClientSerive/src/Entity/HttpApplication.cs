/*
 * Answers requests on the service's small HTTP endpoint. ProcessRequest reads the path from an
 * HttpContext built from the raw request text and fills its Response with a JSON body. A path
 * whose last segment is getcardno gets errorcode 0 with the card number, holder name and login
 * time that DataConn.AddNewRecord last stored in static fields. Any other path gets errorcode 101
 * with nulls. jsFile carries the encoded bytes from a Create call into the response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using CardLogonClientSerive;
using Newtonsoft.Json;
namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// Http 应用 响应类
    /// </summary>
    public class HttpApplication : IHttpHandler
    {
        /// <summary>
        /// 响应文件信息
        /// </summary>
        public byte[] jsFile;



        /// <summary>
        /// 创建t内容
        /// </summary>
        public void CreateTrueContent()
        {

            // Reads DataConn's statics at call time; before any record is added they are null and
            // serialize as JSON null.
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("errorcode", 0);
            postData.Add("cardno", DataConn.CardNo);
            postData.Add("name", DataConn.UserName);
            postData.Add("logontime", DataConn.LogonTime);
            string result = JsonConvert.SerializeObject(postData);
            // The JSON is UTF-8 encoded into jsFile, which ProcessRequest then assigns to the
            // response body.
            jsFile = Encoding.UTF8.GetBytes(result);
        }
        /// <summary>
        /// 创建f内容
        /// </summary>
        public void CreateFalseContent()
        {
            Dictionary<string, object> postData = new Dictionary<string, object>();
            postData.Add("errorcode", 101);
            postData.Add("cardno", null);
            postData.Add("name", null);
            postData.Add("logontime", null);
            string result = JsonConvert.SerializeObject(postData);
            jsFile = Encoding.UTF8.GetBytes(result);
        }
        /// <summary>
        /// 处理请求
        /// </summary>
        /// <param name="context"></param>
        public void ProcessRequest(HttpContext context)
        {
            // When the request line had fewer than two parts, Url is null, and nothing is written
            // to Response.
            if (string.IsNullOrEmpty( context.Request.Url))
            {
                lg.Add("URL Error");
                return;
            }
            //客户端请求的可以是文档或者形似abc.aspx?id=？参数形式或abc/d.问号后面为参数
            lg.Add("URL=" + context.Request.Url);
            string[] linkArr = context.Request.Url.Split('?');
            // The query string after '?' is dropped and leading slashes are removed, e.g.
            // "/api/GetCardNo?t=1" gives "api/GetCardNo".
            string filelink=linkArr[0].TrimStart('/');
            lg.Add("fileName=" + filelink);
            //去除/获取相对路径
            string swf = Path.GetExtension(filelink);  //获取请求的文件名后缀
            if (swf.Equals(".aspx") || swf.Equals(".ashx"))
            {
            }
            else
            {
                // Only the last path segment is matched, lower-cased, so "api/GetCardNo" and
                // "getcardno" both reach the first case.
                string filename = Path.GetFileName(filelink).ToLower();
                switch(filename)
                {
                    case "getcardno":
                        CreateTrueContent();
                        context.Response.StateCode = "200";
                        context.Response.StateDescription = "OK";
                        context.Response.ContentType = "application/json";
                        context.Response.Body = jsFile;
                        break;
                    // Unknown names still get status 200; the failure shows only as errorcode 101
                    // in the body.
                    default:
                        CreateFalseContent();
                        context.Response.StateCode = "200";
                        context.Response.StateDescription = "OK";
                        context.Response.ContentType = "application/json";
                        context.Response.Body = jsFile;
                        break;
                }
            }
        }
        /// <summary>
        /// 得到相应文件类型
        /// </summary>
        /// <param name="fileExtension"></param>
        /// <returns></returns>
        public string GetContenType(string fileExtension)
        {
            string response = "text/html; charset=UTF-8";
            // Matching is case-sensitive: ".PNG" falls to the default text/plain type.
            switch (fileExtension)
            {
                case ".aspx":
                case ".html":
                case ".htm":
                    {
                        response = "text/html; charset=GB2312";
                        break;
                    }
                case ".png":
                    {
                        response = "image/png";
                        break;
                    }
                case ".gif":
                    {
                        response = "image/gif";
                        break;
                    }
                case ".jpg":
                case ".jpeg":
                    {
                        response = "image/jpeg";
                        break;
                    }
                case ".css":
                    {
                        response = "text/css";
                        break;
                    }
                case ".js":
                    {
                        response = "application/x-javascript";
                        break;
                    }
                default:
                    {
                        response = "text/plain; charset=gbk";
                        break;
                    }
            }
            return response;
        }
    }
}
