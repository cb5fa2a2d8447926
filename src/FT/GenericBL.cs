/*
 * Loads app settings into static fields, reads user rows through a stored procedure, and appends
 * error lines to a log file under App_Data. GetUserDetails opens its database with the WEBADMIN
 * connection string held by GenericConfigManager. ErrorLog writes timestamped, pipe-separated
 * lines carrying either the full exception text or only its message.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Web;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.GenericBL
{
    public static class GenericConfigManager
    {
        public static string WEBADMIN_CONN_STRING = ConfigurationManager.AppSettings["WEBADMIN_CONN_STRING"];
        /// <summary>
        /// bool.Parse throws when the setting is missing or is not true or false, and because this
        /// is a static initializer the failure surfaces as a TypeInitializationException on the
        /// first use of the class.
        /// </summary>
        public static bool EXCEPTION_STACKTRACE_STATUS = bool.Parse(ConfigurationManager.AppSettings["EXCEPTION_STACKTRACE_STATUS"]);
    }

    public static class ConfigManager
    {
        /// <summary>
        /// Plain concatenation, not Path.Combine, so the setting is appended directly after the
        /// application root path and should be relative to it.
        /// </summary>
        public static string PDF_TEMPLATE_PATH = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["PDF_TEMPLATE_PATH"];
        public static string PDF_TEMPLATE_TAGMAP_PATH = HttpRuntime.AppDomainAppPath + ConfigurationManager.AppSettings["PDF_TEMPLATE_TAGMAP_PATH"];
    }

    public class UserInfo
    {
        public string OMConString = ConfigurationManager.AppSettings["OM_CONN_STRING"];

        public UserInfo(string strUserID, string strGroupID, string strStatus, object objUser)
        {
        }
    }

    public static class GenericMethods
    {
        public static DataTable GetUserDetails(string strUserID, string strGroupID)
        {
            Database db = DatabaseFactory.CreateDatabase(GenericConfigManager.WEBADMIN_CONN_STRING, true);
            // Only the first result table is returned, and Tables[0] throws if the procedure
            // yields no result set.
            return db.ExecuteDataSet("stp_GetUserDetails", strUserID, strGroupID).Tables[0];
        }
    }

    public static class ErrorLog
    {
        public static void WriteLog(string strPage, string strMethod, bool boolStackTrace, Exception exp)
        {
            // With boolStackTrace true, exp.ToString() logs the exception type, message and stack
            // trace; otherwise only the message is logged.
            WriteLog(strPage, strMethod, boolStackTrace ? exp.ToString() : exp.Message);
        }

        public static void WriteLog(string strPage, string strMethod, string strMessage)
        {
            // The "s" format gives a sortable local timestamp, and AppendAllText creates the file
            // if it is absent, so one line is written per call as timestamp | page | method |
            // message.
            File.AppendAllText(HttpRuntime.AppDomainAppPath + "App_Data/ErrorLog.log", string.Join(" | ", DateTime.Now.ToString("s"), strPage, strMethod, strMessage) + "\n");
        }
    }
}
