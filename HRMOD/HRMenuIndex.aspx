<%@ page title="" language="C#" autoeventwireup="true" masterpagefile="~/HRMOD/HRSubSiteMaster.master" codefile="~/HRMOD/HRMenuIndex.aspx.cs" inherits="HRMenuIndex" enableEventValidation="false" maintainScrollPositionOnPostback="true" %>

<asp:Content ID="Content1" ContentPlaceHolderID="head" runat="server">
</asp:Content>
<asp:Content ID="Content2" ContentPlaceHolderID="MainContent" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server">
    </asp:ScriptManager>
        <center>
            <div>
                <center>
                    <div>
                        <center>
                            <asp:Label ID="Label1" runat="server" CssClass="lbl" Text="HR"></asp:Label>
                        </center>
                    </div>
                    <asp:GridView ID="grdhrmenu" runat="server" AutoGenerateColumns="False" GridLines="Both"
                        CssClass="grid-view" BackColor="WhiteSmoke" Width="800px"
                        OnDataBound="grdhrmenu_databound" OnRowDataBound="grdhrmenu_OnRowDataBound">
                        <Columns>
                            <asp:TemplateField HeaderText="S.No" HeaderStyle-HorizontalAlign="Center" HeaderStyle-Width="">
                                <ItemTemplate>
                                    <center>
                                        <asp:Label ID="lblSno" runat="server" CssClass="grid_view_lnk_button" Text='<%# Container.DisplayIndex + 1 %>'></asp:Label>
                                    </center>
                                </ItemTemplate>
                                <ItemStyle HorizontalAlign="Center" />
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Header Name" HeaderStyle-HorizontalAlign="Center" HeaderStyle-Width="">
                                <ItemTemplate>
                                    <center>
                                        <asp:Label ID="lblHdrName" runat="server" CssClass="grid_view_lnk_button" Text='<%# Eval("HeaderName") %>'></asp:Label>
                                    </center>
                                </ItemTemplate>
                                <ItemStyle HorizontalAlign="Center" />
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="ID" HeaderStyle-HorizontalAlign="Center">
                                <ItemTemplate>
                                    <center>
                                        <asp:Label ID="lblReportId" runat="server" CssClass="grid_view_lnk_button" Text='<%# Eval("ReportId") %>'></asp:Label>
                                    </center>
                                </ItemTemplate>
                                <ItemStyle HorizontalAlign="Center" />
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Menu" HeaderStyle-HorizontalAlign="Center">
                                <ItemTemplate>
                                    <asp:Label ID="lblMenuRow" runat="server" Visible="false"></asp:Label>
                                    <asp:LinkButton ID="lbPagelink" runat="server" CssClass="grid_view_lnk_button" Style="text-decoration: none;" Text='<%# Eval("ReportName") %>' PostBackUrl='<%# Eval("PageName") %>'></asp:LinkButton>
                                </ItemTemplate>
                                <ItemStyle HorizontalAlign="Left" />
                            </asp:TemplateField>
                            <asp:TemplateField HeaderText="Help" HeaderStyle-HorizontalAlign="Center" Visible="false">
                                <ItemTemplate>
                                    <center>
                                        <asp:LinkButton ID="lbHelplink" runat="server" CssClass="grid_view_lnk_button" Text='<%# Eval("HelpURL") %>'></asp:LinkButton>
                                    </center>
                                </ItemTemplate>
                                <ItemStyle HorizontalAlign="Center" />
                            </asp:TemplateField>
                        </Columns>
                    </asp:GridView>
                    <br />
                    <br />
                    <br />
                </center>
            </div>
        </center>
    </body>
    </html>
</asp:Content>
