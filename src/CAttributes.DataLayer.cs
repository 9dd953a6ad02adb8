using System.Linq.Expressions;

using System.Data.SqlClient;
using System.Data.SqlTypes;

using Welravia.Library;
using Welravia.Library.Attributes;
using Welravia.Library.Entities;
using Welravia.Library.Utils;

using Welravia.Web.Utils;

namespace WebApplication.Base
{
}
