/*
 * Moves imported attendance and employee data from the staging tables AttendanceDataOriginal and
 * EmployeeOriginal into Attendance and Employee, and reads and writes daily and monthly
 * attendance, leave, holiday, configuration and user data. AddEmployeeOriginal and
 * AddAttendanceOriginal fill the staging tables; ExecuteEmployeeProcess and
 * ExecuteAttendanceProcess then copy each staged row through the AddEdit methods and delete the
 * staged rows. Each AddEdit method first runs its matching check method, which counts existing
 * rows, and picks INSERT when the count is 0 and UPDATE otherwise. Dates are matched by comparing
 * strftime output with strings formatted the same way, such as 'yyyy-MM-dd' or 'yyyy-MM'.
 */
using AttendanceSolution.DBConnection;
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
namespace AttendanceSolution.Class
{
    public class clsProjectSqlite
    {
        #region Variables
        /// <summary>
        /// Every method in the class sends its SQL through this one field, so all of them share it.
        /// </summary>
        dbConnectionSqlite dc = new dbConnectionSqlite();
        #endregion
        #region Methods

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal built by
        /// concatenation; for example it's becomes it''s. A null value stays null, and
        /// concatenating null into a quoted literal gives ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// Copies every staged attendance row with ProcessStatus 0 into Attendance, then returns
        /// the daily view for DateFrom..DateTo via getAttendanceDaily. The returned table does not
        /// depend on whether any staged rows were found.
        /// </summary>
        public DataTable ExecuteAttendanceProcess(DateTime DateFrom,DateTime DateTo, int UserId)
        {
                // The '--:--:--' placeholders are set to NULL first so that the emptiness tests
                // below treat them as missing and Convert.ToDateTime is never asked to parse them.
                dc.UpdateDataBase("UPDATE AttendanceDataOriginal SET firstIN= NULL where ltrim(rtrim(firstIN))='--:--:--'");
                dc.UpdateDataBase("UPDATE AttendanceDataOriginal SET lastOUT= NULL where ltrim(rtrim(lastOUT))='--:--:--'");

                DataSet ds = dc.SelectDs("SELECT EmpId,Date,firstIN,lastOUT from AttendanceDataOriginal where ProcessStatus=0");
                if (ds.Tables.Count > 0)
                {
                    DataTable dtTemp = ds.Tables[0];
                    foreach (DataRow dr in dtTemp.Rows)
                    {

                        int EmpGid = 0;
                        // getAllEmployee ignores Employee.Status, so staged rows of inactive
                        // employees are still copied.
                        DataTable dt = getAllEmployee(dr["EmpId"].ToString());
                        if (dt.Rows.Count > 0)
                        {
                            EmpGid = Convert.ToInt32(dt.Rows[0]["EmpGid"]);
                        }
                        else
                        {
                            // A row whose EmpId has no Employee row is skipped; it also survives
                            // the delete below, because that delete only removes rows whose EmpId
                            // exists in Employee.
                            continue;
                        }

                        // A missing time defaults to midnight of the day the import runs, not of
                        // the attendance date.
                        DateTime InTime = DateTime.Today;
                        DateTime OutTime = DateTime.Today;


                        if (!string.IsNullOrEmpty(dr["firstIN"].ToString()))
                        {
                            InTime = Convert.ToDateTime(dr["firstIN"]);
                        }

                        if (!string.IsNullOrEmpty(dr["lastOUT"].ToString()))
                        {
                            OutTime = Convert.ToDateTime(dr["lastOUT"]);
                        }
                        // Imported rows are always stored with Status 1 and empty Remarks; an
                        // existing row for the same employee and date is overwritten.
                        AddEditAttendanceData(EmpGid, Convert.ToDateTime(dr["Date"]), InTime, OutTime, 1, "", UserId);
                    }
                    dc.UpdateDataBase("Delete from AttendanceDataOriginal where EmpId in (select EmpId from Employee)");
                }
                return getAttendanceDaily(DateFrom, DateTo, UserId);
        }
        /// <summary>
        /// Upserts one employee's attendance for one calendar day and passes the result of
        /// ExecuteNonQuery through. The day is the key: any time part of AttDate is ignored when
        /// matching.
        /// </summary>
        public int AddEditAttendanceData(int EmpGid, DateTime AttDate, DateTime InTime, DateTime OutTime, int Status, string Remarks, int UserId)
        {
            Hashtable htParam = new Hashtable();
            String sAttDate = AttDate.ToString("yyyy-MM-dd");
            string strSQL = "";

            if (checkAttendance(EmpGid,AttDate) == 0) // Insert Data
            {
                htParam.Add("@EmpGid", EmpGid);
                // On insert AttDate is bound as a DateTime and strftime('%Y-%m-%d') in the SQL
                // reduces it to the date, so a value at 14:30 is stored as just that day's
                // yyyy-MM-dd text.
                htParam.Add("@AttDate", AttDate);
                htParam.Add("@InTime", InTime);
                htParam.Add("@OutTime", OutTime);
                htParam.Add("@Status", Status);
                htParam.Add("@Remarks", Remarks);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);
                strSQL = @"   INSERT INTO ATTENDANCE(EmpGid,AttDate,InTime,OutTime,Status,Remarks,CreateDate,CreateBy)VALUES(@EMPGID, strftime('%Y-%m-%d', @AttDate) ,@InTime ,@OutTime,@Status,@Remarks,@CreateDate,@User_Id)";
            }
            else
            {
                htParam.Add("@EmpGid", EmpGid);
                // On update the pre-formatted yyyy-MM-dd string is bound instead, because it is
                // compared with strftime of the stored AttDate.
                htParam.Add("@AttDate", sAttDate);

                htParam.Add("@InTime", InTime);
                htParam.Add("@OutTime", OutTime);
                htParam.Add("@Status", Status);
                htParam.Add("@Remarks", Remarks);


                // Updates every row for that employee on that day; CreateDate and CreateBy keep
                // their original values.
                strSQL = "UPDATE ATTENDANCE	SET InTime=@InTime	,OutTime=@OutTime,Status=@Status,Remarks=@Remarks where EmpGid=@EmpGid and strftime('%Y-%m-%d', AttDate)=@AttDate";
            }
            return dc.ExecuteNonQuery(strSQL, htParam);

        }
        /// <summary>
        /// Returns how many Attendance rows exist for the employee on AttDate's date; callers treat
        /// 0 as absent and any other count as present.
        /// </summary>
        public int checkAttendance(int EmpGid, DateTime AttDate)
        {
            int valExists = 0;
            string sAttDate = AttDate.ToString("yyyy-MM-dd");
            string sqlStr = "select  count(1) from ATTENDANCE where EmpGid="+ EmpGid+ " and strftime('%Y-%m-%d', AttDate)='"+sAttDate+"'";
            DataTable dt = dc.SelectDs(sqlStr).Tables[0];
            if (dt.Rows.Count > 0)
            {
                valExists = Convert.ToInt32(dt.Rows[0][0]);
            }
            return valExists;
        }
        /// <summary>
        /// Returns the employee's Status column, or 0 when no Employee row has that EmpGid.
        /// </summary>
        public int checkEmpStatus(int EmpGid)
        {
            int checkStatus = 0;
            string sqlStr = "select Status from Employee where EmpGid=" + EmpGid + ";";
            DataTable dt = dc.SelectDs(sqlStr).Tables[0];
            if (dt.Rows.Count > 0)
            {
                checkStatus = Convert.ToInt32(dt.Rows[0]["Status"]);
            }
            return checkStatus;
        }
        /// <summary>
        /// Builds year-month-day without zero padding, so the fifth day of March gives Y-3-5 rather
        /// than the Y-03-05 form produced by the yyyy-MM-dd formats in the other methods.
        /// </summary>
        private string stringDate(DateTime dt)
        {
            return dt.Year + "-" + dt.Month + "-" + dt.Day;
        }
        /// <summary>
        /// Copies each staged employee with ProcessStatus 0 into Employee, then empties
        /// EmployeeOriginal and returns the full employee list from getEmployeeAll.
        /// </summary>
        public DataTable ExecuteEmployeeProcess(int UserId)
        {
                DataSet ds = dc.SelectDs("SELECT EmpId,Name,Department,Designation,Status,CardNo from EmployeeOriginal where ProcessStatus=0");
                if (ds.Tables.Count > 0)
                {
                    DataTable dtTemp = ds.Tables[0];
                    foreach (DataRow dr in dtTemp.Rows)
                    {

                        int EmpGid = 0;
                        int Status = 1;
                        DataTable dtTemp1 = getAllEmployee(dr["EmpId"].ToString());
                        // EmpGid stays 0 when the EmpId is not yet in Employee, which makes
                        // AddEditEmployeeData insert instead of update.
                        if (dtTemp1.Rows.Count > 0)
                        {
                            EmpGid = Convert.ToInt32(dtTemp1.Rows[0]["EmpGid"]);
                        }
                        // Only the text ACTIVE, compared case-insensitively, gives Status 1; any
                        // other value, including an empty cell, gives 0.
                        if (dr["Status"].ToString().ToUpper() != "ACTIVE")
                        {
                            Status = 0;
                        }
                        AddEditEmployeeData(EmpGid, dr["EmpId"].ToString(), dr["Name"].ToString(), dr["CardNo"].ToString(), Status, UserId);
                    }
                    // Unlike the attendance import, this delete removes every staged row,
                    // including any that were not processed because their ProcessStatus was not 0.
                    dc.UpdateDataBase("Delete from EmployeeOriginal");
                }
                return getEmployeeAll(UserId);
        }
        /// <summary>
        /// Inserts when EmpGid is 0 and otherwise updates that EmpGid. StatusName follows Status:
        /// only 0 gives Inactive, and any other value, for example 2, gives Active.
        /// </summary>
        public int AddEditEmployeeData( int EmpGid,string EmpId, string EmpName, string CardNo, int Status, int UserId)
        {
            Hashtable htParam = new Hashtable();
            string strSQL = "";
            string StatusName = "Active";
            if (Status == 0)
            {
                StatusName = "Inactive";
            }
            if (EmpGid == 0)
            {
                htParam.Add("@EmpId", EmpId);
                htParam.Add("@Name", EmpName);
                htParam.Add("@Status", Status);
                htParam.Add("@StatusName", StatusName);
                htParam.Add("@StatusDate", DateTime.Now);
                htParam.Add("@CardNo", CardNo);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);
                strSQL = "INSERT INTO Employee (EmpId,Name,Status,StatusName,StatusDate,CardNo,CreateDate,CreateBy)VALUES(@EmpId,@Name,@Status,@StatusName,@StatusDate,@CardNo,@CreateDate,@User_Id)";
            }
            else
            {
                // The update leaves EmpId unchanged and resets StatusDate to now on every call,
                // even when Status has not changed.
                htParam.Add("@EmpGid", EmpGid);
                htParam.Add("@Name", EmpName);
                htParam.Add("@Status", Status);
                htParam.Add("@StatusName", StatusName);
                htParam.Add("@StatusDate", DateTime.Now);
                htParam.Add("@CardNo", CardNo);
                htParam.Add("@User_Id", UserId);
                htParam.Add("@UpdateDate", DateTime.Now);

                strSQL = "UPDATE EMPLOYEE	SET [Name]=@Name	,Status=@Status	,StatusName=@StatusName,StatusDate=@StatusDate	,CardNo=@CardNo	,UpdateDate=@UpdateDate	,UpdateBy=@User_Id	WHERE EmpGid=@EmpGid   ";
            }
            return dc.ExecuteNonQuery(strSQL, htParam);
            
        }
        /// <summary>
        /// Stages one raw employee record; Status is kept as text here and turned into 1 or 0 later
        /// by ExecuteEmployeeProcess.
        /// </summary>
        public int AddEmployeeOriginal(string EmpId, string EmpName, string CardNo, string Department, string Designation, string Status)
        {
            Hashtable htParam = new Hashtable();
            string strSQL = "";
            
                htParam.Add("@EmpId", EmpId);
                htParam.Add("@Name", EmpName);
                htParam.Add("@CardNo", CardNo);
                htParam.Add("@Department", Department);
                htParam.Add("@Designation", Designation);
                htParam.Add("@Status", Status);
                
                strSQL = "INSERT INTO EmployeeOriginal (EmpId,Name,CardNo,Department,Designation,Status)VALUES(@EmpId,@Name,@CardNo,@Department,@Designation,@Status)";
            
            return dc.ExecuteNonQuery(strSQL, htParam);

        }
        /// <summary>
        /// Stages one raw attendance record. FirstIN and LastOUT are stored as given, including any
        /// '--:--:--' placeholders that ExecuteAttendanceProcess later clears.
        /// </summary>
        public int AddAttendanceOriginal(int SLNo,
            string CardID,
            string EmpID,
            string EmpName,
            DateTime Date,
            string FirstIN,
            string LastOUT,
            string TerminalFirst,
            string TerminalLast,
            string DoorFirst,
            string DoorLast)
        {
            Hashtable htParam = new Hashtable();
            string strSQL = "";

            htParam.Add("@SLNo", SLNo);
            htParam.Add("@CardID", CardID);
            htParam.Add("@EmpID", EmpID);
            htParam.Add("@Name", EmpName);
            htParam.Add("@Date", Date);
            htParam.Add("@FirstIN", FirstIN);
            htParam.Add("@LastOUT", LastOUT);
            htParam.Add("@TerminalFirst", TerminalFirst);
            htParam.Add("@TerminalLast", TerminalLast);
            htParam.Add("@DoorFirst", DoorFirst);
            htParam.Add("@DoorLast", DoorLast);


            strSQL = "INSERT INTO AttendanceDataOriginal (SLNo,CardID,EmpID,Name,Date,FirstIN,LastOUT,TerminalFirst,TerminalLast,DoorFirst,DoorLast)VALUES(@SLNo,@CardID,@EmpID,@Name,@Date,@FirstIN,@LastOUT,@TerminalFirst,@TerminalLast,@DoorFirst,@DoorLast)";

            return dc.ExecuteNonQuery(strSQL, htParam);

        }
        /// <summary>
        /// Passes the range, employee and user to the stored procedure rsp_get_Attendance_Data,
        /// with empty company and report fields, and returns its table.
        /// </summary>
        public DataTable GetAttendanceDataDateWise(DateTime DateFrom, DateTime DateTo, int EmpGid, int UserId)
        {
            Hashtable htParam = new Hashtable();
            htParam.Add("@From_Dt", DateFrom);
            htParam.Add("@To_Dt", DateTo);
            htParam.Add("@Emp_Gid", EmpGid);
            htParam.Add("@User_Id", UserId);
            htParam.Add("@Comp_Name", "");
            htParam.Add("@Comp_Address", "");
            htParam.Add("@Report_Name", "");
            return dc.ExecuteStoredProcedureDataTable("rsp_get_Attendance_Data", htParam);
        }
        /// <summary>
        /// Returns one line per active employee for the range, marking late arrivals against
        /// LateCountTime from Configuration row 1.
        /// </summary>
        public DataTable getAttendanceDaily(DateTime DateFrom, DateTime DateTo, int UserId)
        {
            string fromDate = DateFrom.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            string toDate = DateTo.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture);
            DateTime lateCheckTime = DateTime.Today;
            string strSQL;
            string strSQL1 = "select LateCountTime from Configuration where Id = 1";
            DataTable dt = dc.SelectDs(strSQL1).Tables[0];
            // If several rows come back, the last one wins; if none do, the threshold stays at
            // midnight, becomes 00:00, and every present employee with a later InTime counts as
            // late.
            foreach (DataRow dr in dt.Rows)
            {
              lateCheckTime = Convert.ToDateTime(dr["LateCountTime"]);

            }
            string sLateCheckTime = lateCheckTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            // Late compares zero-padded 24-hour HH:MM strings, so text order matches time order:
            // with a 09:15 threshold, 09:16 gives 1 and 09:15 gives 0. substr(...,12) keeps the
            // text from the 12th character on, which is the time part when the stored value starts
            // with a 10-character date and a separator.
            strSQL = @"SELECT 
