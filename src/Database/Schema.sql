-- The tables of Attendance.db; dbConnectionSqlite runs this file when it creates the database.
CREATE TABLE Employee (
    EmpGid INTEGER PRIMARY KEY AUTOINCREMENT,
    EmpId VARCHAR(50),
    Name VARCHAR(100),
    Status INT,
    StatusName VARCHAR(20),
    StatusDate DATETIME,
    CardNo VARCHAR(50),
    CreateDate DATETIME,
    CreateBy INT,
    UpdateDate DATETIME,
    UpdateBy INT
);
CREATE TABLE EmployeeOriginal (
    EmpId VARCHAR(50),
    Name VARCHAR(100),
    CardNo VARCHAR(50),
    Department VARCHAR(100),
    Designation VARCHAR(100),
    Status VARCHAR(20),
    ProcessStatus INT DEFAULT 0
);
CREATE TABLE Attendance (
    EmpGid INT,
    AttDate DATETIME,
    InTime DATETIME,
    OutTime DATETIME,
    Status INT,
    Remarks VARCHAR(200),
    CreateDate DATETIME,
    CreateBy INT
);
CREATE TABLE AttendanceDataOriginal (
    SLNo INT,
    CardID VARCHAR(50),
    EmpID VARCHAR(50),
    Name VARCHAR(100),
    Date DATETIME,
    FirstIN VARCHAR(20),
    LastOUT VARCHAR(20),
    TerminalFirst VARCHAR(50),
    TerminalLast VARCHAR(50),
    DoorFirst VARCHAR(50),
    DoorLast VARCHAR(50),
    ProcessStatus INT DEFAULT 0
);
CREATE TABLE Configuration (
    Id INT PRIMARY KEY,
    InTime DATETIME,
    OutTime DATETIME,
    LateCountTime DATETIME,
    CreateDate DATETIME,
    CreateBy INT,
    UpdateDate DATETIME,
    UpdateBy INT
);
CREATE TABLE MonthlyEmployeeLeave (
    MonthYear DATETIME,
    EmpGid INT,
    LeaveDay INT,
    Remarks VARCHAR(200),
    CreateDate DATETIME,
    CreateBy INT,
    UpdateDate DATETIME,
    UpdateBy INT
);
CREATE TABLE MonthlyHolidays (
    MonthYear DATETIME,
    HoliDay INT,
    WorkingDay INT,
    Remarks VARCHAR(200),
    CreateDate DATETIME,
    CreateBy INT,
    UpdateDate DATETIME,
    UpdateBy INT
);
CREATE TABLE [User] (
    UserId INTEGER PRIMARY KEY AUTOINCREMENT,
    UserName VARCHAR(50),
    Pasward VARCHAR(50),
    IsAdmin INT
);
CREATE TABLE LoginLog (
    UserId INT,
    Ip VARCHAR(50),
    Qtp INT,
    LoginTime DATETIME
);
-- No call adds a user: the database starts with one administrator.
INSERT INTO [User] (UserName, Pasward, IsAdmin) VALUES ('admin', 'admin', 1);
