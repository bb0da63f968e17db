/*
 * Checks domain credentials and resets domain account passwords over LDAP. Both public methods
 * bind to the domain named by a plain domain string and search it for a user object by its escaped
 * sAMAccountName. They report failure by returning false and leave the exception message in the
 * shared static ErrorInfo. Each call clears ErrorInfo first, so callers must read it right after
 * the call that failed.
 */
using System;
using System.Linq;
using System.Text;
using System.DirectoryServices;

namespace ChangePassword
{
    class ActiveDirectoryAccount
    {

        /// <summary>
        /// Shared by every call and every thread. It holds only the message of the most recent
        /// failure, or "account not found" when the account to reset is missing.
        /// </summary>
        public static string ErrorInfo = "";

        /// <summary>
        /// 验证域账户，失败时错误信息保存在ErrorInfo
        /// </summary>
        /// <param name="Domain">域名</param>
        /// <param name="UserAccount">账户名</param>
        /// <param name="UserPassWord">账户密码</param>
        /// <returns>找到账户返回true，否则返回false</returns>
        public static bool CheckAccount(string Domain, string UserAccount, string UserPassWord)
        {
            ErrorInfo = "";
            bool result = false;

            try
            {
                // The bind uses the user's own name and password. DirectoryEntry binds lazily, so
                // wrong credentials surface as an exception at FindOne and end in the catch with
                // ErrorInfo set, rather than as a null result.
                using (DirectoryEntry de = new DirectoryEntry("LDAP://" + Domain,
                    UserAccount, UserPassWord, AuthenticationTypes.Secure))
                using (DirectorySearcher deSearch = new DirectorySearcher(de))
                {
                    // Escaping turns a name such as "a*" into "a\2a", so the filter matches only
                    // that literal name and not every name that starts with "a".
                    deSearch.Filter = "(&(objectClass=user)(sAMAccountName=" + EscapeLdapFilter(UserAccount) + "))";
                    SearchResult results = deSearch.FindOne();
                    if (results!=null)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 以管理员账户重置域内账户的密码，失败时错误信息保存在ErrorInfo
        /// </summary>
        /// <param name="Domain">域名如 example.com</param>
        /// <param name="AdministratorAccount">管理员账户</param>
        /// <param name="AdministratorPassWord">管理员密码</param>
        /// <param name="UserAccount">需要更新的域内账户名</param>
        /// <param name="UserNewPassWord">用户的新密码</param>
        /// <returns>成功返回true，否则返回false</returns>
        public static bool UpdateADAccount(string Domain, string AdministratorAccount, string AdministratorPassWord, string UserAccount, string UserNewPassWord)
        {
            ErrorInfo = "";
            bool result = false;

            try
            {
                using (DirectoryEntry de = new DirectoryEntry("LDAP://" + Domain,
                    AdministratorAccount, AdministratorPassWord, AuthenticationTypes.Secure))
                using (DirectorySearcher deSearch = new DirectorySearcher(de))
                {
                    deSearch.Filter = "(&(objectClass=user)(sAMAccountName=" + EscapeLdapFilter(UserAccount) + "))";
                    SearchResult results = deSearch.FindOne();
                    if (results == null)
                    {
                        ErrorInfo = "account not found";
                        return false;
                    }

                    // SetPassword is invoked through ADSI on the found entry under the
                    // administrator's bind, so the old password is not needed. Any rejection, for
                    // example by password policy, throws into the catch.
                    using (DirectoryEntry entryToUpdate = results.GetDirectoryEntry())
                        entryToUpdate.Invoke("SetPassword", new object[] { UserNewPassWord });

                    // Reached only when SetPassword returned without throwing.
                    result = true;
                }
            }
            catch (Exception ex)
            {
                ErrorInfo = ex.Message;
            }
            return result;
        }

        /// <summary>
        /// 转义LDAP过滤器中的特殊字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeLdapFilter(string value)
        {
            // Null yields an empty string instead of an exception.
            if (value == null)
                return "";
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                // Backslash, asterisk, both parentheses and NUL each become a backslash plus two
                // hex digits, so "(x)" becomes "\28x\29". Every other character passes through
                // unchanged.
                switch (c)
                {
                    case '\\':
                        sb.Append("\\5c");
                        break;
                    case '*':
                        sb.Append("\\2a");
                        break;
                    case '(':
                        sb.Append("\\28");
                        break;
                    case ')':
                        sb.Append("\\29");
                        break;
                    case '\0':
                        sb.Append("\\00");
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }
}
