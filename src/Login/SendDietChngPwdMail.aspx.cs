/*
 * On the first, non-postback load, checks that the session holds a user ID, group ID, product and
 * session key, each check running only if the earlier ones passed. For product "DIET" the key must
 * also equal the token fetched for that user and group. If every check passes, it reads the user's
 * stored password bytes from the user's database, decompresses them to ASCII text and mails them
 * with the user's details through SendMailToUser. Each step appends to a trace string that is
 * logged once at the end.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Data;
using System.Web.Profile;
using Microsoft.Practices.EnterpriseLibrary.Data;

//---------For Dynamic ODIN----------
using iNetNetAUTH;
using FT.TradingBL;

public partial class SendDietChngPwdMail : FT.BasePage
{
    /// <summary>
    /// Typed view of the request's profile that hides the base property; the cast throws if the
    /// profile is another type.
    /// </summary>
    protected new DefaultProfile Profile
    {
        get { return (DefaultProfile)Context.Profile; }
    }

    /// <summary>
    /// Typed access to the application object; the cast fails at runtime if the application class
    /// is not global_asax.
    /// </summary>
    protected new global_asax ApplicationInstance
    {
        get { return (global_asax)this.Context.ApplicationInstance; }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        string strMessage = string.Empty;
        StringBuilder strConsoleInput = new StringBuilder();
        try
        {
            // On a postback nothing is checked, and only the empty trace is logged.
            if (!Page.IsPostBack)
            {
                bool boolValidationFailed = false;
                string strUserID = string.Empty;
                string strGroupID = string.Empty;
                string strSessionID = string.Empty;
                string strProduct = string.Empty;

                // Length is tested before Trim, so a value of spaces passes here and becomes an
                // empty ID. A failure sets the flag, and that flag skips every later check.
                if (Session["UserID"] == null || Session["UserID"].ToString().Length == 0)
                {
                    boolValidationFailed = true;
                    strConsoleInput.Append(" | UserID passed in QueryString is invalid");
                }
                else
                {
                    strUserID = Convert.ToString(Session["UserID"]).Trim();
                    strConsoleInput.Append(" | UserID passed : " + strUserID);
                }
                if (!boolValidationFailed)
                {
                    if (Session["GroupId"] == null || Session["GroupId"].ToString().Length == 0)
                    {
                        boolValidationFailed = true;
                        strConsoleInput.Append(" | GroupId passed in QueryString is invalid");
                    }
                    else
                    {
                        strGroupID = Convert.ToString(Session["GroupId"]).Trim();
                        strConsoleInput.Append(" | GroupId passed : " + strGroupID);
                    }
                }
                if (!boolValidationFailed)
                {
                    if (Session["Product"] == null || Session["Product"].ToString().Length == 0)
                    {
                        boolValidationFailed = true;
                        strConsoleInput.Append(" | Product passed in QueryString is invalid");
                    }
                    else
                    {
                        strProduct = Convert.ToString(Session["Product"]).Trim();
                        strConsoleInput.Append(" | Product passed : " + strProduct);
                    }
                }

                 if (!boolValidationFailed)
                {
                    if (Session["SessionID"] == null || Session["SessionID"].ToString().Length == 0)
                    {
                        boolValidationFailed = true;
                        strConsoleInput.Append(" | Key passed in QueryString is invalid");
                    }
                    else
                    {
                        strSessionID = Convert.ToString(Session["SessionID"]).Trim();
                        strConsoleInput.Append(" | Key passed");

                        // The token is fetched for every product but compared only for DIET.
                        // Product "diet" becomes "DIET" through ToUpper and is compared, while any
                        // other product passes with any non-empty key.
                        string TkID = FT.iNetNet.CommonMethods.GetSessionId(strUserID, strGroupID, 0);
                        strConsoleInput.Append(" | Token Id fetched from DB");
                        if (strProduct.Trim().ToUpper() == "DIET" && (strSessionID.Trim().Equals(TkID) == false))
                        {
                            boolValidationFailed = true;
                            strConsoleInput.Append(" | Session is invalid for Diet user");
                        }
                        
                    }
                }               
                if (!boolValidationFailed)
                {
                    FT.GenericBL.UserInfo user = new FT.GenericBL.UserInfo(strUserID, strGroupID, "ON", null);
                    // The connection string comes from the user's own info, so the password is
                    // read from that user's database.
                    Database db = DatabaseFactory.CreateDatabase(user.OMConString, true);

                    //Decompression of Dynamic Odin Password
                    byte[] odinpwd = (byte[])db.ExecuteScalar("stp_GetUserODINPassword", strUserID, strGroupID);
                    ClsXceedZip objDeCompressOdinPwd = new ClsXceedZip();
                    byte[] deCompressedODInPwd = objDeCompressOdinPwd.UnCompressData(odinpwd);
                    String strDietPassword = Encoding.ASCII.GetString(deCompressedODInPwd);

                    // Empty decoded text is reported as blank instead of being mailed.
                    if (strDietPassword.Length > 0)
                    {
                        DataTable dtbl = FT.GenericBL.GenericMethods.GetUserDetails(strUserID, strGroupID);
                        // With no user row, strMessage stays empty and nothing more is traced.
                        if (dtbl != null && dtbl.Rows.Count > 0)
                        {
                            strMessage = FT.TradingBL.User.SendMailToUser(strUserID, dtbl, FT.GenericBL.ConfigManager.PDF_TEMPLATE_PATH, FT.GenericBL.ConfigManager.PDF_TEMPLATE_TAGMAP_PATH, strDietPassword, FT.GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING);
                            // An empty return is taken as success. A non-empty one stays in
                            // strMessage but is not added to the trace.
                            if (strMessage.Length == 0)
                            {
                                strMessage = "Password sent successfully for Diet user";
                                strConsoleInput.Append(" | " + strMessage);
                            }
                        }
                    }
                    else
                    {
                        strMessage = "Password is blank or null for Diet user";
                        strConsoleInput.Append(" | " + strMessage);
                    }
                }
                else
                    strMessage = "Error occured while processing the page";
            }
        }
        catch (Exception exp)
        {
            // The exception is logged separately, and the config flag passed here controls whether
            // the stack trace is included.
            strMessage = "Error occured while processing the page";
            FT.GenericBL.ErrorLog.WriteLog("SendDietChngPwdMail.aspx", "Page_Load", FT.GenericBL.GenericConfigManager.EXCEPTION_STACKTRACE_STATUS, exp);
        }
        // Runs on every request, including postbacks and after exceptions, so the trace shows how
        // far the steps got.
        FT.GenericBL.ErrorLog.WriteLog("SendDietChngPwdMail.aspx", "Page_Load", strConsoleInput.ToString());
    }
}
