/*
 * Tests the data layer end to end against a real Attendance.db. The constructor deletes the file,
 * so the first call through clsProjectSqlite builds it again from Schema.sql. Dispose restores the
 * culture that two tests switch to fi-FI. The helpers add employees through the entry path, count
 * rows straight through dbConnectionSqlite and pick rows by EmpId, so most asserts do not depend
 * on row order.
 */
using AttendanceSolution.Class;
using AttendanceSolution.DBConnection;
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

// Each test starts on a fresh Attendance.db; xunit runs the tests of one class one after another.
public class clsProjectSqliteTests : IDisposable
{
    /// <summary>
    /// A new instance for each test, since xunit constructs the class once per test.
    /// </summary>
    clsProjectSqlite project = new clsProjectSqlite();
    DateTime day = new DateTime(2026, 12, 1);
    /// <summary>
    /// Captured before any test changes it, so Dispose can put it back for the tests that run
    /// afterwards.
    /// </summary>
    CultureInfo culture = CultureInfo.CurrentCulture;

    public clsProjectSqliteTests()
    {
        // Removing the file makes OpenConnection treat it as new and run Schema.sql again;
        // File.Delete does not throw when the file is absent.
        File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Attendance.db"));
    }

    public void Dispose()
    {
        CultureInfo.CurrentCulture = culture;
    }

    int AddEmployee(string empId, int status)
    {
        // An EmpGid of 0 makes AddEditEmployeeData insert. The new key is read back through
        // getAllEmployee, which, unlike getEmployee, also returns employees with status 0.
        project.AddEditEmployeeData(0, empId, "Name " + empId, "C" + empId, status, 1);
        return Convert.ToInt32(project.getAllEmployee(empId).Rows[0]["EmpGid"]);
    }

    static int Count(string table)
    {
        // Goes around clsProjectSqlite to see raw table contents, such as import tables being
        // emptied by processing.
        return Convert.ToInt32(new dbConnectionSqlite().SelectDs("select count(1) from " + table).Tables[0].Rows[0][0]);
    }

    static DataRow Row(DataTable dt, string empId)
    {
        // Single throws when the EmpId is missing or repeated, so each lookup also asserts exactly
        // one row for that employee.
        return dt.Rows.Cast<DataRow>().Single(r => r["EmpId"].ToString() == empId);
    }

    [Fact]
    public void EmployeeImportAddsThenUpdatesEvenAnInactiveEmployee()
    {
        project.AddEmployeeOriginal("E1", "Ann", "C1", "Sales", "Clerk", "Active");
        project.AddEmployeeOriginal("E2", "Bob", "C2", "Sales", "Clerk", "Left");
        // The status text "Left" is expected to come out as Inactive, and processing is expected
        // to empty EmployeeOriginal.
        DataTable dt = project.ExecuteEmployeeProcess(1);
        Assert.Equal(new[] { "Active", "Inactive" }, dt.Rows.Cast<DataRow>().Select(r => r["StatusName"].ToString()));
        Assert.Equal(0, Count("EmployeeOriginal"));

        // A second import of E2 with lowercase "active" and a new card must update the existing
        // employee: still two rows, card C9 and status 1.
        project.AddEmployeeOriginal("E2", "Bob", "C9", "Sales", "Clerk", "active");
        dt = project.ExecuteEmployeeProcess(1);
        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal("C9", Row(dt, "E2")["CardNo"]);
        Assert.Equal(1, project.checkEmpStatus(Convert.ToInt32(project.getEmployee("E2").Rows[0]["EmpGid"])));
    }

    [Fact]
    public void EmployeeEntryInsertsThenUpdatesAndLookUpLeavesInactiveOut()
    {
        int empGid = AddEmployee("E1", 1);
        Assert.Single(project.getEmployee("E1").Rows);

        // Passing the existing key with status 0 updates the row. getEmployee then finds nothing,
        // while getAllEmployee still returns the renamed row.
        project.AddEditEmployeeData(empGid, "E1", "Ann", "C7", 0, 1);
        Assert.Empty(project.getEmployee("E1").Rows);
        Assert.Equal("Ann", project.getAllEmployee("E1").Rows[0]["Name"]);
        Assert.Equal("Inactive", project.getEmployeeAll(1).Rows[0]["StatusName"]);
        Assert.Equal(0, project.checkEmpStatus(empGid));
    }

