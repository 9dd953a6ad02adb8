/*
 * Creates a typed SqlParameter by name, storing DBNull.Value in place of a null value.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace Welravia.Web.Utils
{
    public class CConnectionTx
    {
    }

    public static class CDataCommon
    {
        public static SqlParameter CreateParameter(string paramName, object val, SqlDbType dbType)
        {
            SqlParameter ret = new SqlParameter(paramName, dbType);
            ret.Value = val != null ? val : DBNull.Value;
            return ret;
        }
    }
}
