/*
 * Keeps one SQLite connection to Data\CardLogonData.db beside the executable and answers scalar,
 * non-query and DataSet queries over it. The public query methods call DBOpen when the flag says
 * disconnected, then run under a static lock. On an error they close the connection and clear the
 * flag, so the next call reopens it. hasNextBooking builds its own instance and runs GetBookInfo,
 * which goes through GetQuery, before closing in finally. Failures yield defaults: 0, "", an empty
 * DataSet or a Booking whose ID is "".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

namespace ClientShow
{
    class DataConn
    {
        private SQLiteConnection conn; //定义数据库连接
        /// <summary>
        /// Tracked separately from conn.State. Every query method reads it, and it is cleared on
        /// any query error.
        /// </summary>
        private bool connected = false; //表示数据库是否连接的状态
        private string DBFileName = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "CardLogonData.db");

        /// <summary>
        /// Returns at once while the flag is set. On failure it returns false and conn holds a
        /// connection that never opened.
        /// </summary>
        public bool DBOpen()
        {
            if (connected)
                return true;
            string strConn = string.Format("Data Source={0};Initial Catalog=sqlite;Integrated Security=True;Max Pool Size=10", DBFileName);
            try
            {
                conn = new SQLiteConnection(strConn);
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
        /// Text that is not Base64 throws FormatException.
        /// </summary>
        private static byte[] base64tobytes(string base64)
        {
             return Convert.FromBase64String(base64);
        }

        /// <summary>
        /// Null becomes 0 through Convert. A DBNull or non-numeric value throws, and so does a
        /// negative one such as -5, and each of these returns 0. A long 3600 gives 3600.
        /// </summary>
        private uint ConvertToInt(object o)
        {
            uint value = 0;
            try
            {
                value = Convert.ToUInt32(o);
            }
            catch
            {
                ;
            }
            return value;
        }


        /// <summary>
        /// Null and DBNull both come back as "".
        /// </summary>
        private string ConvertToStr(object o)
        {
            string value = "";
            try
            {
                value = Convert.ToString(o);
            }
            catch
            {
                ;
            }
            return value;
        }

        /// <summary>
        /// The flag is cleared before Close so that, even if Close throws, the next query tries to
        /// reopen.
        /// </summary>
        public void DBClose()//关闭数据库连接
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
        /// Static, so every DataConn instance, including the one made in each hasNextBooking call,
        /// runs its statements one at a time.
        /// </summary>
        private static Object objforlock = new Object(); //多线程锁对象

        /// <summary>
        /// Returns the affected row count, or 0 when no connection could be opened or the statement
        /// failed.
        /// </summary>
        public int ExecuteCMD(string strcmd)
        {
            int num = 0;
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
                           num = cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception)
                    {
                        connected = false;
                        DBClose();
                    }
                }
            }
            return num;
        }

        /// <summary>
        /// Returns the first column of the first row as text. No rows gives a null scalar, and
        /// DBNull or an error also end as "".
        /// </summary>
        public string GetFirstValue(string strsql)
        {
            string value = "";
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand(strsql, conn))
                        {
                            Object obj = command.ExecuteScalar();
                            if (obj != null)
                            {
                                value = Convert.ToString(obj);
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
            return value;
        }

        /// <summary>
        /// A DBNull scalar makes Convert.ToInt32 throw, which closes the connection and returns 0,
        /// the same result as no rows.
        /// </summary>
        public int GetFirstIntValue(string strsql)
        {
            int value = 0;
            if (!connected)
                DBOpen();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand(strsql, conn))
                        {
                            Object obj = command.ExecuteScalar();
                            if (obj != null)
                            {
                                value = Convert.ToInt32(obj);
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
            return value;
        }


        public DataSet GetQuery(string strcmd)
        {
            return GetQuery(strcmd, new SQLiteParameter[0]);
        }

        /// <summary>
        /// Unlike the other query methods this does not call DBOpen, so callers must open first.
        /// When disconnected it returns a DataSet with no tables. Errors leave whatever was filled
        /// and do not clear the flag.
        /// </summary>
        private DataSet GetQuery(string strcmd, SQLiteParameter[] parameters)
        {
            DataSet ds = new DataSet();
            lock (objforlock)
            {
                if (connected)
                {
                    try
                    {
                        using (SQLiteCommand command = new SQLiteCommand(strcmd, conn))
                        {
                            command.Parameters.AddRange(parameters);
                            SQLiteDataAdapter da = new SQLiteDataAdapter(command);
                            da.Fill(ds);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return ds;
        }
    
        /// <summary>
        /// The value is matched against StartTime: the booking starting when the current one ends.
        /// Only the first active row (Status=1) is used.
        /// </summary>
        public Booking GetBookInfo(string starttime)
        {
            // ID "" is the "no booking" marker that hasNextBooking checks, so it is set before the
            // query.
            Booking book = new Booking();
            book.ID = "";
            long startValue;
            // Numeric text binds as an integer, e.g. "3600" becomes 3600L to compare with a
            // numeric StartTime column. Other text such as "" from tounixtime binds as a string.
            object startParam = long.TryParse(starttime, out startValue) ? (object)startValue : starttime;
           DataSet ds= GetQuery("select * from BookingRecord where Status=1 and StartTime = @StartTime", new SQLiteParameter[] { new SQLiteParameter("@StartTime", startParam) });
            try
            {
                // No tables means the connection was closed or the query failed, and the Booking
                // goes back with ID "".
                if (ds.Tables.Count > 0)
                {
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        book.ID = ConvertToStr(ds.Tables[0].Rows[0].Field<Object>("ID"));
                        // Field<string> casts the stored value. A non-text value throws, and the
                        // catch below keeps the fields already set, ID included.
                        book.CardNo = ds.Tables[0].Rows[0].Field<string>("CardNo");
                        book.HolderName = ds.Tables[0].Rows[0].Field<string>("CardHolderName");
                        book.StartTime = ConvertToInt(ds.Tables[0].Rows[0].Field<Object>("StartTime"));
                        book.EndTime = ConvertToInt(ds.Tables[0].Rows[0].Field<Object>("EndTime"));
                    }
                }
            }
            catch (Exception)
            {
                ;
            }
            return book;
        }



        /// <summary>
        /// The caller's end time is passed as the start time to look for. Out values stay "", 0 and
        /// 0 when the database cannot open or no active booking matches.
        /// </summary>
        public static bool hasNextBooking(string endtime,out string holdername, out uint start, out uint end)
        {
            bool result = false;
            DataConn conn = new DataConn();
            holdername = "";
            start = 0;
            end = 0;
            if (conn.DBOpen())
            {
                try
                {
                    Booking book = conn.GetBookInfo(endtime);
                    if (book.ID != "")
                    {
                        result = true;
                        holdername = book.HolderName;
                        start = book.StartTime;
                        end = book.EndTime;
                    }
                }
                finally
                {
                    // Closes this call's private connection even if the lookup throws.
                    conn.DBClose();
                }
            }
            return result;
        }
    }
}