    [Fact]
    public void AttendanceImportStoresTheTimeClockRows()
    {
        AddEmployee("E1", 1);
        // E2 is inactive, yet its clock row is still stored, as checkAttendance shows below; an
        // EmpGid of 0 matches no employee.
        int inactive = AddEmployee("E2", 0);
        project.AddAttendanceOriginal(1, "C1", "E1", "Ann", day, "09:05:00", "--:--:--", "T1", "T1", "D1", "D1");
        project.AddAttendanceOriginal(2, "C2", "E2", "Bob", day, "09:10:00", "17:00:00", "T1", "T1", "D1", "D1");
        project.AddAttendanceOriginal(3, "C3", "E3", "Cy", day, "09:20:00", "17:00:00", "T1", "T1", "D1", "D1");
        DataTable dt = project.ExecuteAttendanceProcess(day, day, 1);
        Assert.Equal("09:05:00", Row(dt, "E1")["InTime"]);
        Assert.Equal("00:00:00", Row(dt, "E1")["OutTime"]);
        Assert.Equal(day, Row(dt, "E1")["AttDate"]);
        Assert.Equal(1, project.checkAttendance(inactive, day));
        Assert.Equal(0, project.checkAttendance(0, day));

        // E3's row waits in the import table until E3 is an employee.
        Assert.Equal(1, Count("AttendanceDataOriginal"));
        // Once E3 exists, processing again takes the waiting row and leaves the import table
        // empty.
        AddEmployee("E3", 1);
        Assert.Equal("09:20:00", Row(project.ExecuteAttendanceProcess(day, day, 1), "E3")["InTime"]);
        Assert.Equal(0, Count("AttendanceDataOriginal"));
    }

    [Fact]
    public void AttendanceEntryUpdatesTheSameDayAndManualEntryFillsTheRange()
    {
        int empGid = AddEmployee("E1", 1);
        // A second entry for the same employee and day replaces the first, leaving one row with
        // the later in-time and remarks.
        project.AddEditAttendanceData(empGid, day, day.AddHours(9), day.AddHours(17), 1, "first", 1);
        project.AddEditAttendanceData(empGid, day, day.AddHours(8), day.AddHours(16), 1, "second", 1);
        Assert.Equal(1, project.checkAttendance(empGid, day));
        DataRow dr = Row(project.getAttendanceDaily(day, day, 1), "E1");
        Assert.Equal("08:00:00", dr["InTime"]);
        Assert.Equal("second", dr["Remarks"]);

        // Fills one row for each of the next three days, giving four rows with the first day, and
        // nothing on the fourth day after it.
        project.ExecuteManualAttendance(day.AddDays(1), day.AddDays(3), day.AddHours(9), day.AddHours(17), empGid, 2, "leave", 1);
        Assert.Equal(4, Count("Attendance"));
        Assert.Equal(0, project.checkAttendance(empGid, day.AddDays(4)));
    }

    [Fact]
    public void DailyAttendanceMarksLateAgainstTheConfiguredTime()
    {
        CultureInfo.CurrentCulture = new CultureInfo("fi-FI"); // "." separates both the date's and the time's parts
        // The late time is 9:15, so an in-time of exactly 9:15 counts as on time (Late 0) and 9:16
        // counts as late (Late 1). SQLite returns both as Int64.
        project.AddEditConfiguration(1, day.AddHours(9), day.AddHours(17), day.AddHours(9).AddMinutes(15), 1);
        project.AddEditAttendanceData(AddEmployee("E1", 1), day, day.AddHours(9).AddMinutes(15), day.AddHours(17), 1, "", 1);
        project.AddEditAttendanceData(AddEmployee("E2", 1), day, day.AddHours(9).AddMinutes(16), day.AddHours(17), 1, "", 1);
        // E3 is inactive and has no attendance, so the daily report and checkAttendanceDaily give
        // two for this day and zero for the next.
        AddEmployee("E3", 0);
        DataTable dt = project.getAttendanceDaily(day, day, 1);
        Assert.Equal(2, dt.Rows.Count);
        Assert.Equal(0L, Row(dt, "E1")["Late"]);
        Assert.Equal(1L, Row(dt, "E2")["Late"]);
        Assert.Equal(2, project.checkAttendanceDaily(day));
        Assert.Equal(0, project.checkAttendanceDaily(day.AddDays(1)));
    }

