/*
 * Fills a PDF form template with one user's details and mails it as an attachment. Each line of
 * the tag map file pairs a form field with a column of the user's row, or with the literal
 * Password, which takes the supplied password instead. The sender address and SMTP server come
 * from the first row of a stored procedure's result.
 */
using System;
using System.Data;
using System.IO;
using System.Net.Mail;
using iTextSharp.text.pdf;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.TradingBL
{
    public static class User
    {
        public static string SendMailToUser(string strUserID, DataTable dtblUser, string strTemplatePath, string strTagMapPath, string strPassword, string strConString)
        {
            DataRow drUser = dtblUser.Rows[0];
            string strEmailID = Convert.ToString(drUser["EmailID"]);
            // An empty address is reported in the returned text and nothing is sent; an empty
            // return value means the mail went out.
            if (strEmailID.Length == 0)
                return "No e-mail address for user " + strUserID;

            MemoryStream objPdf = new MemoryStream();
            PdfStamper objStamper = new PdfStamper(new PdfReader(strTemplatePath), objPdf);
            foreach (string strTag in File.ReadAllLines(strTagMapPath))
            {
                // Lines have the form field=column, and a line with no '=' makes arrTag[1] throw.
                string[] arrTag = strTag.Split('=');
                objStamper.AcroFields.SetField(arrTag[0], arrTag[1] == "Password" ? strPassword : Convert.ToString(drUser[arrTag[1]]));
            }
            // Close writes the finished PDF into objPdf, so it must run before the bytes are read
            // below.
            objStamper.Close();

            DataRow drMail = DatabaseFactory.CreateDatabase(strConString, true).ExecuteDataSet("stp_GetMailSettings").Tables[0].Rows[0];
            MailMessage objMail = new MailMessage((string)drMail["FromAddress"], strEmailID, "ODIN Diet password", "Your password is in the attached PDF.");
            // ToArray still works after the stamper has closed objPdf, and the copy gives the
            // attachment a fresh stream positioned at zero.
            objMail.Attachments.Add(new Attachment(new MemoryStream(objPdf.ToArray()), "Password.pdf"));
            new SmtpClient((string)drMail["SmtpServer"]).Send(objMail);
            return "";
        }
    }
}
