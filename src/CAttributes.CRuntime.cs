/*
 * Runtime data carriers that are passed around and serialized. They cover a list tagged with a
 * modification key so callers can tell whether their copy is stale, a thin wrapper over
 * System.Version, a snapshot of an entity's archiving settings, and an offline archive record.
 * CEntityArchivableConfiguration copies its values from an IEntityArchivable and keeps the
 * defaults from Init when none is supplied. The DataMember attributes select which members travel
 * when these types go through DataContract serialization.
 */
using System;

namespace WebApplication
{
    [System.Serializable]
    [System.Runtime.Serialization.DataContract]
    public class CEntityModificationList
    {
        [System.Runtime.Serialization.DataMember]
        public string ModificationKey { get; set; }

        [System.Runtime.Serialization.DataMember]
        public global::WebApplication.IEntityList List { get; set; }

        public CEntityModificationList()
        {
            ModificationKey = null;
            List = null;
        }

        /// <summary>
        /// Both keys go through ForceString before comparing; prevKey "k1" against ModificationKey
        /// "k2" gives true, matching keys give false, and the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public virtual bool IsModified(string prevKey)
        {
            prevKey = Welravia.Library.Utils.CLibraryUtils.ForceString(prevKey);
            return !prevKey.Equals(Welravia.Library.Utils.CLibraryUtils.ForceString(ModificationKey));
        }

        /// <summary>
        /// Returns null both when List is null and when it is not a T, so a null result does not
        /// mean the list was missing.
        /// </summary>
        public T GetList<T>() where T : class
        {
            return List as T;
        }
    }

    public class CVersion
    {
        public System.Version Detail { get; set; }

        public CVersion()
        {
            // The parameterless System.Version is 0.0.
            Detail = new System.Version();
        }

        public CVersion(string mVersion)
        {
            // System.Version(string) throws for text it cannot parse.
            Detail = new System.Version(mVersion);
        }

        public CVersion(int major, int minor, int build, int revision)
        {
            Detail = new System.Version(major, minor, build, revision);
        }

        public CVersion(string mName, int major, int minor, int build, int revision)
        {
            Detail = new System.Version(major, minor, build, revision);
        }

        public override string ToString()
        {
            // Returns an empty string when Detail has been set to null.
            return Detail != null ? Detail.ToString() : "";
        }
    }

    [System.Serializable, System.Runtime.Serialization.DataContract]
    public class CEntityArchivableConfiguration
    {
        [System.Runtime.Serialization.DataMember]
        public object PropertyPrimaryKey { get; set; }

        [System.Runtime.Serialization.DataMember]
        public bool IsIdentityKey { get; set; }

        [System.Runtime.Serialization.DataMember]
        public object PropertyName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public enCOfflineArchiveMode ArchiveMode { get; set; }

        [System.Runtime.Serialization.DataMember]
        public object PartialModePropertyList { get; set; }

        public CEntityArchivableConfiguration()
        {
            Init();
        }

        /// <summary>
        /// A null argument leaves the Init defaults: no keys, not an identity key, ArchiveMode
        /// None.
        /// </summary>
        public CEntityArchivableConfiguration(IEntityArchivable archivable)
        {
            Init();

            if(archivable != null)
            {
                PropertyPrimaryKey = archivable.EntityPropertyPrimaryKey;
                PropertyName = archivable.EntityPropertyName;
                ArchiveMode = archivable.EntityArchiveMode;
                IsIdentityKey = archivable.EntityIsIdentityKey;
                PartialModePropertyList = archivable.EntityPartialModePropertyList;
            }
        }

        /// <summary>
        /// Sets the defaults that both constructors start from.
        /// </summary>
        protected void Init()
        {
            IsIdentityKey = false;
            PropertyPrimaryKey = null;
            PropertyName = null;
            ArchiveMode = enCOfflineArchiveMode.None;
            PartialModePropertyList = null;
        }
    }

    [System.Serializable, System.Runtime.Serialization.DataContract]
    public class COfflineArchive : IEntityMetadata
    {
        [System.Runtime.Serialization.DataMember]
        public string ArchiveTypeName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public System.Nullable<System.DateTime> Created { get; set; }

        [System.Runtime.Serialization.DataMember]
        public string DisplayName { get; set; }

        [System.Runtime.Serialization.DataMember]
        public object ArchiveKey { get; set; }

        [System.Runtime.Serialization.DataMember]
        public object DataItem { get; set; }

        /// <summary>
        /// Uses typeof(COfflineArchive), so a subclass still reports this class's full name.
        /// </summary>
        public string TypeName { get { return typeof(COfflineArchive).FullName; } }

        public COfflineArchive()
        {
            ArchiveTypeName = null;
            Created = null;
            DataItem = null;
            DisplayName = null;
            ArchiveKey = null;
        }
    }
}
