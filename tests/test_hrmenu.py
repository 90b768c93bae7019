import re, urllib.request


def field(row, pattern):
    found = re.search(pattern, row)
    return found and found.group(1)


def menu(site, emp, role):
    """Signs in through the stand-in and reads each grid row: S.No, header, ID, link text, link target, separator."""
    opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor())
    with opener.open('%s/stubs/Login.aspx?emp=%d&role=%d' % (site, emp, role), timeout=120) as response:
        page = response.read().decode()
    return [tuple(field(row, name + r'_\d+"[^>]*>(.*?)</') for name in ('lblSno', 'lblHdrName', 'lblReportId', 'lbPagelink'))
            + (field(row, r'&quot;,&quot;&quot;,&quot;(.*?)&quot;'), field(row, r'lblMenuRow_\d+"[^>]*>(.*?)</'))
            for row in page.split('<tr>')[2:]]


def test_visitor_without_session_is_sent_to_error_page(site):
    with urllib.request.urlopen(site + '/HRMOD/HRMenuIndex.aspx', timeout=120) as response:
        assert response.geturl() == site + '/ERRORPAGE.htm'
        assert 'not signed in' in response.read().decode()


def test_signed_in_employee_sees_the_role_menu_in_order(site):
    assert [row[:5] for row in menu(site, 1, 1)] == [
        ('1', None, '1', 'Employee Details', 'EmployeeDetails.aspx'),
        ('2', None, '2', 'Leave Entry', 'LeaveEntry.aspx'),
        ('3', 'Attendance', '3', 'Attendance Entry', 'AttendanceEntry.aspx'),
        ('4', 'Attendance', '4', 'Attendance Report', 'AttendanceReport.aspx'),
        ('5', 'Payroll', '5', 'Salary Slip', 'SalarySlip.aspx'),
        ('6', 'Payroll', '6', 'Payroll Report', 'PayrollReport.aspx')]
    assert [row[:5] for row in menu(site, 3, 2)] == [
        ('1', None, '2', 'Leave Entry', 'LeaveEntry.aspx'),
        ('2', 'Payroll', '5', 'Salary Slip', 'SalarySlip.aspx')]


def test_line_break_before_each_header_group_after_the_first(site):
    assert [row[5] for row in menu(site, 1, 1)] == [None, None, '<br/>', None, '<br/>', None]
