/*
 * Attribute that links a method to a web method ID and to JavaScript text for its offline result.
 */
using System;

public class CAttributeOfflineMethod : System.Attribute
{
    public string OfflineResultDataJS { get; set; }
    public string WebMethodID { get; set; }

    /// <summary>
    /// The parameterless form leaves OfflineResultDataJS empty, while the one-argument form leaves
    /// it null.
    /// </summary>
    public CAttributeOfflineMethod() { setValue(null, ""); }
    public CAttributeOfflineMethod(string mWebMethodID) 
    {
        setValue(mWebMethodID, null);
    }
    public CAttributeOfflineMethod(string mWebMethodID, string mOfflineModeJS)
    {
        setValue(mWebMethodID, mOfflineModeJS);
    }

    void setValue(string mWebMethodID, string mOfflineModeJS)
    {
        WebMethodID = mWebMethodID;
        OfflineResultDataJS = mOfflineModeJS;
    }
}
