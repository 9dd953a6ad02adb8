/*
 * Declares a hook through which custom code can take over entity loading and saving, and an
 * application-settings subclass that carries one such handler.
 */
using System;
using Welravia.Library;
using Welravia.Library.Attributes;
using Welravia.Library.Data;
using Welravia.Library.Entities;

namespace WebApplication.Base
{
    public interface ICustomEntityLayerHandler
    {
        void PopulateGetByPrimaryKey(int AuthUserID, object AppSettings, object Item, bool DeepLoad);

        object Save(int AuthUserID, object AppSettings, bool IsAddNew, object Item, string SaveComment, Welravia.Web.Utils.CConnectionTx CnnTx, bool DeepSave);
        
        System.Action<string> ClearCacheByKey
        {
            get;
            set;
        }
    }
}

public class CEAppSettings : CAppSettings
{
    public global::WebApplication.Base.ICustomEntityLayerHandler EntityLayerHandler { get; set; }

    public CEAppSettings()
    {
        // Null means no custom handler is attached.
        EntityLayerHandler = null;
    }
}
