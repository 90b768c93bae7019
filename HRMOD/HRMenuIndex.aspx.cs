/*
 * Builds an HR menu page from the session's employee and role ids. On first load, the HRMODLogin
 * stored procedure fills grdhrmenu. As each row binds, its help link is pointed at a fixed page
 * and any "Default" header label is hidden. After the whole grid binds, ShowHideItemsInRow is
 * queried once per row to decide whether that row's line-break label shows.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

public partial class HRMenuIndex : System.Web.UI.Page
{
    #region VAR DECLARATION

    SqlConnection con = new SqlConnection(System.Configuration.ConfigurationSettings.AppSettings["LocalSqlServer"]);
    SqlCommand cmd;
    SqlDataAdapter adap;

    int userid;

    #endregion

    protected void Page_Load(object sender, EventArgs e)
    {
        // Without a ROLE session value the user is redirected to the error page, and
        // Response.Redirect ends the request before the session reads below.
        if (Session["ROLE"] == null)
        {
            Response.Redirect("/ERRORPAGE.htm");
        }
        userid = Convert.ToInt32(Session["userid"].ToString());
        // The grid is bound only on first load; postbacks rely on view state to keep its rows.
        if (!IsPostBack)
        {
            hrmenu();
        }
    }
    protected void grdhrmenu_OnRowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            LinkButton lbHelplink = (e.Row.FindControl("lbHelplink") as LinkButton);
            Label lblHdrName = (e.Row.FindControl("lblHdrName") as Label);
            lbHelplink.PostBackUrl = "../verinformation.html";
            // Only the exact text "Default" hides the header label.
            if (lblHdrName.Text == "Default")
            {
                lblHdrName.Visible = false;
            }
        }
    }

    public void hrmenu()
    {
        DataSet ds = new DataSet();
        SqlCommand cmd = new SqlCommand("HRMODLogin", con);
        cmd.CommandType = CommandType.StoredProcedure;
        cmd.Parameters.Add("@Emp_Id", SqlDbType.Int).Value = Convert.ToInt32(Session["Emp_ID"].ToString());
        cmd.Parameters.Add("@Role_Id", SqlDbType.Int).Value = Convert.ToInt32(Session["ROLE"].ToString());
        SqlDataAdapter adap = new SqlDataAdapter(cmd);
        // A timeout of 0 lets the procedure run with no time limit.
        adap.SelectCommand.CommandTimeout = 0;
        adap.Fill(ds);
        grdhrmenu.DataSource = ds;
        grdhrmenu.DataBind();
    }
    protected void grdhrmenu_databound(object sender, EventArgs e)
    {
        // sno starts at 1 and grows only when a row returns status 1. For example, if rows 0 and 1
        // return 1, row 2 is sent sno 3.
        int sno = 1;  //Control reset at Each Databind
        {
            for (int i = 0; i < grdhrmenu.Rows.Count; i++)
            {
                // One procedure call per grid row, each filling a new DataSet.
                cmd = new SqlCommand("ShowHideItemsInRow", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Emp_ID", SqlDbType.Int).Value = Convert.ToInt32(Session["Emp_ID"].ToString());
                cmd.Parameters.Add("@Role_ID", SqlDbType.Int).Value = Convert.ToInt32(Session["Role"].ToString());
                LinkButton lbPagelink = (LinkButton)grdhrmenu.Rows[i].FindControl("lbPagelink");
                cmd.Parameters.Add("@Menu", SqlDbType.NVarChar).Value = lbPagelink.Text;
                cmd.Parameters.Add("@sno", SqlDbType.Int).Value = sno;
                adap = new SqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                adap.Fill(ds);
                {
                    Label lblMenuRow = ((Label)grdhrmenu.Rows[i].FindControl("lblMenuRow"));
                    // Only the first row of the first result table is read. Status 1 shows the
                    // label as a line break and advances sno; any other value hides the label.
                    if (Convert.ToInt32(ds.Tables[0].Rows[0]["returnstatus"]) == 1)
                    {
                        if (lblMenuRow != null)
                        {
                            lblMenuRow.Visible = true;
                            lblMenuRow.Text = "<br/>";
                        }
                        sno = sno + 1;
                    }
                    else if (lblMenuRow != null)
                    {
                        lblMenuRow.Visible = false;
                    }
                }
            }
        }
    }
}
