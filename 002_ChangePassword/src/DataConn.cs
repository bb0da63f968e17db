/*
 * Wraps one SQLite connection to a database file in the application's Data folder and runs the
 * card and logon-record statements against it. Most commands open the connection lazily and run
 * under a lock shared by all instances. On any error they close the connection and return a
 * default (0 or an empty string), so the next call reopens it. UpdateCardInfo inserts or updates a
 * card row, then stores the decoded bytes of the same Base64 text in a separate column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Data;

namespace ChangePassword
{
    class DataConn
    {
        /// <summary>
        /// Resolved against the application base directory, so the path does not depend on the
        /// current working directory.
        /// </summary>
        private string DBFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CardLogonData.db");

        /// <summary>
        /// Tracks whether conn is usable. Every failure path sets it to false so the next command
        /// reopens the connection.
        /// </summary>
        private bool connected;

        public bool DBOpen()
        {
            //尝试打开数据库
            bool result = false;
            // Repeated calls reuse the open connection instead of creating a new one.
            if (connected)
                return true;

            string connstr = string.Format("Data Source={0};Initial Catalog=sqlite;Integrated Security=True;Max Pool Size=10", DBFileName);
            try
            {
                conn = new SQLiteConnection(connstr);
                conn.Open();
                result = true;
                connected = true;
            }
            catch (Exception)
            {
                if (conn != null)
                    conn.Dispose();
                connected = false;
            }

            return result;
        }

        private SQLiteConnection conn;

        public void DBClose()
        {
            //断开数据库
            try
            {
                // The flag is cleared before closing, so even if Close throws, the next command
                // will try to reopen.
                connected = false;
                if (conn != null)
                {
                    conn.Close();
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Static, so statements from every DataConn instance run one at a time on one lock.
        /// </summary>
        private static Object objforlock = new Object();
        public int ExecuteCMD(string strcmd)
        {
            return ExecuteCMD(strcmd, new SQLiteParameter[0]);
        }

        private int ExecuteCMD(string strcmd, params SQLiteParameter[] parameters)
        {
            int r = 0;
            if (!connected)
            {
                // Opening runs outside the lock. If it fails, connected stays false, the statement
                // is skipped and 0 is returned.
                DBOpen();               //尝试打开
            }
            lock (objforlock)
            {
                try
                {
                    if (connected)
                    {
                        using (SQLiteCommand sc = new SQLiteCommand(strcmd, conn))
                        {
                            sc.Parameters.AddRange(parameters);
                            r = sc.ExecuteNonQuery();
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure, including a constraint violation in otherwise valid SQL, drops
                    // the connection. This call returns 0 and the next call reopens the
                    // connection.
                    connected = false;      //尝试重新打开
                    DBClose();
                }
            }
            return r;
        }

        public string GetFirstValue(string strsql)
        {
            return GetFirstValue(strsql, new SQLiteParameter[0]);
        }

        private string GetFirstValue(string strsql, params SQLiteParameter[] parameters)
        {
            string ret = "";
            if (!connected)
            {
                DBOpen();               //尝试打开
            }
            lock (objforlock)
            {
                try
                {
                    if (connected)
                    {
                        using (SQLiteCommand cd = new SQLiteCommand(strsql, conn))
                        {
                            cd.Parameters.AddRange(parameters);
                            object temp = cd.ExecuteScalar();
                            // A null result (no row) leaves the empty string, and a DBNull value
                            // also converts to an empty string.
                            if (temp != null)
                            {
                                ret = Convert.ToString(temp);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    connected = false;      //尝试重新打开
                    DBClose();
                }
            }
            return ret;
        }

        public int GetFirstIntValue(string strsql)
        {
            return GetFirstIntValue(strsql, new SQLiteParameter[0]);
        }

        private int GetFirstIntValue(string strsql, params SQLiteParameter[] parameters)
        {
            int ret = 0;
            if (!connected)
            {
                DBOpen();               //尝试打开
            }
            lock (objforlock)
            {
                try
                {
                    if (connected)
                    {
                        using (SQLiteCommand cd = new SQLiteCommand(strsql, conn))
                        {
                            cd.Parameters.AddRange(parameters);
                            object temp = cd.ExecuteScalar();
                            if (temp != null)
                            {
                                // No row gives 0. A value that is not numeric throws, which drops
                                // the connection and also returns 0.
                                ret = Convert.ToInt32(temp);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                    connected = false;      //尝试重新打开
                    DBClose();
                }
            }
            return ret;
        }

        public DataSet GetQuery(string strcmd)
        {
            DataSet ds = new DataSet();
            lock (objforlock)
            {
                try
                {
                    // Unlike the other commands, this one does not open the connection itself. If
                    // none is open, it returns an empty DataSet.
                    if (connected)
                    {
                        using (SQLiteCommand sc = new SQLiteCommand(strcmd, conn))
                        {
                            using (SQLiteDataAdapter sda = new SQLiteDataAdapter(sc))
                            {
                                sda.Fill(ds);
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            return ds;
        }

        public string GetCardHolderName(string CardNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("select CardHolderName from LogonCards where CardNo =@CardNo");
            return GetFirstValue(sb.ToString(), new SQLiteParameter("@CardNo", CardNo));
        }
        /// <summary>
        /// 编辑记录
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
            // Both values are integers formatted into the statement. The result is true only when
            // at least one row had that ID.
            return ExecuteCMD(sb.ToString()) > 0;
        }

        /// <summary>
        /// 查询记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetRecordsWithoutUp()
        {
            StringBuilder sb = new StringBuilder();
            // Selects every LogonClient row whose DataStatus is still 0; EditRecord is what
            // changes that column.
            sb.Append("select * from LogonClient where DataStatus=0");

            return GetQuery(sb.ToString());

        }

        /// <summary>
        /// 删除卡
        /// </summary>
        /// <param name="CardNo"></param>
        /// <returns></returns>
        public void DeleteCard(string CardNo)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("delete from  LogonCards where  ");
            sb.Append(" CardNo=@CardNo");
            // The delete's row count is discarded, so the caller cannot tell a missing card from a
            // failed delete.
            ExecuteCMD(sb.ToString(), new SQLiteParameter("@CardNo", CardNo));
        }
        /// <summary>
        /// 将Base64字符串转换成字节
        /// </summary>
        /// <param name="base64"></param>
        /// <returns></returns>
        private static byte[] base64tobytes(string base64)
        {
            // Throws FormatException on text that is not valid Base64, and nothing here catches
            // it.
            byte[] bytes = Convert.FromBase64String(base64);
            return bytes;
        }
        /// <summary>
        /// 修改二进制信息
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="CardInfo"></param>
        /// <returns></returns>
        private int UpdateCardInfoByte(string CardNo, string CardInfo)
        {
            //更新二进制数据，与其他命令一样先打开连接并加锁
            byte[] bytes = base64tobytes(CardInfo);
            string sql = "update LogonCards set CardInfoByte=@infobyte where CardNo = @CardNo";

            // Decoding happens before ExecuteCMD, so invalid Base64 throws to the caller instead
            // of returning 0.
            return ExecuteCMD(sql,
                new SQLiteParameter("infobyte", bytes),
                new SQLiteParameter("@CardNo", CardNo));
        }
        /// <summary>
        /// 编辑记录
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="CardInfo"></param>
        /// <param name="CardHolder"></param>
        /// <returns></returns>
        public void UpdateCardInfo(string CardNo, string CardInfo, string CardHolder)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Select count(*) as existcount from LogonCards where  ");
            sb.Append(" CardNo=@CardNo");
            // A failed count query returns 0, which sends the card down the insert path.
            if (GetFirstIntValue(sb.ToString(), new SQLiteParameter("@CardNo", CardNo)) > 0)
            {
                sb.Clear();
                sb.Append("update LogonCards set ");
                sb.Append("CardHolderName =@CardHolder,");
                sb.Append("CardInfo =@CardInfo");
                sb.Append(" where  CardNo =@CardNo");
                ExecuteCMD(sb.ToString(),
                    new SQLiteParameter("@CardHolder", CardHolder),
                    new SQLiteParameter("@CardInfo", CardInfo),
                    new SQLiteParameter("@CardNo", CardNo));
            }
            else
            {
                sb.Clear();
                sb.Append("insert into LogonCards (CardNo,CardHolderName,CardInfo) ");
                sb.Append("values(@CardNo,@CardHolder,@CardInfo) ");
                ExecuteCMD(sb.ToString(),
                    new SQLiteParameter("@CardNo", CardNo),
                    new SQLiteParameter("@CardHolder", CardHolder),
                    new SQLiteParameter("@CardInfo", CardInfo));
            }
            // Runs after either branch, so CardInfoByte is refreshed from the same CardInfo text.
            // Invalid Base64 throws here after the text row has already been written.
            UpdateCardInfoByte(CardNo, CardInfo);
        }
    }
}
