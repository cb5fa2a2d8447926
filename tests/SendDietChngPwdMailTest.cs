/*
 * Runs the Login/SendDietChngPwdMail.aspx page in a hosted ASP.NET app domain with a prepared
 * session, then checks the error log and the mail files it leaves behind. Site lives in the test
 * assembly, so the assembly is copied into the site's bin folder before CreateApplicationHost
 * loads Site in the new domain. The log and the mail folder are cleared first so that each case
 * sees only its own output.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using System.Web.UI;
using Xunit;

public class SendDietChngPwdMailTest
{
    /// <summary>
    /// Only the first case, user U1 with product DIET and session T1, expects a mail; every other
    /// case expects its log text and no mail.
    /// </summary>
    [Theory]
    [InlineData("U1", "DIET", "T1", "Password sent successfully", 1)]
    [InlineData(null, "DIET", "T1", "UserID passed in QueryString is invalid", 0)]
    [InlineData("U1", "DIET", "T2", "Session is invalid", 0)]
    [InlineData("U2", "DIET", "T2", "Password is blank", 0)]
    [InlineData("U9", "NEST", "T9", "ArgumentNullException", 0)]
    public void MailsPasswordOnlyToSignedInDietUser(string strUserID, string strProduct, string strSessionID, string strLogLine, int intMails)
    {
        // Resolved relative to the working directory, four levels up and then into src.
        string strSite = Path.GetFullPath("../../../../src/");
        File.Copy(typeof(Site).Assembly.Location, strSite + "bin/tests.dll", true);
        File.Delete(strSite + "App_Data/ErrorLog.log");
        Array.ForEach(Directory.GetFiles("/tmp/odinmail/new"), File.Delete);

        ((Site)ApplicationHost.CreateApplicationHost(typeof(Site), "/", strSite)).Open(strUserID, strProduct, strSessionID);

        Assert.Contains(strLogLine, File.ReadAllText(strSite + "App_Data/ErrorLog.log"));
        string[] arrMails = Directory.GetFiles("/tmp/odinmail/new");
        Assert.Equal(intMails, arrMails.Length);
        foreach (string strMail in Array.ConvertAll(arrMails, File.ReadAllText))
        {
            Assert.Contains("To: ravi@localhost", strMail);
            // Takes the text after the last base64 marker, starting at the blank line and ending
            // at the first '-' of the MIME boundary, then decodes it as ASCII so that the PDF's
            // parenthesised literal strings can be searched.
            string strPdf = Encoding.ASCII.GetString(Convert.FromBase64String(strMail.Substring(strMail.IndexOf("\n\n", strMail.LastIndexOf("base64"))).Split('-')[0]));
            Assert.Contains("(Ravi Kumar)", strPdf);
            Assert.Contains("(Diet@123)", strPdf);
        }
    }
}

/// <summary>
/// MarshalByRefObject lets the test call Open through a proxy while the page runs inside the hosted
/// domain.
/// </summary>
public class Site : MarshalByRefObject
{
    public void Open(string strUserID, string strProduct, string strSessionID)
    {
        // The request has an empty page and query, and its output goes to a StringWriter that is
        // discarded.
        HttpContext context = new HttpContext(new SimpleWorkerRequest("", "", new StringWriter()));
        HttpContext.Current = context;
        // Attaches an in-memory session so the page can read the values stored below.
        SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("", new SessionStateItemCollection(), null, 1, true, 0, 0, false));
        context.Session["UserID"] = strUserID;
        context.Session["GroupId"] = "G1";
        context.Session["Product"] = strProduct;
        context.Session["SessionID"] = strSessionID;
        // Compiles the page and processes the request synchronously, so the log and mail files are
        // complete when Open returns.
        PageParser.GetCompiledPageInstance("~/Login/SendDietChngPwdMail.aspx", null, context).ProcessRequest(context);
    }
}
