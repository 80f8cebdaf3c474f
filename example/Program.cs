/*
 * Runs the data layer once on sample data. Two employees are imported and processed, and office
 * hours are saved. Two time-clock rows for one day are imported and processed, and a text is
 * encrypted and then decrypted with a password. After each step except the last, the returned
 * table is printed one row per line.
 */
using AttendanceSolution.Class;
using System;
using System.Data;

// Goes through the main flow of the data layer against Attendance.db beside this program.
class Program
{
    /// <summary>
    /// Prints each row's values in the table's column order, joined with " | ".
    /// </summary>
    static void Print(string title, DataTable dt)
    {
        Console.WriteLine("== " + title);
        foreach (DataRow dr in dt.Rows)
        {
            Console.WriteLine(string.Join(" | ", dr.ItemArray));
        }
    }

    static void Main()
    {
        clsProjectSqlite project = new clsProjectSqlite();
        DateTime day = new DateTime(2026, 12, 1);

        project.AddEmployeeOriginal("E1", "Ann", "C1", "Sales", "Clerk", "Active");
        project.AddEmployeeOriginal("E2", "Bob", "C2", "Stores", "Keeper", "Active");
        Print("Employees", project.ExecuteEmployeeProcess(1));

        project.AddEditConfiguration(1, day.AddHours(9), day.AddHours(17), day.AddHours(9).AddMinutes(15), 1);
        Print("Office hours", project.GetConfiguration(1, 1));

        project.AddAttendanceOriginal(1, "C1", "E1", "Ann", day, "09:05:00", "17:10:00", "T1", "T1", "D1", "D1");
        // An out time of --:--:-- stands for no out time; the tests expect it back as 00:00:00.
        project.AddAttendanceOriginal(2, "C2", "E2", "Bob", day, "09:40:00", "--:--:--", "T1", "T1", "D1", "D1");
        Print("Daily attendance", project.ExecuteAttendanceProcess(day, day, 1));

        EncryptionDecryption crypt = new EncryptionDecryption();
        string secret = crypt.Encrypt("attendance", "pass");
        Console.WriteLine("== Encrypted: " + secret + " decrypted: " + crypt.Decrypt(secret, "pass"));
    }
}
