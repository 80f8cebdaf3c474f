-- The attendance of the day @fd: of employee @empid (qtype 1), of the EmpIds listed in @multipleempid (qtype 2), else of every active employee.
SELECT E.EmpId
, E.Name
, A.AttDate
, substr(A.InTime, 12) AS InTime
, substr(A.OutTime, 12) AS OutTime
, A.Status
, A.Remarks
FROM Attendance A INNER JOIN Employee E ON E.EmpGid = A.EmpGid
WHERE date(A.AttDate) = date(@fd)
AND ((@qtype = 1 AND A.EmpGid = @empid)
  OR (@qtype = 2 AND instr(',' || replace(@multipleempid, ' ', '') || ',', ',' || E.EmpId || ',') > 0)
  OR (@qtype NOT IN (1, 2) AND E.Status = 1))
ORDER BY E.EmpId;
