-- The HR module's database: the menu's entries, the entries granted to each role, and the two
-- procedures that the HR menu page calls. Batches are separated by GO lines.
CREATE TABLE HRMenu (
    ReportId INT NOT NULL PRIMARY KEY,
    HeaderName NVARCHAR(50) NOT NULL,
    ReportName NVARCHAR(100) NOT NULL,
    PageName NVARCHAR(200) NOT NULL,
    HelpURL NVARCHAR(200) NULL
)
GO
CREATE TABLE HRRoleMenu (
    Role_Id INT NOT NULL,
    ReportId INT NOT NULL REFERENCES HRMenu (ReportId),
    PRIMARY KEY (Role_Id, ReportId)
)
GO
INSERT INTO HRMenu (ReportId, HeaderName, ReportName, PageName, HelpURL) VALUES
    (1, 'Default', 'Employee Details', '~/HRMOD/EmployeeDetails.aspx', 'Help'),
    (2, 'Default', 'Leave Entry', '~/HRMOD/LeaveEntry.aspx', 'Help'),
    (3, 'Attendance', 'Attendance Entry', '~/HRMOD/AttendanceEntry.aspx', 'Help'),
    (4, 'Attendance', 'Attendance Report', '~/HRMOD/AttendanceReport.aspx', 'Help'),
    (5, 'Payroll', 'Salary Slip', '~/HRMOD/SalarySlip.aspx', 'Help'),
    (6, 'Payroll', 'Payroll Report', '~/HRMOD/PayrollReport.aspx', 'Help')
GO
-- Role 1 (HR manager) sees every entry; role 2 (employee) sees two.
INSERT INTO HRRoleMenu (Role_Id, ReportId) VALUES
    (1, 1), (1, 2), (1, 3), (1, 4), (1, 5), (1, 6),
    (2, 2), (2, 5)
GO
-- The role's menu in menu order: the header groups in the order of their first ReportId, then by ReportId.
CREATE PROCEDURE HRMODLogin @Emp_Id INT, @Role_Id INT AS
SELECT m.HeaderName, m.ReportId, m.ReportName, m.PageName, m.HelpURL
FROM HRMenu m JOIN HRRoleMenu r ON r.ReportId = m.ReportId
WHERE r.Role_Id = @Role_Id
ORDER BY (SELECT MIN(g.ReportId) FROM HRMenu g JOIN HRRoleMenu gr ON gr.ReportId = g.ReportId
          WHERE gr.Role_Id = @Role_Id AND g.HeaderName = m.HeaderName), m.ReportId
GO
-- returnstatus 1 when @Menu is the first entry of a header group of the role's menu and that group is
-- group number @sno + 1 in menu order; else 0.
CREATE PROCEDURE ShowHideItemsInRow @Emp_ID INT, @Role_ID INT, @Menu NVARCHAR(100), @sno INT AS
SELECT CASE WHEN EXISTS (
    SELECT 1 FROM HRMenu m JOIN HRRoleMenu r ON r.ReportId = m.ReportId
    WHERE r.Role_Id = @Role_ID AND m.ReportName = @Menu
      AND m.ReportId = (SELECT MIN(g.ReportId) FROM HRMenu g JOIN HRRoleMenu gr ON gr.ReportId = g.ReportId
                        WHERE gr.Role_Id = @Role_ID AND g.HeaderName = m.HeaderName)
      AND (SELECT COUNT(DISTINCT h.HeaderName) FROM HRMenu h JOIN HRRoleMenu hr ON hr.ReportId = h.ReportId
           WHERE hr.Role_Id = @Role_ID AND h.ReportId <= m.ReportId) = @sno + 1
) THEN 1 ELSE 0 END AS returnstatus
GO
