using System;
using System.Collections.Generic;

namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// Http 请求类
    /// 类似HttpWebRequest
    /// </summary>
    public class HttpRequest
    {
        /// <summary>
        /// 请求包
        /// </summary>
        /// <param name="requestText"></param>
        public HttpRequest(string requestText)
        {
            // CRLF is normalised to CR, so both CRLF and bare CR split lines; bare LF does not.
            string[] lines = requestText.Replace("\r\n", "\r").Split('\r');
            //GET /1.1.rar HTTP/1.1
            //分解前面第一行
            string[] firstLineData = lines[0].Split(' ');
            // With fewer than two tokens, HttpMethod, Url and HttpVersion stay null. Double spaces
            // produce empty tokens, e.g. "GET  /x" gives Url "". HeaderDictionary and
            // BodyDictionary are never filled here.
            if (firstLineData.Length >= 2) //安全检查 排除为空
            {
                //GET POST
                HttpMethod = firstLineData[0];      //请求类型为GET
                Url = firstLineData[1];             //请求下载的文件名
                if (firstLineData.Length > 2)
                    HttpVersion = firstLineData[2];      //请求http协议版本
            }
        }
        /// <summary>
        /// 访问类型 是 GET/POST
        /// </summary>
        public string HttpMethod { get; set; }
        /// <summary>
        /// 文件名
        /// </summary>
        public string Url { get; set; }
        /// <summary>
        /// Http 协议版本
        /// </summary>
        public string HttpVersion { get; set; }
        /// <summary>
        /// 头集合
        /// </summary>
        public Dictionary<string, string> HeaderDictionary { get; set; }
        /// <summary>
        /// 体集合
        /// </summary>
        public Dictionary<string, string> BodyDictionary { get; set; }
    }
}