E.EmpId
, E.Name
, substr(A.InTime, 12) AS InTime
, substr(A.OutTime, 12) AS OutTime
, ifnull(A.Status,0) Status
, A.Remarks
, A.AttDate
, (strftime('%H:%M',InTime) > '"+ sLateCheckTime + "' and A.status=1) as Late "+
"FROM Employee E LEFT OUTER JOIN Attendance A ON E.EmpGid = A.EmpGid "+
"AND strftime('%Y/%m/%d', A.AttDate) "+
"BETWEEN '"+ fromDate + "' AND '"+ toDate + "' WHERE E.Status = 1";
           
            // The date range is in the ON clause rather than WHERE, so an active employee with no
            // attendance in the range still appears once, with NULL times and Status 0 from
            // ifnull. An employee with several days in the range appears once per day.
            return dc.SelectDs(strSQL).Tables[0];
        }
        /// <summary>
        /// Counts Attendance rows of all employees on AttDate's date.
        /// </summary>
        public int checkAttendanceDaily(DateTime AttDate)
        {
            int valExists = 0;
            string sAttDate = AttDate.ToString("yyyy-MM-dd");
            string sqlStr = "select  count(1) from ATTENDANCE where strftime('%Y-%m-%d', AttDate)='" + sAttDate + "'";
            DataTable dt = dc.SelectDs(sqlStr).Tables[0];
            if (dt.Rows.Count > 0)
            {
                valExists = Convert.ToInt32(dt.Rows[0][0]);
            }
            return valExists;
        }
        /// <summary>
        /// Returns one summary row per active employee for the month, counting present days, late
        /// days and leave days. The month must be a two-digit string such as 03 to match
        /// strftime('%m'); 3 matches nothing.
        /// </summary>
        public DataTable GetAttendanceDataMonthly(string month, int year, int UserId)
        {
            DateTime lateCheckTime = DateTime.Today;
            string strSQL;
            string strSQL1 = "select LateCountTime from Configuration where Id = 1";
            DataTable dt = dc.SelectDs(strSQL1).Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                lateCheckTime = Convert.ToDateTime(dr["LateCountTime"]);

            }
            string sLateCheckTime = lateCheckTime.ToString("HH:mm", CultureInfo.InvariantCulture);
            // Each UNION ALL branch fills only one counter and the outer SUM merges them by
            // EmpGid. For example, 3 present days, 1 late day and 2 leave days give the rows
            // (3,0,0), (0,1,0) and (0,0,2), which sum to 3, 1 and 2. The INNER JOIN drops
            // employees who have no attendance or leave rows in the month. Month_Year,
            // MONTHLY_HOLIDAYS and MONTHLY_WORKING_DAYS are returned as fixed '' and 0 values.
            strSQL = "SELECT "+
