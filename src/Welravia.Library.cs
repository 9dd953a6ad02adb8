/*
 * Holds shared library pieces: a null-to-empty text helper, a property attribute that carries a
 * SQL select expression, and a builder that puts a SELECT statement together from column and
 * condition fragments. The builder inserts fragments exactly as given, in the order they were
 * added, and adds only the SELECT, FROM, WHERE and AND keywords and the brackets.
 */
using System;
using System.Collections.Generic;

namespace Welravia.Library
{
    public class CAppSettings
    {
    }

    namespace Data
    {
    }

    namespace Entities
    {
    }

    namespace Utils
    {
        public static class CLibraryUtils
        {
            //"" for null, else the value's text (not trimmed)
            public static string ForceString(object val)
            {
                return val != null ? Convert.ToString(val) : "";
            }
        }
    }

    namespace Attributes
    {
        [AttributeUsage(AttributeTargets.Property)]
        public class CAttributeFieldSetting : System.Attribute
        {
            public string DBSelectClause { get; set; }

            public CAttributeFieldSetting()
            {
                // Null until set through a named argument, for example DBSelectClause =
                // "u.UserID".
                DBSelectClause = null;
            }
        }
    }

    namespace SQL
    {
        public class CSQLBuilder
        {
            string m_selectFrom;
            List<string> m_selects;
            List<string> m_wheres;

            public CSQLBuilder(string selectFrom)
            {
                m_selectFrom = selectFrom;
                m_selects = new List<string>();
                m_wheres = new List<string>();
            }

            public void AddSelect(string select)
            {
                m_selects.Add(select);
            }

            public void AddWhere(string where)
            {
                m_wheres.Add(where);
            }

            //SELECT <selects, or *> FROM <selectFrom>[ WHERE (<w1>) AND (<w2>)...]
            public override string ToString()
            {
                // Example: from "dbo.tblUser u" with no selects and wheres "a=1" and "b=2" gives
                // "SELECT * FROM dbo.tblUser u WHERE (a=1) AND (b=2)". Bracketing each condition
                // stops an OR inside one from escaping into the others.
                string ret = string.Format("SELECT {0} FROM {1}", m_selects.Count > 0 ? string.Join(", ", m_selects) : "*", m_selectFrom);
                if (m_wheres.Count > 0)
                {
                    ret = ret + " WHERE (" + string.Join(") AND (", m_wheres) + ")";
                }
                return ret;
            }
        }
    }
}
