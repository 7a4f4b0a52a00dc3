/*
 * Reads server connection settings from an XML file and picks, for each user id, which game
 * database, game server and privilege server to use. LoadConfig parses the file and keeps the root
 * node, and every getter walks its own entry list under that root, so LoadConfig must succeed
 * before any getter is called. All three getters use the same rule. The first character of the
 * user id is the region key, and the first entry whose REGION attribute contains it wins. If none
 * matches, an entry flagged DEFAULT="1" is used, and otherwise the getter returns null.
 */
using System;
using System.Xml.Serialization;
 

//////////////////////////////////////////////////////////////////////////
//游戏数据库服务器信息
public class CalbeviaGameDBSvrInfo
{
    /// <summary>
    /// Filled from the SERVER, PORT, DBNAME, DBUSERNAME and DBUSERPWD attributes of the chosen
    /// DATABASE entry.
    /// </summary>
    public string svrIP;
    public int svrPORT;
    public string dbName;
    public string dbUsername;
    public string dbUserpasswd;
}
//////////////////////////////////////////////////////////////////////////
//游戏服务器信息
public class CalbeviaGameSvrInfo
{
    public string svrIP;
    public int svrPORT;
}

//////////////////////////////////////////////////////////////////////////
//权限服务器信息
public class CalbeviaPrivilegeSvrInfo
{
    public string svrIP;
    public int svrPORT;
}

//////////////////////////////////////////////////////////////////////////
public class CalbeviaConfigure
{
    const string configfilename = "dygclientconfig";

    /// <summary>
    /// _xmlRoot stays null until LoadConfig gets a root, and the getters dereference it without a
    /// check.
    /// </summary>
    XMLParser _xmlDoc = new XMLParser();
    XMLNode _xmlRoot;

    public CalbeviaConfigure()
    {


    }

    public bool LoadConfig()
    {
        // The assignment comes before the check, so a failed parse also drops a tree loaded
        // earlier.
        _xmlRoot = _xmlDoc.ParseFile("c:\\Pribelor\\dygconfig.xml");
        if (_xmlRoot == null)
            return false;

        return true;
    }

    /////////////////////////////////////////////////////////////////////////
    /// 获取游戏数据库服务器
    ///
    public CalbeviaGameDBSvrInfo GetGameDBSvrInfo(string userid)
    {
        // A null or empty id has no first character to serve as the region key, so no lookup is
        // tried.
        if (userid == null || userid.Length <= 0)
            return null;

        // The region key is a single character, so for "B1024" it is "B".
        string regstr = userid.Substring(0, 1);

        // 找到所有的dbinfo配置
        XMLNodeList dblist = _xmlRoot.GetNodeList("CONFIG>0>GAME>0>GAMEDB>0>DATABASE");

        // 找到帐号对应的数据库
        XMLNode defaultnode = null;
        // Entries are scanned in document order. With key "B" and entries (REGION="AC",
        // DEFAULT="1") then (REGION="BD"), the second entry is returned. With no match the loop
        // runs to the end, so defaultnode holds the last DEFAULT="1" entry.
        for (int i = 0; i < dblist.Count; i++)
        {
            XMLNode dbinfo = (XMLNode)dblist[i];

            if (dbinfo.GetValue("@DEFAULT") == "1")
                defaultnode = dbinfo;

            // This is a substring test, so REGION="ABC" serves keys A, B and C. int.Parse throws
            // if PORT is not an integer.
            if (dbinfo.GetValue("@REGION").IndexOf(regstr) >= 0)
            {
                return new CalbeviaGameDBSvrInfo
                {
                    svrIP = dbinfo.GetValue("@SERVER"),
                    svrPORT = int.Parse(dbinfo.GetValue("@PORT")),
                    dbName = dbinfo.GetValue("@DBNAME"),
                    dbUsername = dbinfo.GetValue("@DBUSERNAME"),
                    dbUserpasswd = dbinfo.GetValue("@DBUSERPWD")
                };
            }
        }

        // Reached only when no entry's REGION contained the key.
        if (defaultnode != null)
        {
            return new CalbeviaGameDBSvrInfo
            {
                svrIP = defaultnode.GetValue("@SERVER"),
                svrPORT = int.Parse(defaultnode.GetValue("@PORT")),
                dbName = defaultnode.GetValue("@DBNAME"),
                dbUsername = defaultnode.GetValue("@DBUSERNAME"),
                dbUserpasswd = defaultnode.GetValue("@DBUSERPWD")
            };
        }


        return null;
    }


    /////////////////////////////////////////////////////////////////////////
    /// 获取权限服务器
    ///
    public CalbeviaPrivilegeSvrInfo GetPrivilegeServerInfo(string userid)
    {
        if (userid == null || userid.Length <= 0)
            return null;

        // userid的首字符作为区域key
        string regstr = userid.Substring(0, 1);

        // Same region-then-default rule as GetGameDBSvrInfo, applied to the privilege server list;
        // only SERVER and PORT are read.
        XMLNodeList svrlist = _xmlRoot.GetNodeList("CONFIG>0>GAME>0>PRIVILEGESVR>0>SVRINFO");

        XMLNode defaultnode = null;
        for (int i = 0; i < svrlist.Count; i++)
        {
            XMLNode svrinfo = (XMLNode)svrlist[i];

            if (svrinfo.GetValue("@DEFAULT") == "1")
                defaultnode = svrinfo;

            if (svrinfo.GetValue("@REGION").IndexOf(regstr) >= 0)
            {
                return new CalbeviaPrivilegeSvrInfo
                {
                    svrIP = svrinfo.GetValue("@SERVER"),
                    svrPORT = int.Parse(svrinfo.GetValue("@PORT"))
                };
            }
        }

        if (defaultnode != null)
        {
            return new CalbeviaPrivilegeSvrInfo
            {
                svrIP = defaultnode.GetValue("@SERVER"),
                svrPORT = int.Parse(defaultnode.GetValue("@PORT"))
            };
        }


        return null;
    }

    /////////////////////////////////////////////////////////////////////////
    /// 获取游戏服务器
    ///
    public CalbeviaGameSvrInfo GetGameServerInfo(string userid)
    {
        if (userid == null || userid.Length <= 0)
            return null;

        // userid的首字符作为区域key
        string regstr = userid.Substring(0, 1);

        // Same rule again, over the game server list.
        XMLNodeList svrlist = _xmlRoot.GetNodeList("CONFIG>0>GAME>0>GAMESVR>0>SVRINFO");

        XMLNode defaultnode = null;
        for (int i = 0; i < svrlist.Count; i++)
        {
            XMLNode svrinfo = (XMLNode)svrlist[i];

            if (svrinfo.GetValue("@DEFAULT") == "1")
                defaultnode = svrinfo;

            if (svrinfo.GetValue("@REGION").IndexOf(regstr) >= 0)
            {
                return new CalbeviaGameSvrInfo
                {
                    svrIP = svrinfo.GetValue("@SERVER"),
                    svrPORT = int.Parse(svrinfo.GetValue("@PORT"))
                };
            }
        }

        if (defaultnode != null)
        {
            return new CalbeviaGameSvrInfo
            {
                svrIP = defaultnode.GetValue("@SERVER"),
                svrPORT = int.Parse(defaultnode.GetValue("@PORT"))
            };
        }


        return null;
    }



}