    [Fact]
    public void MonthlySummaryCountsPresentLateAndLeaveOfActiveEmployees()
    {
        CultureInfo.CurrentCulture = new CultureInfo("fi-FI");
        // The late time is 9:00 here. PRESENT counts the two days entered with 1, LATE only the
        // 10:00 one of those, and the day entered with 0 counts in neither. The row a month later
        // falls outside, LEAVE is the 3 days entered, and inactive E2 gives no row.
        project.AddEditConfiguration(1, day.AddHours(9), day.AddHours(17), day.AddHours(9), 1);
        int empGid = AddEmployee("E1", 1);
        project.AddEditAttendanceData(empGid, day, day.AddHours(9), day.AddHours(17), 1, "", 1);
        project.AddEditAttendanceData(empGid, day.AddDays(1), day.AddHours(10), day.AddHours(17), 1, "", 1);
        project.AddEditAttendanceData(empGid, day.AddDays(2), day.AddHours(10), day.AddHours(17), 0, "", 1);
        project.AddEditAttendanceData(empGid, day.AddMonths(1), day.AddHours(10), day.AddHours(17), 1, "", 1);
        project.AddEditLeaveData("12", 2026, empGid, 3, "", 1);
        project.AddEditAttendanceData(AddEmployee("E2", 0), day, day.AddHours(8), day.AddHours(17), 1, "", 1);

        DataRow dr = project.GetAttendanceDataMonthly("12", 2026, 1).Rows.Cast<DataRow>().Single();
        Assert.Equal("E1", dr["EmpId"]);
        Assert.Equal(new long[] { 2, 1, 3 }, new[] { dr["PRESENT"], dr["LATE"], dr["LEAVE"] }.Select(Convert.ToInt64));
    }

    [Fact]
    public void ConfigurationInsertsThenUpdates()
    {
        Assert.Equal(0, project.checkConfigData(1));
        project.AddEditConfiguration(1, day.AddHours(9), day.AddHours(17), day.AddHours(9), 1);
        // A second call for the same key updates the row: checkConfigData counts one and InTime
        // holds the later value.
        project.AddEditConfiguration(1, day.AddHours(8), day.AddHours(16), day.AddHours(8), 1);
        Assert.Equal(1, project.checkConfigData(1));
        DataTable dt = project.GetConfiguration(1, 1);
        Assert.Single(dt.Rows);
        Assert.Equal(day.AddHours(8), dt.Rows[0]["InTime"]);
    }

