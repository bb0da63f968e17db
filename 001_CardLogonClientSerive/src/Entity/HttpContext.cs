namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// Http上下文 【自定义类似HttpContext类】
    /// </summary>
	public  class HttpContext
    {
        /// <summary>
        /// HTTP  请求类
        /// </summary>
        public HttpRequest Request { get; set; }
        /// <summary>
        /// HTTP 应答类
        /// </summary>
        public HttpResponse Response { get; set; }
        /// <summary>
        /// 构造  
        /// 处理请求数据包
        /// </summary>
        /// <param name="requestText">请求信息</param>
        public HttpContext(string requestText)
        {
            // Parses the request line at construction. The response starts empty and is filled in
            // by the handler.
            Request = new HttpRequest(requestText);
            Response = new HttpResponse();
        }
    }
}
