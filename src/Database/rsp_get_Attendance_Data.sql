-- The date-wise attendance report of one employee.
SELECT @Comp_Name AS Comp_Name
, @Comp_Address AS Comp_Address
, @Report_Name AS Report_Name
, E.EmpId
, E.Name
, A.AttDate
, substr(A.InTime, 12) AS InTime
, substr(A.OutTime, 12) AS OutTime
, A.Status
, A.Remarks
FROM Attendance A INNER JOIN Employee E ON E.EmpGid = A.EmpGid
WHERE A.EmpGid = @Emp_Gid
AND date(A.AttDate) BETWEEN date(@From_Dt) AND date(@To_Dt)
ORDER BY A.AttDate;
