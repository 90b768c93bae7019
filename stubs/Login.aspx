<%@ page language="C#" %>
<%-- Stand-in for the larger program's sign-in, not a real one: no password. It takes the employee id
     and the role id from the query string (?emp=3&role=2), sets the session values that the HR menu
     reads and sends the visitor on to it. --%>
<script runat="server">
    protected void Page_Load(object sender, EventArgs e)
    {
        Session["userid"] = Request.QueryString["emp"];
        Session["Emp_ID"] = Request.QueryString["emp"];
        Session["ROLE"] = Request.QueryString["role"];
        Response.Redirect("~/HRMOD/HRMenuIndex.aspx");
    }
</script>
