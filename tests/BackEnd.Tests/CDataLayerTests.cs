/*
 * Tests the generic SQL builder and the data-layer parameter helper against two entity classes.
 * User and Group supply table text through DBSelectFrom and column text through
 * CAttributeFieldSetting, and the builder turns these into WHERE fragments. The expected strings
 * fix the exact text: conditions appear in the order added, each bracketed and joined with AND.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using WebApplication.Base;
using Welravia.Library.Attributes;
using Xunit;

namespace BackEnd.Tests
{
    public class User
    {
        /// <summary>
        /// The FROM text, alias included, that the builder uses for this entity; with no conditions
        /// the query is just "SELECT * FROM dbo.tblUser u".
        /// </summary>
        public string DBSelectFrom { get { return "dbo.tblUser u"; } }

        [CAttributeFieldSetting(DBSelectClause = "u.UserID")]
        public int UserID { get; set; }

        [CAttributeFieldSetting(DBSelectClause = "u.IsActive")]
        public int IsActive { get; set; }

        /// <summary>
        /// Has no field-setting attribute, so it has no column name (see
        /// PropertyWithoutFieldSettingHasNoColumnName).
        /// </summary>
        public string Note { get; set; }
    }

    public class Group
    {
        public string DBSelectFrom { get { return "dbo.tblGroup g"; } }

        [CAttributeFieldSetting(DBSelectClause = "g.UserID")]
        public int UserID { get; set; }
    }

    public class CDataLayerTests
    {
        [Fact]
        public void SqlBuilderGivesQueryForEntity()
        {
            var sb = new CSQLBuilder<User>();
            // Tri-state filter: a null @IsActive becomes -1, which makes the whole condition true,
            // so the filter applies only when the parameter is given.
            sb.AddWhereClauseTriState("@IsActive", (User x) => x.IsActive);
            // Builds an IN subquery that selects Group's column from Group's own DBSelectFrom.
            sb.AddColumnExists((User x) => x.UserID, (Group g) => g.UserID);
            sb.AddWhere(CSQLBuilder<User>.GetSqlWhereClauseEqual((User x) => x.UserID, "@UserID"));
            // The second argument is used as both the ISNULL default and the compared value,
            // giving ISNULL(@Name, '') = ''.
            sb.AddWhere(CSQLBuilder<User>.GetSqlWhereClauseOptionalParameter("@Name", "''"));

            Assert.Equal("SELECT * FROM dbo.tblUser u WHERE (ISNULL(@IsActive, -1) = -1 OR u.IsActive = @IsActive)"
                + " AND (u.UserID IN (SELECT g.UserID FROM dbo.tblGroup g))"
                + " AND (u.UserID = @UserID) AND (ISNULL(@Name, '') = '')", sb.ToString());
        }

        [Fact]
        public void SqlBuilderWithoutWhereGivesNoWhere()
        {
            Assert.Equal("SELECT * FROM dbo.tblUser u", new CSQLBuilder<User>().ToString());
        }

        [Fact]
        public void PropertyWithoutFieldSettingHasNoColumnName()
        {
            Assert.Null(CSQLBuilder<User>.GetPropertyNameDB((User x) => x.Note));
        }

        [Fact]
        public void ColumnExistsPutsExtraWhereIntoSubquery()
        {
            // An extra condition goes inside the subquery as its own bracketed WHERE, not into the
            // outer query.
            Assert.Equal("u.UserID IN (SELECT g.UserID FROM dbo.tblGroup g WHERE (g.UserID > 10))",
                CSQLBuilder<User>.GetSqlWhereClauseColumnExists((User x) => x.UserID, (Group g) => g.UserID, "g.UserID > 10"));
        }

        [Fact]
        public void AddParameterAddsSqlParameter()
        {
            var option = new CDataLayerMethodOption("dbo.spUserSave");
            // A name without "@" gets the prefix added, so "UserID" becomes "@UserID".
            SqlParameter param = option.AddParameter("UserID", 5, SqlDbType.Int);

            Assert.Equal("@UserID", param.ParameterName);
            Assert.Equal(SqlDbType.Int, param.SqlDbType);
            Assert.Equal(5, param.Value);
            // The created parameter is also the only entry in the option's Parameters collection.
            Assert.Same(param, Assert.Single(option.Parameters));
        }

        [Fact]
        public void AddParameterKeepsAtAndMapsNullToDBNull()
        {
            // A name that already starts with "@" is kept as is, and the null value is stored as
            // DBNull.Value.
            SqlParameter param = new CDataLayerMethodOption("dbo.spUserSave").AddParameter("@Name", null, SqlDbType.NVarChar);

            Assert.Equal("@Name", param.ParameterName);
            Assert.Equal(DBNull.Value, param.Value);
        }
    }
}
