/*
 * Wraps one SQLite connection to Data\CardLogonData.db under the application folder and runs text
 * SQL against the card, logon-record and user tables. Each query method opens the connection on
 * demand and then runs under a lock shared by all instances. On an error most of them close the
 * connection and clear the connected flag so the next call reopens it, returning 0, an empty
 * string or an empty DataSet instead of throwing. UpdateCardInfo chains a count query, an update
 * or insert, and a parameterized write of the decoded card bytes. The config-user methods store
 * and compare an MD5 hex hash of a password.
 */
using System;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Security.Principal;
using System.Text;

namespace ClientConfig
{
    class DataConn
    {
        /// <summary>
        /// Static, so every instance runs its commands under this one lock even though each
        /// instance has its own connection.
        /// </summary>
        private static object objforlock = new object(); //专门用来loc线程锁的

        string DBFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CardLogonData.db");
        SQLiteConnection conn;
        /// <summary>
        /// Tracks whether conn is usable; it is cleared when an open fails, on close, and after a
        /// failed command.
        /// </summary>
        private bool connected = false;
        /// <summary>
        /// Returns true at once if already connected; otherwise it tries to open and returns
        /// whether that worked. It runs outside the lock.
        /// </summary>
        public bool DBOpen()
        {
            if (connected)
                return true;
            var connstr = string.Format(@"Data Source={0};Initial Catalog=sqlite;Integrated Security=True;Max Pool Size=10", DBFileName);
            try
            {
                conn = new SQLiteConnection(connstr);
                conn.Open();
                connected = true;
            }
            catch (Exception)
            {
                connected = false;
            }
            return connected;
        }
        /// <summary>
        /// The flag is cleared before closing so that the next call reopens the connection even if
        /// Close throws.
        /// </summary>
        public void DBClose()
        {
            try
            {
                connected = false;
                if (conn != null)
                {
                    conn.Close();
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string s)
        {
            // Doubles single quotes so a value can sit inside '...' literals, turning a'b into
            // a''b; null becomes an empty string.
            return s == null ? "" : s.Replace("'", "''");
        }
        /// <summary>
        /// Returns the number of rows affected, or 0 if not connected or the command failed, so 0
        /// does not distinguish a failure from a command that matched no rows.
        /// </summary>
        public int ExecuteCMD(string strcmd)
        {
            int ret = 0;
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected) //连接成功可以执行
                {
                    try
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(strcmd, conn))
                        {
                            ret = cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception)
                    {
                        connected = false;
                        DBClose(); //执行有误可能就是连接丢失了！
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 第一行第一列的值
        /// </summary>
        /// <param name="strsql"></param>
        /// <returns></returns>
        public string GetFirstValue(string strsql)
        {
            string result = "";
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected) //连接成功可以执行
                {
                    try
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(strsql, conn))
                        {
                            var obj = cmd.ExecuteScalar();
                            if (obj != null)
                            {
                                result = Convert.ToString(obj);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        connected = false;
                        DBClose(); //执行有误可能就是连接丢失了！
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Like GetFirstValue but converts to int; NULL, no row or any error give 0, which the
        /// count queries below read as none.
        /// </summary>
        public int GetFirstIntValue(string strsql)
        {
            int result = 0;
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected) //连接成功可以执行
                {
                    try
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(strsql, conn))
                        {
                            var obj = cmd.ExecuteScalar();
                            if (obj != null && obj != DBNull.Value)
                            {
                                result = Convert.ToInt32(obj);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        connected = false;
                        DBClose(); //执行有误可能就是连接丢失了！
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 从指定的服务器，数据库查询得到数据集
        /// </summary>
        /// <param name="strcmd"></param>
        /// <returns></returns>
        public DataSet GetQuery(string strcmd)
        {
            DataSet ds = new DataSet();
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(strcmd, conn))
                        {
                            SQLiteDataAdapter da = new SQLiteDataAdapter(cmd);
                            da.Fill(ds);
                        }
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                    }
                }
            }
            return ds;
        }
        /// <summary>
        /// Returns the holder name for the card number, or "" if there is no such card.
        /// </summary>
        public string GetCardHolderName(string CardNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select CardHolderName from LogonCards where CardNo =");
            sb.Append("'");
            sb.Append(SqlText(CardNo));
            sb.Append("'");
            return GetFirstValue(sb.ToString());
        }
        /// <summary>
        /// 编辑记录ID，并修改状态
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool EditRecord(int ID, int status)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("update LogonClient ");
            sb.Append(" set DataStatus=");
            sb.Append(status.ToString());
            sb.Append(" where ID=");
            sb.Append(ID.ToString());
            return ExecuteCMD(sb.ToString()) > 0;
        }

        /// <summary>
        /// 得到无上传记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetRecordsWithoutUp()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select * from LogonClient where DataStatus=0");
            return GetQuery(sb.ToString());
        }
        /// <summary>
        /// 删除卡
        /// </summary>
        /// <param name="CardNo"></param>
        public void DeleteCard(string CardNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("delete from  LogonCards where  ");
            //用CardNo区分，不用CPUID
            sb.Append(string.Format(" CardNo='{0}'", SqlText(CardNo)));
            ExecuteCMD(sb.ToString());
        }

        private static Byte[] base64tobytes(string base64)
        {
            return Convert.FromBase64String(base64);
        }
        /// <summary>
        /// 按卡号更新卡的二进制数据
        /// </summary>
        /// <param name="CardNo">卡号</param>
        /// <param name="CardInfo">卡数据</param>
        private int UpdateCardInfoByte(string CardNo, string CardInfo)
        {
            int ret = 0;
            var infobyte = base64tobytes(CardInfo);
            var sql = "update LogonCards set CardInfoByte=@infobyte where CardNo = @cardno";

            //与其他命令一样：连接断开时重新打开，并加锁执行
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("infobyte", infobyte));
                        cmd.Parameters.Add(new SQLiteParameter("cardno", CardNo ?? ""));
                        ret = cmd.ExecuteNonQuery();
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 按卡号更新卡的数据，规则是如果该卡不存在于数据库则插入，否则就修改
        /// </summary>
        /// <param name="CardNo">卡号</param>
        /// <param name="CardInfo">卡数据</param>
        /// <param name="CardHolder">卡持有者</param>
        public void UpdateCardInfo(string CardNo, string CardInfo, string CardHolder)
        {
            //首先用CardNo检查，
            StringBuilder sb = new StringBuilder();
            sb.Append("Select count(*) as existcount from LogonCards where  ");
            sb.Append(string.Format(" CardNo='{0}'", SqlText(CardNo)));
            if (GetFirstIntValue(sb.ToString()) > 0)
            {
                //更新记录
                sb.Clear();
                sb.Append("update LogonCards set ");
                sb.Append(string.Format("CardHolderName ='{0}',", SqlText(CardHolder)));
                sb.Append(string.Format("CardInfo ='{0}'", SqlText(CardInfo)));
                sb.Append(string.Format(" where  CardNo ='{0}'", SqlText(CardNo)));
                ExecuteCMD(sb.ToString());
            }
            else
            {
                sb.Clear();
                sb.Append("insert into LogonCards (CardNo,CardHolderName,CardInfo) ");
                sb.Append(string.Format("values('{0}','{1}','{2}') ", SqlText(CardNo), SqlText(CardHolder), SqlText(CardInfo)));
                ExecuteCMD(sb.ToString());
            }

            // Runs after the insert, so the row it targets exists. A CardInfo that is not Base64
            // throws here, after the text columns are already saved.
            UpdateCardInfoByte(CardNo, CardInfo);

        }


        /// <summary>
        /// Hashes the UTF-16LE bytes of the password with MD5 and returns 32 lowercase hex digits;
        /// the same input always gives the same text, which TestConfigKey relies on.
        /// </summary>
        string MD5Encrypt(string password)
        {
            System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
            byte[] data = md5.ComputeHash(System.Text.Encoding.GetEncoding("unicode").GetBytes(password));
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (byte d in data)
            {
                sb.Append(d.ToString("x2"));
            }
            return sb.ToString();
        }
        /// <summary>
        /// 配置密钥是否已经存在
        /// </summary>
        /// <returns></returns>
        public bool ExistConfigKey()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Select count(*) as existcount from LogonUsers where  ");
            sb.Append(string.Format(" UserName='{0}'", "ConfigUser"));
            return GetFirstIntValue(sb.ToString()) > 0;
        }
        /// <summary>
        /// 创建配置密钥
        /// </summary>
        /// <returns></returns>
        public bool CreateConfigKey()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Insert into  LogonUsers (UserName,UserPwd,UserRight) ");
            sb.Append(string.Format("values('{0}','{1}',20)", "ConfigUser", MD5Encrypt("888-888")));
            return ExecuteCMD(sb.ToString()) > 0;
        }
        /// <summary>
        /// 测试配置密钥
        /// </summary>
        /// <returns></returns>
        public bool TestConfigKey(string pwd)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Select count(*) as existcount from LogonUsers where  ");
            sb.Append(string.Format(" UserName='{0}' and UserPwd='{1}'", "ConfigUser", MD5Encrypt(pwd)));
            return GetFirstIntValue(sb.ToString()) > 0;
        }
    }
}
