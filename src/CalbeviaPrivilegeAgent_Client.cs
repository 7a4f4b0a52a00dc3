/*
 * Sends privilege queries and privilege changes as HTTP POSTs to a server whose address
 * CalbeviaConfigure returns for the given user id. Each public method builds a form-parameter
 * dictionary, packs its callback and caller data into a two-element object array, and passes both
 * to CalbeviaHttpRequest.HttpPost together with one of two result handlers. The query handler maps
 * the whole response to CalbeviaPrivilegeDBData, while the execute handler reads only RETVALUE.
 * Neither handler calls back if the JSON does not parse.
 */
using BraroDor;
using System.Collections.Generic;

public class CalbeviaPrivilegeAgent
{
    /// <summary>
    /// The configuration is loaded once, in the constructor. Every request then reads the server
    /// address from it.
    /// </summary>
    private CalbeviaConfigure config = new CalbeviaConfigure();

    public CalbeviaPrivilegeAgent()
    {
        config.LoadConfig();
    }

    #region http implement
    /// <summary>
    /// Passed to HttpPost, which receives the args array built by the caller, so args[0] is the
    /// query callback and args[1] is the caller's data.
    /// </summary>
    private void PrivilegeHttpQueryResult(string response, object[] args)
    {
        CalbeviaPrivilegeDBData data = null;
        try
        {
            data = LitJson.JsonMapper.ToObject<CalbeviaPrivilegeDBData>(response);
        }
        catch
        {
        }
        // The callback fires only when parsing produced data. A malformed response or a null
        // callback means the caller is never called back.
        if (data != null && args != null && args[0] != null)
        {
            ((CalbeviaPrivilegeQeuryCallback)args[0])(data, (object[])args[1]);
        }
    }
    #endregion

    private void PrivilegeHttpExecuteResult(string response, object[] args)
    {
        CalbeviaPrivilegeRetValue obj = null;
        try
        {
            obj = LitJson.JsonMapper.ToObject<CalbeviaPrivilegeRetValue>(response);
        }
        catch
        {
        }
        // The same rule holds as for queries. Only RETVALUE is passed on, and the rest of the
        // response is discarded.
        if (obj != null && args != null && args[0] != null)
        {
            ((CalbeviaPrivilegeExecuteCallback)args[0])(obj.RETVALUE, (object[])args[1]);
        }
    }

    public void QueryPrivilegeDataSet(string userid, string gameid , CalbeviaPrivilegeQeuryCallback c, object[] p)
    {
        CalbeviaPrivilegeSvrInfo privilegeServerInfo = config.GetPrivilegeServerInfo(userid);
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["gameid"] = gameid;
        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        CalbeviaHttpRequest.HttpPost("http://" + privilegeServerInfo.svrIP + ":" + privilegeServerInfo.svrPORT + "/dygprivilegeservice/dygpquery.jsp", param, new CalbeviaHttpRequestCallback(PrivilegeHttpQueryResult), args);
    }

    /// <summary>
    /// This grant also sends addtime. GiveFPrivilege sends the same fields without it, to a
    /// different endpoint.
    /// </summary>
    public void GiveTPrivilege(string userid, string gameid , string privilegeName, string privilegeValue, int addTime, CalbeviaPrivilegeExecuteCallback c, object[] p)
    {
        CalbeviaPrivilegeSvrInfo privilegeServerInfo = config.GetPrivilegeServerInfo(userid);
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["gameid"] = gameid;
        param["pname"] = privilegeName;
        param["pvalue"] = privilegeValue;
        // Concatenating with "" turns the int into decimal text, so 3600 becomes "3600".
        param["addtime"] = "" + addTime;
        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        CalbeviaHttpRequest.HttpPost("http://" + privilegeServerInfo.svrIP + ":" + privilegeServerInfo.svrPORT + "/dygprivilegeservice/dygpgivet.jsp", param, new CalbeviaHttpRequestCallback(PrivilegeHttpExecuteResult), args);
    }

    public void GiveFPrivilege(string userid, string gameid , string privilegeName, string privilegeValue, CalbeviaPrivilegeExecuteCallback c, object[] p)
    {
        CalbeviaPrivilegeSvrInfo privilegeServerInfo = config.GetPrivilegeServerInfo(userid);
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["gameid"] = gameid;
        param["pname"] = privilegeName;
        param["pvalue"] = privilegeValue;
        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        CalbeviaHttpRequest.HttpPost("http://" + privilegeServerInfo.svrIP + ":" + privilegeServerInfo.svrPORT + "/dygprivilegeservice/dygpgivef.jsp", param, new CalbeviaHttpRequestCallback(PrivilegeHttpExecuteResult), args);
    }

    //更改权限数值
    public void ChangePrivilegeValue(string userid, string gameid, string privilegeName, string privilegeValue, CalbeviaPrivilegeExecuteCallback c, object[] p)
    {
        // This sends the same fields as GiveFPrivilege, posted to the change endpoint and handled
        // by the same execute handler.
        CalbeviaPrivilegeSvrInfo privilegeServerInfo = config.GetPrivilegeServerInfo(userid);
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["gameid"] = gameid;
        param["pname"] = privilegeName;
        param["pvalue"] = privilegeValue;
        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        CalbeviaHttpRequest.HttpPost("http://" + privilegeServerInfo.svrIP + ":" + privilegeServerInfo.svrPORT + "/dygprivilegeservice/dygpchange.jsp", param, new CalbeviaHttpRequestCallback(PrivilegeHttpExecuteResult), args);
    }
}

/// <summary>
/// Response shape for grant and change calls. LitJson matches the field name against the JSON key
/// RETVALUE.
/// </summary>
public class CalbeviaPrivilegeRetValue
{
    public int RETVALUE;
 
    public CalbeviaPrivilegeRetValue()
    {
    }

}

/// <summary>
/// Query response shape. Each list holds CalbeviaPrivilegeData entries, and every field name must
/// match its JSON key exactly for LitJson to fill it.
/// </summary>
public class CalbeviaPrivilegeDBData
{
    public int RETVALUE;
    public List<CalbeviaPrivilegeData> ACCOUNTPRIVILEGE;
    public List<CalbeviaPrivilegeData> GAMEPRIVILEGE;
    public CalbeviaPrivilegeDBData()
    {
    }
}

public class CalbeviaPrivilegeData
{
    public string GameID;
    public string PrivilegeName;
    public string PrivilegeValue;
    public int PrivilegeExpireTime;
    public CalbeviaPrivilegeData()
    {
    }
}
