/*
 * Enums and interfaces shared across the web application, used as contracts between entity classes
 * and the runtime types. IEntityArchivable supplies the values that CEntityArchivableConfiguration
 * copies, and enCInternalProject is the type of the ProjectID on web method access attributes.
 * enCETriState.None is -1, which the SQL helpers use as the "not specified" parameter value.
 */
using System;
using Welravia.Library.Utils;

namespace WebApplication
{
    [Serializable]
    public enum enCEModuleViewType
    {
        List = 10,
        Edit = 20,
        AdminList = 30,
        AdminEdit = 40
    }

    [Serializable]
    public enum enCOfflineArchiveMode
    {
        /// <summary>
        /// None is 0, the value CEntityArchivableConfiguration.Init assigns.
        /// </summary>
        None = 0,
        Full = 2,
        Partial = 4
    }

    /**INTERFACES **/

    public interface IEntityMetadata
    {
        string TypeName { get; }
    }

    public interface IEntityArchivable
    {
        object EntityPropertyPrimaryKey { get; }
        bool EntityIsIdentityKey { get; }
        object EntityPropertyName { get; }
        enCOfflineArchiveMode EntityArchiveMode { get; }
        object EntityPartialModePropertyList { get; }
    }

    public interface IEntityExtendable
    {
        object ExtDetail { get; }
    }

    /// <summary>
    /// NumItems has a setter, so implementers must allow the count to be assigned from outside.
    /// </summary>
    public interface IEntityList
    {
        int NumItems { get; set; }
    }
}

[Serializable]
public enum enCE
{
    None = 0
}

[Serializable]
public enum enCEPaging
{
    NoPaging = 0
}

[Serializable]
public enum enCInternalProject
{
    None = 0,
    Shell = -1000,
    WelraviaDemo = -10,
    ReimbursementCalculator = 865,
    PSA = 893,
    DiabetesComparison = 895,
    ESS = 10,
    FerahemeCostCalculator = 887,
    GH = 891,
    HospitalAnalytics = 932,
    OsteoporosisBIM = 922,
    EvidenceLibrary = 948,
    DiabetesMarketAccessPortal = 947,
    OrkambiBIM = 968,
    BarricorBIM = 969,
    TeflaroDACC = 974,
    VertexPrev = 977,
    WebModelDemo = 979,
    MK2_VP_Dossier = 984,
    ProcessMapCalculator = 993,
    OneFlow = 1010,
    PAS_eModel = 1024,
    PortfolioBIM = 1047,
    BurdenAMR = 1088
}

[Serializable]
public enum enCEEditType
{
    NoChange = 0,
    Delete = 2,
    Update = 4
}

[Serializable]
public enum enCDataFormat
{
    Unknown = 0,
    Boolean = 10,
    BooleanCheckbox = 12,
    Numeric = 15,      
    Decimal = 16,
    Text = 20,
    TextExt = 22,
    Enumeration = 30,            
    Lookup = 40,                
    Date = 50,
    Color = 60,
    Password = 62
}

[Serializable]
public enum enCETriState
{
    /// <summary>
    /// Yes and No use 1 and 0 so they compare directly with bit columns, and None (-1) means no
    /// filter.
    /// </summary>
    None = -1,
    Yes = 1,
    No = 0
}

[Serializable]
public enum enCNotificationComponentType
{
    Default = 0,
    Inline = 2
}