"'' AS Month_Year "+
",E.EmpId " +
",[Name] as Name " +
",0 AS MONTHLY_HOLIDAYS " +
",0 AS MONTHLY_WORKING_DAYS " +
",A.EMPGID " +
",A.PRESENT " +
",A.LATE " +
",A.LEAVE  "+
"FROM " +
"( " +
"	SELECT " +
"	EMPGID " +
"	,SUM(PRESENT) AS PRESENT " +
"	,SUM(LATE) AS LATE " +
"	,SUM(LEAVE) AS LEAVE " +
"	FROM " +
"	( " +
"		SELECT EmpGid, COUNT(1) AS PRESENT, 0 AS LATE, 0 AS LEAVE "+
"		FROM Attendance WHERE(Status = 1) AND(strftime('%m', AttDate) = '"+EscapeSql(month)+"') AND(strftime('%Y', AttDate) = '"+year+"') GROUP BY EmpGid "+
"	UNION ALL " +
"		SELECT EmpGid, 0 AS PRESENT, COUNT(1) AS LATE, 0 AS LEAVE "+
"		FROM Attendance WHERE(Status = 1) AND(strftime('%m', AttDate) = '"+EscapeSql(month)+"') AND(strftime('%Y', AttDate) = '"+year+"') AND(strftime('%H:%M', InTime) > '"+ sLateCheckTime + "') GROUP BY EmpGid "+
"		UNION ALL " +
"		SELECT EmpGid, 0 AS PRESENT, 0 AS LATE, SUM(LeaveDay) AS LEAVE "+
"		FROM MonthlyEmployeeLeave WHERE(strftime('%m', MonthYear) = '"+EscapeSql(month)+"') AND(strftime('%Y', MonthYear) = '"+year+"') GROUP BY EmpGid "+
"	) "+
" GROUP BY EMPGID "+
") A "+
"INNER JOIN EMPLOYEE E ON A.EMPGID=E.EMPGID where e.Status=1 ";
            return dc.SelectDs(strSQL).Tables[0];
        }
        /// <summary>
        /// Writes the same times, status and remarks for every day from DateFrom through DateTo
        /// inclusive, and nothing when DateFrom is later than DateTo. The loop compares full
        /// DateTime values: from 10:00 on day 1 to 00:00 on day 3 covers only days 1 and 2.
        /// </summary>
        public void ExecuteManualAttendance(DateTime DateFrom,DateTime DateTo,DateTime InTime,DateTime OutTime,int EmpGid,int Status,string Remarks,int UserId)
        {
            while (DateFrom <= DateTo)
            {
                AddEditAttendanceData(EmpGid, DateFrom, InTime, OutTime, Status, Remarks, UserId);
                DateFrom = DateFrom.AddDays(1);
            }
            
        }
        public int AddEditConfiguration(int ID, DateTime InTime, DateTime OutTime, DateTime LateTime,  int UserId)
        {
            Hashtable htParam = new Hashtable();
          
            string strSql;
            if (checkConfigData(ID) == 0) // Insert Data
            {
                htParam.Add("@ID", ID);
                htParam.Add("@InTime", InTime);
                htParam.Add("@OutTime", OutTime);
                htParam.Add("@LateTime", LateTime);
                htParam.Add("@User_Id", UserId);
                htParam.Add("@CreateDate", DateTime.Now);
                strSql = " INSERT INTO Configuration ([Id],[InTime],[OutTime],[LateCountTime],[CreateDate],[CreateBy]) VALUES(@ID,@InTime,@OutTime,@LateTime,@CreateDate,@User_Id)";
            }
            else
            {
                htParam.Add("@ID", ID);
                htParam.Add("@InTime", InTime);
                htParam.Add("@OutTime", OutTime);
                htParam.Add("@LateTime", LateTime);
                htParam.Add("@User_Id", UserId);
                htParam.Add("@CreateDate", DateTime.Now);

                strSql = "UPDATE Configuration  SET [InTime]=@InTime,[OutTime]=@OutTime,[LateCountTime]=@LateTime,[UPDATEDate]=@CreateDate,UpdateBy=@User_Id where  ID=@ID";
            }
            return dc.ExecuteNonQuery(strSql, htParam);
        }
        /// <summary>
        /// Returns how many Configuration rows have this ID; AddEditConfiguration treats 0 as
        /// absent.
        /// </summary>
        public int checkConfigData( int ID)
        {
            int valExists = 0;
            string sqlStr = "select  count(1) from Configuration WHERE ID='"+ID+"'";
            DataTable dt = dc.SelectDs(sqlStr).Tables[0];
            if (dt.Rows.Count > 0)
            {
                valExists = Convert.ToInt32(dt.Rows[0][0]);
            }
            return valExists;
        }
        /// <summary>
        /// Returns the Configuration row for ID. getAttendanceDaily and GetAttendanceDataMonthly
        /// read their late threshold from row 1.
        /// </summary>
        public DataTable GetConfiguration(int ID, int UserId)
        {
            string sqlStr = "SELECT [Id],[InTime],[OutTime],[LateCountTime]  FROM [Configuration] WHERE ID='"+ID+"'";
            return dc.SelectDs(sqlStr).Tables[0];
        }
        /// <summary>
        /// Writes the given password text unchanged into the Pasward column of the user's row.
        /// </summary>
        public int ChangePassword(int UserId, string password)
        {
            string strSQL = "";
            Hashtable htParam = new Hashtable();
            htParam.Add("@User_Id", UserId);
            htParam.Add("@password", password);
            strSQL = "UPDATE [user]  SET Pasward =@password where UserId=@User_Id";
            return dc.ExecuteNonQuery(strSQL, htParam);
        }
        /// <summary>
        /// Returns only active employees with this EmpId. getAllEmployee below applies no status
        /// filter, which is why both imports use it.
        /// </summary>
        public DataTable getEmployee(string EmpId)
        {
            string strSql = "SELECT * from Employee where EmpId='"+EscapeSql(EmpId)+"' and status=1";
            return dc.SelectDs(strSql).Tables[0];
        }
        public DataTable getAllEmployee(string EmpId)
        {
            string strSql = "SELECT * from Employee where EmpId='" + EscapeSql(EmpId) + "'";
            return dc.SelectDs(strSql).Tables[0];
        }
        /// <summary>
        /// Returns the matching user rows, or an empty table when no user has both this name and
        /// this password.
        /// </summary>
        public DataTable checkLogin(string userName, string password)
        {
            string sSQL = "select UserId,UserName,Pasward,IsAdmin from user  where  UserName='" + EscapeSql(userName) + "' and  Pasward='" + EscapeSql(password) + "'";
            return dc.SelectDs(sSQL).Tables[0];
        }
        /// <summary>
        /// Lists employees of every status, ordered by EmpId.
        /// </summary>
        public DataTable getEmployeeAll(int UserId)
        {
            string sqlStr = "Select EmpId,Name,StatusName,CardNo from  Employee   ORDER BY EmpId ";
            return dc.SelectDs(sqlStr).Tables[0];
        }
        /// <summary>
        /// Builds year-month and compares it with strftime('%Y-%m', MonthYear), so month needs two
        /// digits here as well.
        /// </summary>
        public DataTable GetLeaveData(string month, int year, int EmpGid, int UserId)
        {
            string MonthYear = year.ToString() + "-" + month;
            string strSql = "SELECT LeaveDay,Remarks FROM MonthlyEmployeeLeave where EmpGid="+ EmpGid + " and " +
                " strftime('%Y-%m', MonthYear)='"+ EscapeSql(MonthYear) + "'";
            return dc.SelectDs(strSql).Tables[0];
        }
        /// <summary>
        /// Leave is stored per employee per month on the first day of that month; month 07 of year
        /// Y becomes Y-07-01. The check and the UPDATE both match that exact date with '%Y-%m-%d'.
        /// </summary>
        public int AddEditLeaveData(string month, int year, int EmpGid, int LeaveDays, string Remarks, int UserId)
        {
            Hashtable htParam = new Hashtable();
            string MonthYear = year.ToString() + "-" + month + "-01";
            string strSql = "";
            if (checkLeaveData(MonthYear, EmpGid) == 0) // Insert Data
            {
                htParam.Add("@Month_Year", MonthYear);
                htParam.Add("@Emp_Gid", EmpGid);
                htParam.Add("@LeaveDay", LeaveDays);
                htParam.Add("@Remarks", Remarks);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);
                strSql = "INSERT INTO MonthlyEmployeeLeave (MonthYear,EmpGid,LeaveDay,Remarks,CreateDate,CreateBy) VALUES(@Month_Year,@Emp_Gid,@LeaveDay,@Remarks,@CreateDate,@User_Id )";
            }
            else
            {
                htParam.Add("@Month_Year", MonthYear);
                htParam.Add("@Emp_Gid", EmpGid);
                htParam.Add("@LeaveDay", LeaveDays);
                htParam.Add("@Remarks", Remarks);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);

                strSql = "UPDATE MonthlyEmployeeLeave	SET LeaveDay=@LeaveDay,Remarks=@Remarks,UpdateDate=@CreateDate,UpdateBy=@User_Id where  strftime('%Y-%m-%d', MonthYear)=@Month_Year and EmpGid=@Emp_Gid";
            }
            return dc.ExecuteNonQuery(strSql, htParam);

        }
        public int checkLeaveData(string Month_Year,int EmpGid)
        {
            int valExists = 0;
            string strSql = "select  count(1) from MonthlyEmployeeLeave where EmpGid="+EmpGid+ " and  strftime('%Y-%m-%d', MonthYear)='" + EscapeSql(Month_Year) + "'";
            DataTable dt = dc.SelectDs(strSql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                valExists = Convert.ToInt32(dt.Rows[0][0]);
            }
            return valExists;
        }
        /// <summary>
        /// Holiday data is kept per month, not per employee, and is selected by year-month.
        /// </summary>
        public DataTable GetHolidayData(string month, int year, int UserId)
        {
            string strSql;
            strSql = "SELECT MonthYear, " +
            "HoliDay,WorkingDay,Remarks FROM MonthlyHolidays " +
            "where strftime('%Y-%m', MonthYear)='"+year+"-"+EscapeSql(month)+"'";
            return dc.SelectDs(strSql).Tables[0];
        }
        /// <summary>
        /// Upserts the month's holiday and working-day counts, stored on the first day of the month
        /// like leave. checkHolidayData matches by year-month, while the UPDATE matches the exact
        /// first-of-month date.
        /// </summary>
        public int AddEditHolidayData(string month, int year, int HoliDay, int WorkingDay, string Remarks, int UserId)
        {
            Hashtable htParam = new Hashtable();
            string MonthYear = year.ToString() + "-" + month + "-01";
            string strSql = "";
            if (checkHolidayData(month, year) == 0) // Insert Data
            {
                htParam.Add("@Month_Year", MonthYear);
                htParam.Add("@HoliDay", HoliDay);
                htParam.Add("@WorkingDay", WorkingDay);
                htParam.Add("@Remarks", Remarks);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);
                strSql = " INSERT INTO MonthlyHolidays(MonthYear,HoliDay,WorkingDay,Remarks,CreateDate,CreateBy)VALUES (@Month_Year,@HoliDay,@WorkingDay,@Remarks,@CreateDate,@User_Id )";
            }
            else
            {
                htParam.Add("@Month_Year", MonthYear);
                htParam.Add("@HoliDay", HoliDay);
                htParam.Add("@WorkingDay", WorkingDay);
                htParam.Add("@Remarks", Remarks);
                htParam.Add("@CreateDate", DateTime.Now);
                htParam.Add("@User_Id", UserId);
               
                strSql = "UPDATE MonthlyHolidays	SET HoliDay=@HoliDay,WorkingDay=@WorkingDay,Remarks=@Remarks,UpdateDate=@CreateDate,UpdateBy=@User_Id where  strftime('%Y-%m-%d', MonthYear)=@Month_Year";
            }
            return dc.ExecuteNonQuery(strSql, htParam);

        }
        /// <summary>
        /// Counts MonthlyHolidays rows whose MonthYear falls in the given year and month.
        /// </summary>
        public int checkHolidayData(string month, int year)
        {
            int valExists = 0;
            string strSql = "select  count(1) from MonthlyHolidays where strftime('%Y-%m', MonthYear)='" + year + "-" + EscapeSql(month) + "'";
            DataTable dt = dc.SelectDs(strSql).Tables[0];
            if (dt.Rows.Count > 0)
            {
                valExists = Convert.ToInt32(dt.Rows[0][0]);
            }
            return valExists;
        }
        /// <summary>
        /// Sends userid, ip and qtp to the stored procedure sp_loginlog and returns its result
        /// table.
        /// </summary>
        public DataTable UsersLogin(int userid,string ip,int qtp)
        {
            Hashtable htParam = new Hashtable();
            htParam.Add("@userid",userid);
            htParam.Add("@ip", ip);
            htParam.Add("@qtp", qtp);
            return dc.ExecuteStoredProcedureDataTable("sp_loginlog",htParam);
        }
        public DataTable EmpAttendance(int pid,int empid,DateTime fd,int qtype,string mempid)
        {
            Hashtable htParam = new Hashtable();
            htParam.Add("@pid", pid);
            htParam.Add("@empid", empid);
            htParam.Add("@fd", fd);
            htParam.Add("@qtype", qtype);
            htParam.Add("@multipleempid", mempid);
            return dc.ExecuteStoredProcedureDataTable("sp_employeeattendance", htParam);
        }
        #endregion
    }
}
