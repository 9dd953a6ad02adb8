/*
 * Declares the attributes that tag entity classes, properties and web methods with lookup,
 * editability, parameter, naming, settings and access data, plus a serializable detail type for
 * foreign lookups. Each attribute only stores what its constructor or property setters receive,
 * and the values are read back through reflection. Several constructors first call an Init method
 * to reset every property and then assign their arguments. Where Init is virtual, the derived
 * override runs from inside the base constructor, before the derived constructor body, so derived
 * properties are cleared before they are assigned.
 */
using System;

/// <summary>
/// Shared base for lookup attributes; PropertyName is typed as object, so callers may pass a string
/// or any other key.
/// </summary>
public class CAttributeLookupFieldBase : System.Attribute
{
    public object PropertyName { get; set; }

    public CAttributeLookupFieldBase()
    {
        Init();
    }

    public CAttributeLookupFieldBase(object propName)
    {
        Init();
        PropertyName = propName;
    }

    protected virtual void Init()
    {
        PropertyName = null;
    }
}

public class CAttributeParentLookupField : CAttributeLookupFieldBase
{
    public object PropertyKey { get; set; }

    /// <summary>
    /// The order here is base(propName), then the overridden Init clears both PropertyName and
    /// PropertyKey, then the base body sets PropertyName, and only then this body sets PropertyKey.
    /// </summary>
    public CAttributeParentLookupField(object propKey, object propName) : base(propName)
    {
        PropertyKey = propKey;
    }

    protected override void Init()
    {
        base.Init();
        PropertyKey = null;
    }
}

/// <summary>
/// AllowMultiple lets one class carry several foreign lookups, one per foreign property.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public class CAttributeForeignLookupField : CAttributeLookupFieldBase
{
    public object PropertyID { get; set; }
    public System.Type ParentType { get; set; }

    /// <summary>
    /// The implicit base() call runs this class's Init override first, so PropertyID, ParentType
    /// and PropertyName are all nulled before these assignments.
    /// </summary>
    public CAttributeForeignLookupField(object propID, object propName, System.Type mParentType)
    {
        PropertyID = propID;
        PropertyName = propName;
        ParentType = mParentType;
    }

    protected override void Init()
    {
        base.Init();

        PropertyID = null;
        ParentType = null;
    }
}

/// <summary>
/// String form of a foreign lookup, marked for both binary and DataContract serialization.
/// </summary>
[System.Serializable]
[System.Runtime.Serialization.DataContract]
public class CForeignLookupFieldDetail
{
    [System.Runtime.Serialization.DataMember]
    public string PropertyID { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string PropertyIDName { get; set; }

    [System.Runtime.Serialization.DataMember]
    public string ParentType { get; set; }

    public CForeignLookupFieldDetail()
    {
        PropertyID = null;
        PropertyIDName = null;
        ParentType = null;
    }
}

public class CAttributeMetadata : System.Attribute
{
    public bool IsEditable { get; set; }

    public CAttributeMetadata()
    {
        // The parameterless form marks the target as editable.
        setValue(true);
    }

    public CAttributeMetadata(bool mIsEditable)
    {
        setValue(mIsEditable);
    }

    void setValue(bool mIsEditable)
    {
        IsEditable = mIsEditable;
    }
}

public class CAttributeEntityField : System.Attribute
{
    bool m_isConditional;
    public bool IsConditional
    {
        get { return m_isConditional; }
        private set { m_isConditional = value; }
    }

    /// <summary>
    /// IsConditional has a private setter, so this constructor is the only place it is set.
    /// </summary>
    public CAttributeEntityField(bool conditional)
    {
        IsConditional = conditional;
    }
}

public class CAttributeParameter : System.Attribute
{
    public object DefaultValue { get; set; }
    public bool IsJsonStringify { get; set; }

    public CAttributeParameter()
    {
        // Init is not virtual here, so both constructors reset DefaultValue and IsJsonStringify to
        // null/false; IsJsonStringify changes only through a named attribute argument.
        Init();
        DefaultValue = null;
    }

