namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// Http 应答类
    /// Empty until a handler fills it in.
    /// </summary>
    public class HttpResponse
    {
        /// <summary>
        /// 状态码，如 200
        /// </summary>
        public string StateCode { get; set; }
        /// <summary>
        /// 状态描述，如 OK
        /// </summary>
        public string StateDescription { get; set; }
        /// <summary>
        /// 内容类型
        /// </summary>
        public string ContentType { get; set; }
        /// <summary>
        /// 应答内容
        /// </summary>
        public byte[] Body { get; set; }
    }
}
