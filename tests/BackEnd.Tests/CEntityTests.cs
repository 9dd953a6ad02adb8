/*
 * Tests entity helper types through small test doubles: method actions, modification lists,
 * version text, archive configuration, data-contract round trips of archive records, and attribute
 * values read back by reflection. CArchivable supplies fixed values that the archive configuration
 * must copy. CAttributedEntity carries one of each attribute so the tests can check both given
 * values and defaults. CUserAccess overrides the access attribute's factory method, which throws
 * in the base class.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using WebApplication;
using WebApplication.Base;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// Minimal list type used as the list held by a modification list.
    /// </summary>
    public class CUserList : IEntityList
    {
        public int NumItems { get; set; }
    }

    public class CArchivable : IEntityArchivable
    {
        /// <summary>
        /// The properties return plain strings typed as object; the configuration test expects
        /// these same values back.
        /// </summary>
        public object EntityPropertyPrimaryKey { get { return "UserID"; } }
        public bool EntityIsIdentityKey { get { return true; } }
        public object EntityPropertyName { get { return "Name"; } }
        public enCOfflineArchiveMode EntityArchiveMode { get { return enCOfflineArchiveMode.Partial; } }
        public object EntityPartialModePropertyList { get { return "Name;Email"; } }
    }

    public class CUserAccess : CAttributeWebMethodAccessBase
    {
        /// <summary>
        /// The param must be a boxed int, because the cast unboxes it; anything else throws. The
        /// base version throws NotImplementedException.
        /// </summary>
        public override CAttributeWebMethodAccessBase NewContextInstance(object param)
        {
            return new CUserAccess { AuthUserID = (int)param };
        }
    }

    /// <summary>
    /// Two lookup attributes on one class; both are read back in AttributesAreReadBackWithDefaults.
    /// </summary>
    [CAttributeForeignLookupField("GroupID", "GroupName", typeof(Group))]
    [CAttributeForeignLookupField("RoleID", "RoleName", typeof(User))]
    [CAttributeWebService]
    public class CAttributedEntity
    {
        /// <summary>
        /// The ';' separator splits "a;b" into two metadata items. Without it, as on ID, the text
        /// stays a single item.
        /// </summary>
        [CAttributeProperName("User name", "a;b", ';')]
        [CAttributeParentLookupField("ParentID", "ParentName")]
        [CAttributeMetadata]
        [CAttributeEntityField(true)]
        public string Name { get; set; }

        [CAttributeProperName("Identifier", "a;b")]
        [CAttributeModuleSetting]
        public int ID { get; set; }

        [CAttributeWebMethodFormat]
        [CAttributeOfflineMethod("GetUser")]
        [CUserAccess(ModuleID = 7)]
        public void GetUser([CAttributeParameter(5)] int id)
        {
        }
    }

    public class CEntityTests
    {
        [Fact]
        public void MethodActionAppliesMethodToArgument()
        {
            // Apply calls Method on Argument, so 5 gives "user 5". With no Method set it returns
            // null.
            var action = new CMethodAction<string> { Method = x => "user " + x, Argument = 5 };

            Assert.Equal("user 5", action.Apply());
            Assert.Null(new CMethodAction<string>().Apply());
        }

        [Fact]
        public void ModificationListDetectsChangeAndGivesList()
        {
            var list = new CEntityModificationList { ModificationKey = "k1", List = new CUserList() };

            // IsModified reports true only when the given key differs from ModificationKey: "k1"
            // matches, "k2" does not.
            Assert.False(list.IsModified("k1"));
            Assert.True(list.IsModified("k2"));
            Assert.NotNull(list.GetList<CUserList>());
            // GetList returns null when the held list is not of the requested type.
            Assert.Null(list.GetList<CEntityModificationList>());
        }

        [Fact]
        public void ModificationListTakesNullAndEmptyKeyAsSame()
        {
            Assert.False(new CEntityModificationList().IsModified(""));
            // A null key and an empty key count as equal either way round.
            Assert.False(new CEntityModificationList { ModificationKey = "" }.IsModified(null));
        }

        [Fact]
        public void VersionGivesText()
        {
            Assert.Equal("1.2.3.4", new CVersion("1.2.3.4").ToString());
            Assert.Equal("1.2.3.4", new CVersion(1, 2, 3, 4).ToString());
            Assert.Equal("1.2.3.4", new CVersion("Back end", 1, 2, 3, 4).ToString());
            // A version with a null Detail gives "".
            Assert.Equal("", new CVersion { Detail = null }.ToString());
        }

        /// <summary>
        /// Serializes to memory and reads the data back as a new object. The stream is rewound
        /// first, otherwise reading would start at its end.
        /// </summary>
        static T RoundTrip<T>(T item)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, item);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void ArchiveConfigurationAndOfflineArchive()
        {
            var config = new CEntityArchivableConfiguration(new CArchivable());
            Assert.Equal(enCOfflineArchiveMode.Partial, config.ArchiveMode);
            Assert.True(config.IsIdentityKey);
            Assert.Equal(new object[] { "UserID", "Name", "Name;Email" }, new[] { config.PropertyPrimaryKey, config.PropertyName, config.PartialModePropertyList });
            // A null source gives archive mode None.
            Assert.Equal(enCOfflineArchiveMode.None, new CEntityArchivableConfiguration(null).ArchiveMode);

            var archive = RoundTrip(new COfflineArchive { ArchiveTypeName = "User", DisplayName = "Users", ArchiveKey = "k", DataItem = "data", Created = new DateTime(2026, 1, 2) });
            // TypeName is filled with the full type name and survives the round trip.
            Assert.Equal(typeof(COfflineArchive).FullName, archive.TypeName);
            Assert.Equal(new object[] { "User", "Users", "k", "data", new DateTime(2026, 1, 2) },
                new object[] { archive.ArchiveTypeName, archive.DisplayName, archive.ArchiveKey, archive.DataItem, archive.Created });

            var detail = RoundTrip(new CForeignLookupFieldDetail { PropertyID = "GroupID", PropertyIDName = "GroupName", ParentType = "Group" });
            Assert.Equal(new[] { "GroupID", "GroupName", "Group" }, new[] { detail.PropertyID, detail.PropertyIDName, detail.ParentType });
        }

        [Fact]
        public void AttributesAreReadBackWithDefaults()
        {
            Type type = typeof(CAttributedEntity);
            PropertyInfo name = type.GetProperty("Name");
            PropertyInfo id = type.GetProperty("ID");
            MethodInfo method = type.GetMethod("GetUser");

            // Sorted before comparing because reflection does not guarantee attribute order.
            Assert.Equal(new[] { "GroupID", "RoleID" }, type.GetCustomAttributes<CAttributeForeignLookupField>().Select(x => x.PropertyID).OrderBy(x => x));
            // For the service attribute, object-parameter mode is off unless set. For the
            // method-format attribute it is on (checked below).
            Assert.False(type.GetCustomAttribute<CAttributeWebService>().DefaultIsObjectParametersBased);
            Assert.Equal(new[] { "a", "b" }, name.GetCustomAttribute<CAttributeProperName>().Metadata);
            Assert.Equal(new[] { "a;b" }, id.GetCustomAttribute<CAttributeProperName>().Metadata);
            Assert.Equal("ParentID", name.GetCustomAttribute<CAttributeParentLookupField>().PropertyKey);
            Assert.Equal("ParentName", name.GetCustomAttribute<CAttributeParentLookupField>().PropertyName);
            Assert.True(name.GetCustomAttribute<CAttributeMetadata>().IsEditable);
            Assert.True(name.GetCustomAttribute<CAttributeEntityField>().IsConditional);
            Assert.True(id.GetCustomAttribute<CAttributeModuleSetting>().IsRequired);
            Assert.True(method.GetCustomAttribute<CAttributeWebMethodFormat>().IsObjectParametersBased);
            Assert.Equal("GetUser", method.GetCustomAttribute<CAttributeOfflineMethod>().WebMethodID);
            Assert.Equal(5, method.GetParameters()[0].GetCustomAttribute<CAttributeParameter>().DefaultValue);

            CAttributeWebMethodAccessBase access = method.GetCustomAttribute<CAttributeWebMethodAccessBase>();
            Assert.Equal(7, access.ModuleID);
            // Calls the CUserAccess override, so 3 becomes AuthUserID.
            Assert.Equal(3, access.NewContextInstance(3).AuthUserID);
            Assert.Throws<NotImplementedException>(() => new CAttributeWebMethodAccessBase().NewContextInstance(null));
        }
    }
}
