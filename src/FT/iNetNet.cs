/*
 * Looks up a session id by user, group and session type through a stored procedure, and
 * Convert.ToString turns a null or DBNull result into an empty string.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace FT.iNetNet
{
    public static class CommonMethods
    {
        public static string GetSessionId(string strUserID, string strGroupID, int intSessionType)
        {
            Database db = DatabaseFactory.CreateDatabase(GenericBL.GenericConfigManager.WEBADMIN_CONN_STRING, true);
            return Convert.ToString(db.ExecuteScalar("stp_GetSessionId", strUserID, strGroupID, intSessionType));
        }
    }
}
