/*
 * Wraps one SQLite connection to Data/CardLogonData.db beside the exe and builds the SQL for three
 * tables. These are LogonCards (card number, holder name, and card data as Base64 text and as a
 * BLOB), LogonClient (login records) and CardWait (a queue of card numbers). The query helpers
 * open the connection lazily and run under a static lock; ExecuteCMD, GetFirstValue and
 * GetFirstIntValue drop the connected flag and close on an error, so the next call reopens.
 * AddRecord_Hold inserts login records with DataStatus 3. UpdateRecord_Hold changes their times
 * only while that status holds. CompleteRecord_Hold and CompleteRecord_All set the status to 0,
 * and GetRecordsWithoutUp returns the 0 rows. AddNewRecord also stores the last card, holder and
 * login time in static fields that HttpApplication serves as JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;

namespace CardLogonClientSerive
{
    class DataConn
    {
        SQLiteConnection conn;

        string DBFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CardLogonData.db");
        /// <summary>
        /// Static, so it serializes commands across every DataConn instance, even though each
        /// instance owns its own conn.
        /// </summary>
        private static Object objforlock = new Object();
        /// <summary>
        /// Instance flag the helpers test before using conn; DBClose and command failures clear it.
        /// </summary>
        private bool connected;
        public static bool UseCard = true;
        /// <summary>
        /// CardNo, UserName and LogonTime are set by AddNewRecord and read by
        /// HttpApplication.CreateTrueContent; they are null until the first record is added.
        /// </summary>
        public static string CardNo;
        public static string UserName;
        public static string LogonTime;
        /// <summary>
        /// Computed once when the class is first used, through NowToUnixStamp, which also writes a
        /// log line.
        /// </summary>
        public static ulong timp =NowToUnixStamp();

        //连接并打开数据库
        public bool DBOpen()
        {
            // Returns at once while the flag is set, without checking whether the connection is
            // still open.
            if(connected)
                return true;
            string ConnString = String.Format("Data Source={0};Initial Catalog=sqlite;Integrated Security=True;Max Pool Size=10", DBFileName);
            try
            {
                this.conn = new SQLiteConnection(ConnString);
                this.conn.Open();
                connected = true;
            }
            catch (Exception ex)
            {
                // Open failures are logged and reported as false; the helpers then skip their SQL
                // and return their empty default.
                lg.Add(ex.ToString());
                connected = false;
            }
            return connected;
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so a value fits inside a '...' SQL literal: it's becomes
            // it''s. A null stays null, and StringBuilder.Append or string.Format then write
            // nothing, which gives ''.
            return value == null ? null : value.Replace("'", "''");
        }

        private static byte[] base64tobytes(String base64)
        {
            // Text that is not Base64 throws FormatException.
            return Convert.FromBase64String(base64);
        }


        /// <summary>  将当前的日期时间转换位时间戳
        /// 
        /// </summary>
        /// <returns>返回当前时间戳</returns>
        public static ulong  NowToUnixStamp()
        {
            ulong unixstamp;
            DateTime dt = DateTime.Now;
            // The epoch is converted to local time so it can be subtracted from local now; the
            // cast truncates, so 90.7 elapsed seconds give 90.
            unixstamp = (ulong)(dt - new DateTime(1970, 1, 1).ToLocalTime()).TotalSeconds;
            lg.Add("NowToUnixStamp="+ unixstamp.ToString());
            return unixstamp;
        }
       /// <summary>
       /// 尝试更新二进制数据到表LogonCards
       /// </summary>
        public void TryUpdate()
        {
            string strsql;
            // Adds the BLOB column to databases that lack it. When the column already exists the
            // statement fails, and ExecuteCMD handles that error by closing the connection, which
            // GetQuery reopens.
            strsql = @"ALTER TABLE LogonCards ADD COLUMN CardInfoByte BLOB(300) ";
            ExecuteCMD(strsql);
            strsql = @"select * from LogonCards where CardInfoByte is NULL and  CardInfo<>''";
            DataSet ds = GetQuery(strsql);
            if (ds == null)
            {
                return;
            }
            if (ds.Tables.Count <= 0)
            {
                return;
            }
            if (ds.Tables[0].Rows.Count <= 0)
            {
                return;
            }
            foreach (DataRow rdr in ds.Tables[0].Rows)
            {
                string cnumber =rdr.Field<string>("CardNo");
                string cardinfo = rdr.Field<string>("CardInfo");
                // Each row's text CardInfo is decoded from Base64 here; text that is not valid
                // Base64 throws out of TryUpdate, and later rows are not converted.
                byte[] cardinfobyte = base64tobytes(cardinfo);
                strsql = String.Format(@"update LogonCards set CardInfoByte=@infobyte where CardNo = '{0}'", SqlText(cnumber));
                // Uses conn directly and relies on GetQuery having left it open; the bytes go in
                // as a parameter, and only the card number is spliced into the text.
                using (SQLiteCommand objCmd = new SQLiteCommand(strsql, conn))
                {
                    objCmd.Parameters.Add(new SQLiteParameter("infobyte", cardinfobyte));
                    objCmd.ExecuteNonQuery( ); 

                }
            }


        }
        //关闭数据库
        public void DBClose()
        {
            try
            {
                // The flag is cleared first so later calls reopen even if Close throws, and that
                // exception is swallowed.
                connected = false;
                if (this.conn != null)
                {
                    this.conn.Close();
                }
            }
            catch { }
        }

        //执行sql确切执行次数

        public int ExecuteCMD(string strcmd)
        {
            int iret = 0;
            // Opens outside the lock; if that fails, the lock body is skipped and 0 is returned.
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        lg.Add("SQL:" + strcmd);
                        using (SQLiteCommand objCmd = new SQLiteCommand(strcmd, this.conn))
                        {
                            // The number of rows changed; callers treat a value above 0 as
                            // success.
                            iret=objCmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                        // After any SQL error the connection is closed so the next command opens a
                        // fresh one; the return value stays 0.
                        connected = false;
                        DBClose();
                    }
                }
            }

            return iret;
        }
        //执行Sql返回第一个值字符串

        public string GetFirstValue(string strsql)
        {
            String readString = "";
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand objCmd = new SQLiteCommand(strsql, this.conn))
                        {
                            object objValue = objCmd.ExecuteScalar();
                            // ExecuteScalar gives null when the query returns no row, so the
                            // result stays empty; a NULL column (DBNull) also converts to an empty
                            // string.
                            if (objValue != null)
                            {
                                readString = Convert.ToString(objValue);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                        connected = false;
                        DBClose();
                    }
                }
            }

            return readString;
        }
        //执行Sql返回第一个值整数
        public int GetFirstIntValue(string strsql)
        {
            int iret = 0;
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand objCmd = new SQLiteCommand(strsql, this.conn))
                        {
                            object objValue = objCmd.ExecuteScalar();
                            if (objValue != null)
                            {
                                // A NULL value (DBNull) makes Convert.ToInt32 throw; the catch
                                // then closes the connection and 0 is returned, with nothing
                                // logged.
                                iret = Convert.ToInt32(objValue);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        connected = false;
                        DBClose();
                    }
                }
            }

            return iret;
        }
        // 执行sql返回DataSet

        public DataSet GetQuery(string strcmd)
        {
            // Opens lazily like the other query methods. When opening fails, or on error, it
            // returns a DataSet with no tables; errors are logged but do not reset the flag.
            DataSet da = new DataSet();
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand objCmd = new SQLiteCommand(strcmd, this.conn))
                        {
                            // Fill adds Tables[0] with the result's columns even when no row
                            // matches, so callers check the row count as well as the table count.
                            SQLiteDataAdapter dr = new SQLiteDataAdapter(objCmd);
                            dr.Fill(da);
                        }
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                    }
                }
            }

            return da;
        }
         /// <summary>
         /// Returns an empty string when the card is not in LogonCards or the query fails.
         /// </summary>
         public string GetCardHolderName(string CardNo)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"select CardHolderName from LogonCards where CardNo ='");
            strsql.Append(SqlText(CardNo));
            strsql.Append("'");
            return GetFirstValue(strsql.ToString());
         }
         /// <summary>
         /// 添加新的记录
         /// </summary>
         /// <param name="CardNo"></param>
         /// <param name="UserName"></param>
         /// <param name="StartTime"></param>
         /// <param name="mins"></param>
         /// <param name="result"></param>
         /// <returns></returns>
        public int AddNewRecord(string CardNo,string UserName,string StartTime,string EndTime,int mins,int result,int actiontype=1)
        {
            // These statics feed the JSON reply; UserName is set to the holder name from
            // LogonCards, while the login name passed in goes to ComputerLogonName.
            DataConn.CardNo = CardNo;
            DataConn.UserName = GetCardHolderName(CardNo);
            DataConn.LogonTime = StartTime;
            lg.Add(string.Format("CardNo={0},UserName={1},LogonTime={2}",CardNo,UserName,StartTime));
            Tuple<string, string> ipmac = Computer.GetMacByNetworkInterface();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("insert into LogonClient ");
            strsql.Append("(CardNo,CardHolderName,ComputerName,ComputerLogonName,ComputerMac,ComputerIP,LogonTime,LogoutTime,TotalTime,LogonResult,ActionType,DataStatus)");
            strsql.Append(" values(");
            strsql.Append("'");
            strsql.Append(SqlText(CardNo));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(DataConn.UserName));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(Computer.GetComputerName()));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(UserName));
            strsql.Append("',");
            strsql.Append("'");
            // Item1 of the tuple is the IP and Item2 the MAC, so Item2 fills ComputerMac and Item1
            // fills ComputerIP.
            strsql.Append(SqlText(ipmac.Item2));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(ipmac.Item1)); 
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(StartTime));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(EndTime));
            strsql.Append("',");
            strsql.Append(mins.ToString());
            strsql.Append(",");
            strsql.Append(result.ToString());
            strsql.Append(",");
            strsql.Append(actiontype.ToString());
            // DataStatus 0 marks the record finished, so GetRecordsWithoutUp picks it up.
            strsql.Append(",0");
            strsql.Append(")");
            lg.AddByDate("New logon record CardNo={0}，UserName={1}，StartTime={2}，mins={3}"
              , CardNo, UserName, StartTime, mins);
            // Returns the inserted row count: 1 on success, 0 if the connection could not open or
            // the insert failed.
            return ExecuteCMD(strsql.ToString());
        }
        /// <summary>
        /// 添加记录，状态未完成，需要更新退出时间
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="UserName"></param>
        /// <param name="StartTime"></param>
        /// <param name="EndTime"></param>
        /// <param name="mins"></param>
        /// <param name="result"></param>
        /// <param name="actiontype"></param>
        /// <returns></returns>
        public int AddRecord_Hold(string CardNo, string UserName, string StartTime, string EndTime, int mins, int result, int actiontype = 21)
        {
            Tuple<string, string> ipmac = Computer.GetMacByNetworkInterface();
            StringBuilder strsql = new StringBuilder();
            strsql.Append("insert into LogonClient ");
            strsql.Append("(CardNo,CardHolderName,ComputerName,ComputerLogonName,ComputerMac,ComputerIP,LogonTime,LogoutTime,TotalTime,LogonResult,ActionType,DataStatus)");
            strsql.Append(" values(");
            strsql.Append("'");
            strsql.Append(SqlText(CardNo));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(GetCardHolderName(CardNo)));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(Computer.GetComputerName()));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(UserName));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(ipmac.Item2));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(ipmac.Item1));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(StartTime));
            strsql.Append("',");
            strsql.Append("'");
            strsql.Append(SqlText(EndTime));
            strsql.Append("',");
            strsql.Append(mins.ToString());
            strsql.Append(",");
            strsql.Append(result.ToString());
            strsql.Append(",");
            strsql.Append(actiontype.ToString());
            strsql.Append(",3");//登录未完成
            strsql.Append(")");
            lg.AddByDate("New record CardNo={0}，UserName={1}，StartTime={2}，mins={3}"
              , CardNo,UserName, StartTime, mins);
            // SQLite's last_insert_rowid is per connection, and both calls go through the same
            // conn, so the ID read back belongs to the row just inserted; 0 means the insert
            // failed.
            if (ExecuteCMD(strsql.ToString()) > 0)
            {
                return GetFirstIntValue(@"select last_insert_rowid()");
            }
            return 0;
        }
        /// <summary>
        /// 更新记录退出时间
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="EndTime"></param>
        /// <param name="mins"></param>
        /// <returns></returns>
        public bool UpdateRecord_Hold(int ID, string EndTime,int mins )
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"update LogonClient ");
            strsql.Append(string.Format(" set LogoutTime='{0}',",SqlText(EndTime)));
            strsql.Append(string.Format(" TotalTime ={0}", mins));
            strsql.Append(  @" where ID=");
            strsql.Append(ID.ToString());
            // Matches only rows still in DataStatus 3, so false comes back for an unknown ID or an
            // already completed record.
            strsql.Append(@" and DataStatus=3");
            bool result = ExecuteCMD(strsql.ToString()) > 0;
            lg.AddByDate("update record ID={0}, EndTime={1},mins={2}, result={3}"
              , ID, EndTime, mins,result);
            return result;
        }
        /// <summary>
        /// 完成登录记录
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="EndTime"></param>
        /// <param name="mins"></param>
        /// <returns></returns>
        public bool CompleteRecord_Hold(int ID, string EndTime, int mins,int actiontype)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"update LogonClient ");
            strsql.Append(string.Format(" set LogoutTime='{0}',", SqlText(EndTime)));
            // Unlike UpdateRecord_Hold, there is no DataStatus condition: any row with this ID is
            // set to 0 and becomes eligible for GetRecordsWithoutUp.
            strsql.Append(string.Format(" TotalTime ={0},ActionType={1}, DataStatus=0 ", mins,actiontype));
            strsql.Append(@" where ID=");
            strsql.Append(ID.ToString());
            lg.AddByDate("complete record ID={0}, EndTime={1},mins={2},action={3}"
              , ID, EndTime, mins, actiontype);
            return ExecuteCMD(strsql.ToString()) > 0;
        }

        /// <summary>
        /// 更新所有没有记录
        /// </summary>
        /// <returns></returns>
        public bool CompleteRecord_All()
        {
            // Returns false without updating while CardReg.GetRecordID() is nonzero, so held
            // records are bulk-closed only when it is 0.
            if (CardReg.GetRecordID() != 0) //有登录记录
                return false;
            StringBuilder strsql = new StringBuilder();
            // Closes every held record without touching LogoutTime or TotalTime.
            strsql.Append(@"update LogonClient set DataStatus=0 where DataStatus=3");
            lg.AddByDate("update all record"  );
            return ExecuteCMD(strsql.ToString())>0;
        }
        /// <summary>
        /// 更改登录记录信息
        /// </summary>
        /// <param name="ID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public bool EditRecord(int ID, int status)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"update LogonClient ");
            strsql.Append(@" set DataStatus=");
            strsql.Append(status.ToString());
            strsql.Append(@" where ID=");
            strsql.Append(ID.ToString());
            // Sets DataStatus to whatever value the caller gives; returns true only if a row with
            // that ID exists.
            return ExecuteCMD(strsql.ToString()) > 0;
        }

        /// <summary>
        /// 得到未上传的记录
        /// </summary>
        /// <returns></returns>
        public DataSet GetRecordsWithoutUp()
        {
            StringBuilder strsql = new StringBuilder();
            // Rows still at status 3 are excluded until they are completed.
            strsql.Append(@"select * from LogonClient where DataStatus=0");
            return GetQuery(strsql.ToString());
        }
        /// <summary>
        /// 更新卡号对应的2进制数据
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="CardInfo"></param>
        /// <returns></returns>
        private int UpdateCardInfoByte(string CardNo, string CardInfo)
        {
            int iret = 0;
            // Like the other commands, it reopens a connection that an earlier failed command
            // closed, and runs under the lock.
            byte[] cardinfobyte = base64tobytes(CardInfo);
            // The Base64 text is decoded before the lock; a FormatException or a SQL error from
            // ExecuteNonQuery is not caught here and reaches the caller of UpdateCardInfo.
            string strsql = string.Format(@"update LogonCards set CardInfoByte=@infobyte where CardNo = '{0}'", SqlText(CardNo));
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    using (SQLiteCommand objCmd = new SQLiteCommand(strsql, this.conn))
                    {
                        objCmd.Parameters.Add(new SQLiteParameter("infobyte", cardinfobyte));
                        iret=objCmd.ExecuteNonQuery();
                    }
                }
            }
            return iret;
        }
        /// <summary>
        /// 取得指定卡的2进制数据
        /// </summary>
        /// <param name="CardNo"></param>
        /// <returns></returns>
        public byte[] GetCardInfo(string CardNo)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"Select CardInfo from LogonCards where  ");
            strsql.Append(string.Format(" CardNo='{0}'", SqlText(CardNo)));
            string value = GetFirstValue(strsql.ToString());
            // Returns null when the card is missing, its CardInfo is empty or the query failed;
            // otherwise the Base64 text column is decoded, not the CardInfoByte BLOB.
            if (string.IsNullOrEmpty(value))
                return null;
            return base64tobytes(value);
        }
        /// <summary>
        /// 更改卡内容
        /// </summary>
        /// <param name="CardNo"></param>
        /// <param name="CardInfo"></param>
        /// <param name="CardHolder"></param>
        public void UpdateCardInfo(string CardNo, string CardInfo,string CardHolder)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"Select count(*) as existcount from LogonCards where  ");
            strsql.Append(string.Format(" CardNo='{0}'", SqlText(CardNo)));
            // Counts first, then updates or inserts; if the count query fails it returns 0 and the
            // insert path is taken.
            int iexists = GetFirstIntValue(strsql.ToString());
            if (iexists> 0)
            {
                strsql.Clear();
                strsql.Append(@"update LogonCards set ");
                strsql.Append(string.Format(@"CardHolderName ='{0}',", SqlText(CardHolder)));
                strsql.Append(string.Format(@"CardInfo ='{0}'", SqlText(CardInfo)));
                strsql.Append(string.Format(@" where  CardNo ='{0}'", SqlText(CardNo)));
                ExecuteCMD(strsql.ToString());
            }
            else
            {
                strsql.Clear();
                strsql.Append(@"insert into LogonCards (CardNo,CardHolderName,CardInfo) ");
                strsql.Append(string.Format("values('{0}','{1}','{2}') ", SqlText(CardNo), SqlText(CardHolder), SqlText(CardInfo)));
                ExecuteCMD(strsql.ToString());
            }
            // Runs after either branch, so the BLOB column is rewritten from the same Base64 text
            // just stored.
            UpdateCardInfoByte(CardNo, CardInfo);
        }
        /// <summary>
        /// 删除卡
        /// </summary>
        /// <param name="CardNo"></param>
        public void DeleteCard(string CardNo)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"delete from  LogonCards where  ");
            strsql.Append(string.Format(" CardNo='{0}'", SqlText(CardNo)));
            ExecuteCMD(strsql.ToString());
        }

        public  CardNoWait[]  GetCardWait()
        {
            // Reads at most the ten lowest-id rows per call; an empty or failed query yields an
            // empty array.
            DataSet ds = GetQuery(@"select * from CardWait order by id limit 10");
            List<CardNoWait> Lcno = new List<CardNoWait>();
            if (ds.Tables.Count > 0)
            {
                foreach (DataRow rdr in ds.Tables[0].Rows)
                {
                    try
                    {
                        // Field<object> returns null for a NULL column, and Convert.ToInt32 then
                        // turns a null ID or waittype into 0.
                        object idobj = rdr.Field<object>("ID");
                        object cnumberobj = rdr.Field<object>("CardNo");
                        object waittype = rdr.Field<object>("waittype");
                        ulong cnumber = 0;
                        if (cnumberobj == null)
                            continue;
                        string cnumberstr = Convert.ToString(cnumberobj);
                        int id = Convert.ToInt32(idobj);
                        int iwaittype = Convert.ToInt32(waittype);
                        // Rows whose card number is not an unsigned whole number are skipped:
                        // "12345" is kept, while "12AB" or "-5" is dropped.
                        if (!UInt64.TryParse(cnumberstr, out cnumber))
                        {
                            continue;
                        }
                        Lcno.Add(new CardNoWait( id,cnumber,iwaittype));
                    }
                    catch(Exception ex)
                    {
                        // A row that fails conversion is logged and left out; the remaining rows
                        // are still read.
                        lg.Add(ex.ToString());
                    }
                }     
            }
            return Lcno.ToArray();
        }
        /// <summary>
        /// 填充卡的所有卡号
        /// </summary>
        /// <returns></returns>
        public int FillCardWaitAll()
        {
            StringBuilder strsql = new StringBuilder();
            // The queue is emptied first, so the fill replaces pending entries instead of adding
            // to them.
            strsql.Append(@"delete from  CardWait");
            ExecuteCMD(strsql.ToString());
            strsql.Clear();
            // Queues every card in LogonCards with waittype 1 and returns how many rows were
            // inserted.
            strsql.Append(@"insert into CardWait (CardNo,waittype) select CardNo, 1 from LogonCards");
            return ExecuteCMD(strsql.ToString());
        }

        /// <summary>
        /// 删除待处理卡号
        /// </summary>
        /// <param name="ID"></param>
        public void DeleteCardWait(int ID)
        {
            StringBuilder strsql = new StringBuilder();
            strsql.Append(@"delete from  CardWait where  ");
            strsql.Append(string.Format(" id={0}",ID));
            ExecuteCMD(strsql.ToString());
        }

    }
    /// <summary>
    /// Holds one CardWait row: its ID for DeleteCardWait, the parsed card number and the waittype.
    /// </summary>
    public class CardNoWait
    {
        public int ID;
        public ulong CardNo;
        public int waittype;
        public CardNoWait(int id,ulong uid,int wait )
        {
            ID = id;
            CardNo = uid;
            waittype = wait;
        }
    }
    
}
