/*
 * Offers a cash query and a cash payment. Each packs its callback and caller data into a
 * two-element object array, then hands a built-in JSON response to a private result handler. That
 * handler parses the JSON with LitJson and invokes the callback synchronously, before the public
 * method returns.
 */
using BraroDor;

public class CalbeviaPaymentAgent
{
    public CalbeviaPaymentAgent()
    {
    }

    #region 入口函数
    private void PaymentQueryCashResult(string response, object[] args)
    {
        // This stays -1 unless the JSON parses.
        int queryResult = -1;
        CalbeviaPaymentQueryCashResult obj = null;
        try
        {
            obj = LitJson.JsonMapper.ToObject<CalbeviaPaymentQueryCashResult>(response);
            queryResult = (int)BraroDorLogCode.SUCCESS;
        }
        catch
        {
        }

        // args[0] is the callback and args[1] is the caller's object[]. If parsing fails, the
        // callback still runs, with result -1 and cash -1.
        if (args != null && args[0] != null)
        {
            int cash = (obj != null) ? obj.cash : -1;
            ((CalbeviaPaymentQeuryCashCallback)args[0])(queryResult, cash, (object[])args[1]);
        }
    }

    public void QueryCash(string userid, string accesstoken, CalbeviaPaymentQeuryCashCallback c, object[] p)
    {
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["accesstoken"] = accesstoken;

        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        // With this response the callback receives SUCCESS (0) and cash 57.
        string response = "\r\n        {\r\n            \"cash\"      : 57\r\n        }";
        PaymentQueryCashResult(response, args);
    }
    #endregion

    #region 入口函数
    private void PaymentPayWithCashResult(string response, object[] args)
    {
        int payResult = -1;
        CalbeviaPaymentPayWithCashResult obj = null;
        try
        {
            obj = LitJson.JsonMapper.ToObject<CalbeviaPaymentPayWithCashResult>(response);
            payResult = obj.result;
        }
        catch
        {
        }

        // Unlike the query, a parse failure here skips the callback entirely.
        if (obj != null && args != null && args[0] != null)
        {
            ((CalbeviaPaymentPayWithCashCallback)args[0])(payResult, (payResult == (int)BraroDorLogCode.SUCCESS) ? obj.currentCash : -1, (object[])args[1]);
        }
    }

    public void PayWithCash(string userid, string accesstoken, int payCash, CalbeviaPaymentPayWithCashCallback c, object[] p)
    {
        System.Collections.Generic.Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
        param["userid"] = userid;
        param["accesstoken"] = accesstoken;
        param["pay"] = "" + payCash;

        object[] args = new object[2];
        args[0] = c;
        args[1] = p;

        // This response parses to result 0, which equals SUCCESS, so the callback receives (0, 30,
        // p).
        string response = "\r\n        {\r\n \t\t\t\"result\"      : 0,\r\n            \"currentCash\"      : 30\r\n        }";
        PaymentPayWithCashResult(response, args);
    }
    #endregion
}

public class CalbeviaPaymentQueryCashResult
{
    public int cash;

    public CalbeviaPaymentQueryCashResult()
    {
    }
}

public class CalbeviaPaymentPayWithCashResult
{
    public int result;
    public int currentCash;

    public CalbeviaPaymentPayWithCashResult()
    {
    }
}