    [Fact]
    public void LoginChecksThePasswordAndChangePasswordReplacesIt()
    {
        // An admin user with password admin is expected to exist in a freshly built database.
        DataTable dt = project.checkLogin("admin", "admin");
        Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["IsAdmin"]));
        // The quotes must be taken as part of the password text, so no row comes back.
        Assert.Empty(project.checkLogin("admin", "wrong' or '1'='1").Rows);

        // ChangePassword is expected to return 1, and afterwards only the new password logs in.
        Assert.Equal(1, project.ChangePassword(Convert.ToInt32(dt.Rows[0]["UserId"]), "secret"));
        Assert.Empty(project.checkLogin("admin", "admin").Rows);
        Assert.Single(project.checkLogin("admin", "secret").Rows);
    }

    [Fact]
    public void LeaveInsertsThenUpdatesTheSameMonth()
    {
        int empGid = AddEmployee("E1", 1);
        project.AddEditLeaveData("12", 2026, empGid, 2, "first", 1);
        // The same month and year updates the existing row. checkLeaveData takes the month's first
        // day as yyyy-MM-dd text, while GetLeaveData takes the month string and the year.
        project.AddEditLeaveData("12", 2026, empGid, 4, "second", 1);
        Assert.Equal(1, project.checkLeaveData("2026-12-01", empGid));
        DataRow dr = project.GetLeaveData("12", 2026, empGid, 1).Rows.Cast<DataRow>().Single();
        Assert.Equal(4, Convert.ToInt32(dr["LeaveDay"]));
        Assert.Equal("second", dr["Remarks"]);
        Assert.Empty(project.GetLeaveData("11", 2026, empGid, 1).Rows);
    }

    [Fact]
    public void HolidaysInsertThenUpdateTheSameMonth()
    {
        project.AddEditHolidayData("12", 2026, 8, 23, "first", 1);
        // The same month and year replaces HoliDay 8 with 9 instead of adding a row.
        project.AddEditHolidayData("12", 2026, 9, 22, "second", 1);
        Assert.Equal(1, project.checkHolidayData("12", 2026));
        DataRow dr = project.GetHolidayData("12", 2026, 1).Rows.Cast<DataRow>().Single();
        Assert.Equal(9, Convert.ToInt32(dr["HoliDay"]));
        Assert.Equal(0, project.checkHolidayData("11", 2026));
    }
    static string[] EmpIds(DataTable dt)
    {
        return dt.Rows.Cast<DataRow>().Select(r => r["EmpId"].ToString()).ToArray();
    }

    [Fact]
    public void DateWiseReportKeepsTheDaysOfTheRangeAndOfThatEmployee()
    {
        int empGid = AddEmployee("E1", 1);
        project.ExecuteManualAttendance(day, day.AddDays(3), day.AddHours(9), day.AddHours(17), empGid, 1, "", 1);
        project.AddEditAttendanceData(AddEmployee("E2", 1), day.AddDays(1), day.AddHours(9), day.AddHours(17), 1, "", 1);
        // The range starts at noon of the second day, yet that day is included, so only the date
        // part counts; E2's row is left out by empGid.
        DataTable dt = project.GetAttendanceDataDateWise(day.AddDays(1).AddHours(12), day.AddDays(2), empGid, 1);
        Assert.Equal(new[] { day.AddDays(1), day.AddDays(2) }, dt.Rows.Cast<DataRow>().Select(r => (DateTime)r["AttDate"]));
        Assert.Equal(new[] { "E1", "E1" }, EmpIds(dt));
        Assert.Equal("09:00:00", dt.Rows[0]["InTime"]);
    }

    [Fact]
    public void LoginLogReturnsThatUsersLoginsNewestFirst()
    {
        project.UsersLogin(1, "127.0.0.1", 1);
        project.UsersLogin(2, "127.0.0.2", 1);
        // Each call stores one login and returns that user's log newest first, so user 2's login
        // does not appear.
        DataTable dt = project.UsersLogin(1, "127.0.0.3", 1);
        Assert.Equal(new[] { "127.0.0.3", "127.0.0.1" }, dt.Rows.Cast<DataRow>().Select(r => r["Ip"].ToString()));
    }

    [Fact]
    public void EmpAttendancePicksTheEmployeesByQueryType()
    {
        foreach (string empId in new[] { "E1", "E2", "E3" })
        {
            int empGid = AddEmployee(empId, empId == "E3" ? 0 : 1);
            project.ExecuteManualAttendance(day, day.AddDays(1), day.AddHours(9), day.AddHours(17), empGid, 1, "", 1);
        }
        int e2 = Convert.ToInt32(project.getEmployee("E2").Rows[0]["EmpGid"]);
        // Query type 1 picks one EmpGid, type 2 a comma-separated EmpId list (inactive E3
        // included), and type 0 only the active employees.
        Assert.Equal(new[] { "E2" }, EmpIds(project.EmpAttendance(0, e2, day, 1, "")));
        Assert.Equal(new[] { "E1", "E3" }, EmpIds(project.EmpAttendance(0, 0, day, 2, "E1, E3")));
        Assert.Equal(new[] { "E1", "E2" }, EmpIds(project.EmpAttendance(0, 0, day, 0, "")));
    }
}
