namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// Http 请求处理接口
    /// </summary>
    public interface IHttpHandler
    {
        /// <summary>
        /// 处理请求，填写应答
        /// </summary>
        void ProcessRequest(HttpContext context);
    }
}
