/*
 * Helpers for building data-layer calls. CDataLayerMethodOption gathers a stored procedure name
 * with its SqlParameters, and CMethodAction holds a function and an argument to apply later.
 * CSQLBuilder<E> extends the library SQL builder with entity-typed helpers. It turns lambda
 * property expressions into column text through the single CAttributeFieldSetting on the entity
 * property (its DBSelectClause), reads the base SELECT/FROM text from the entity's DBSelectFrom
 * property, and produces WHERE fragments as strings for AddWhere.
 */
using System;
using System.Collections.Generic;
using Welravia.Library;
using Welravia.Library.Utils;

using System.Reflection;

using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

using Welravia.Web.Utils;

using System.Linq.Expressions;

using Welravia.Library.Attributes;

namespace WebApplication.Base
{
    [System.Serializable]
    public class CDataLayerMethodOption
    {
        List<SqlParameter> m_parameters;

        public string StoredProcedureName { get; set; }

        /// <summary>
        /// Created on first read, so Parameters is never null to callers even after being set to
        /// null.
        /// </summary>
        public List<SqlParameter> Parameters
        {
            get
            {
                if(m_parameters == null) { m_parameters = new List<SqlParameter>(); }
                return m_parameters;
            }
            set { m_parameters = value; }
        }

        public CDataLayerMethodOption()
        {
            StoredProcedureName = "";
            Parameters = new List<SqlParameter>();
        }

        public CDataLayerMethodOption(string procName)
        {
            StoredProcedureName = procName;
            Parameters = new List<SqlParameter>();
        }

        //Prefixes the parameter name with @ when missing, so both 'name' and '@name' can be passed
        public SqlParameter AddParameter(string paramName, object val, SqlDbType dbType)
        {
            // For example, "id" becomes "@id", while "@id" is kept as is.
            if(!paramName.StartsWith("@")) { paramName = "@" + paramName; }
            SqlParameter param = CDataCommon.CreateParameter(paramName, val, dbType);
            Parameters.Add(param);
            return param;
        }
    }

    public class CMethodAction<T> where T : class
    {
        public System.Func<object, T> Method { get; set; }
        public object Argument { get; set; }
        public CMethodAction()
        {
            Argument = null;
            Method = null;                        
        }

        public T Apply()
        {
            T ret = null;
            // Returns null without calling anything when no Method is set.
            if(Method != null) { ret = Method(Argument); }
            return ret;
        }
    }

    public class CSQLBuilder<E> : Welravia.Library.SQL.CSQLBuilder
    {
        public CSQLBuilder(string selectFrom) : base(selectFrom)
        {
        }

        /// <summary>
        /// Needs E to have a public parameterless constructor and a public DBSelectFrom property,
        /// because GetSelectFrom creates a throwaway instance to read it.
        /// </summary>
        public CSQLBuilder() : base(GetSelectFrom<E>())
        {
        }

        public void AddWhereClauseTriState<U>(string parameterName, Expression<Func<E, U>> propertyExpression)
        {
            AddWhere(GetSqlWhereClauseTriState(parameterName, propertyExpression));
        }

        public void AddColumnExists<U,V,W>(Expression<Func<E, U>> propertyExpression, Expression<Func<V,W>> extPropertyExpression)
        {
            // Passes no extra filter, so the subquery covers every row of V's select-from.
            AddWhere(GetSqlWhereClauseColumnExists(propertyExpression, extPropertyExpression, null));
        }

        public static string GetSelectFrom<T>()
        {
            Type tType = typeof(T);
            var val = Activator.CreateInstance(tType);
            // The cast expects DBSelectFrom to hold a string, and a missing property fails here.
            return (string)tType.GetProperty("DBSelectFrom").GetValue(val, null);
        }

        public static string GetPropertyNameDB<T, U>(Expression<Func<T, U>> expression)
        {
            string ret = null;
            // Only a direct member access such as x => x.Name is recognised; any other body shape,
            // including a boxing conversion, leaves ret null.
            MemberExpression exp = expression.Body as MemberExpression;

            if (exp != null)
            {
                var memberInfo = exp.Member;
                object[] attr = typeof(T).GetProperty(memberInfo.Name, BindingFlags.Instance | BindingFlags.Public).GetCustomAttributes(typeof(CAttributeFieldSetting), true);
                // Returns the column text only when exactly one CAttributeFieldSetting is found,
                // and null when there are none or several.
                if(attr != null && attr.Length == 1)
                {
                    ret = (attr[0] as CAttributeFieldSetting).DBSelectClause;
                }
            }

            return ret;
        }

        public static string GetSqlWhereClauseOptionalParameter(string parameterName, object defaultNotSpecifiedVal) 
        {
            // For ("@status", -1) this yields "ISNULL(@status, -1) = -1", which is true when the
            // parameter is null or equals the sentinel.
            return string.Format("ISNULL({0}, {1}) = {1}", parameterName, defaultNotSpecifiedVal);
        }

        public static string GetSqlWhereClauseEqual<T,U>(Expression<Func<T, U>> propertyExpression, string parameterName)
        {
            return string.Format("{0} = {1}", GetPropertyNameDB(propertyExpression), parameterName);
        }

        public static string GetSqlWhereClauseTriState<T, U>(string parameterName, Expression<Func<T, U>> propertyExpression)
        {
            // With parameter "@active" and a property mapped to "t.IsActive" this yields
            // "ISNULL(@active, -1) = -1 OR t.IsActive = @active", so a null or -1 parameter
            // matches every row.
            return string.Format("ISNULL({0}, {2}) = {2} OR {1} = {0}", parameterName, GetPropertyNameDB(propertyExpression), (int) enCETriState.None);
        }

        public static string GetSqlWhereClauseColumnExists<T, U, V, W>(Expression<Func<T, U>> propertyExpression, Expression<Func<V, W>> extPropertyExpression, string extWhereClause) 
        {
            // The subquery is built from V's own DBSelectFrom and selects only the mapped column
            // of the external property.
            CSQLBuilder<V> sb = new CSQLBuilder<V>();
            sb.AddSelect(GetPropertyNameDB(extPropertyExpression));
            if(CLibraryUtils.ForceString(extWhereClause) != "") { sb.AddWhere(extWhereClause); }
            // For a property mapped to "a.UserID" this gives "a.UserID IN (<subquery SQL>)".
            return string.Format("{0} IN ({1})", GetPropertyNameDB(propertyExpression), sb.ToString());
        }
    }
}