    public CAttributeParameter(object val)
    {
        Init();
        DefaultValue = val;
    }

    protected void Init()
    {
        DefaultValue = null;
        IsJsonStringify = false;
    }
}

public class CAttributeWebMethodFormat : System.Attribute
{
    public bool IsObjectParametersBased { get; set; }

    public bool IsOfflineMethodWrapper { get; set; }

    public CAttributeWebMethodFormat()
    {
        Init();
    }

    /// <summary>
    /// Public and virtual and called from the constructor, so a subclass override changes the
    /// defaults for every instance, including those created by this base constructor.
    /// </summary>
    public virtual void Init()
    {
        IsObjectParametersBased = true;
        IsOfflineMethodWrapper = false;
    }
}

public class CAttributeWebService : System.Attribute
{
    public bool IsOfflineMethodWrapper { get; set; }

    public bool DefaultIsObjectParametersBased { get; set; }

    public CAttributeWebService()
    {
        Init();
    }

    protected void Init()
    {
        IsOfflineMethodWrapper = false;
        // The service-level DefaultIsObjectParametersBased starts false, while the method-level
        // CAttributeWebMethodFormat.IsObjectParametersBased starts true.
        DefaultIsObjectParametersBased = false;
    }
}

public class CAttributeProperName : System.Attribute
{
    string m_properName;
    System.Collections.Generic.IEnumerable<string> m_metadata;

    public string ProperName
    {
        get { return m_properName; }
        private set { m_properName = value; }
    }

    public System.Collections.Generic.IEnumerable<string> Metadata
    {
        get { return m_metadata; }
        set { m_metadata = value; }
    }

    /// <summary>
    /// With only a name, Metadata stays null rather than empty.
    /// </summary>
    public CAttributeProperName(string mProperName)
    {
        ProperName = mProperName;
    }

    public CAttributeProperName(string mProperName, string mAdditionalData)
    {
        ProperName = mProperName;
        // Wraps the single additional value in a one-element sequence.
        Metadata = new string[] { Welravia.Library.Utils.CLibraryUtils.ForceString(mAdditionalData) };
    }

    public CAttributeProperName(string mProperName, string mAdditionalData, char delimiter)
    {
        ProperName = mProperName;
        // Splits the additional data on the delimiter, so "a|b|c" with '|' yields three entries:
        // "a", "b", "c".
        Metadata = Welravia.Library.Utils.CLibraryUtils.ForceString(mAdditionalData).Split(delimiter);
    }
}

public class CAttributeWebMethodAccessBase : System.Attribute
{
    public int AuthUserID { get; set; }
    public enCInternalProject ProjectID { get; set; }
    public int ModuleID { get; set; }
    public int ModuleViewTypeID { get; set; }
    public string ControlName { get; set; }

    public CAttributeWebMethodAccessBase()
    {
        Init();
    }

    /// <summary>
    /// ProjectID is not reset here, so it keeps the enum default of 0, which is
    /// enCInternalProject.None.
    /// </summary>
    public virtual void Init()
    {
        AuthUserID = 0;
        ModuleID = 0;
        ModuleViewTypeID = 0;
        ControlName = "";
    }

    /// <summary>
    /// Throws unless a subclass overrides it, so callers need a derived attribute that supplies its
    /// own per-context instance.
    /// </summary>
    public virtual CAttributeWebMethodAccessBase NewContextInstance(object param) 
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Empty by default, so validation passes unless a subclass overrides it.
    /// </summary>
    public virtual void Validate(System.Reflection.MethodBase invocationMethod, object param) 
    {

    }
}

public class CAttributeModuleSetting : System.Attribute
{
    public bool IsRequired { get; set; }

    public CAttributeModuleSetting()
    {
        // Settings marked with this attribute count as required unless IsRequired is set to false.
        IsRequired = true;
    }
}
