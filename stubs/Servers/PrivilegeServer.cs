// Stand-in for the privilege server, a licence server that can't be had here. It serves the four
// endpoints that CalbeviaPrivilegeAgent posts to, with the JSON the agent parses, and as a licence
// server it always refuses: a query finds no privilege for anyone (its lists are empty), and give
// and change answer with a refusal (RETVALUE -1).
using System.Text;

namespace StandIns
{
    public sealed class PrivilegeServer : HttpStandIn
    {
        public PrivilegeServer(int port) : base(port) { }

        protected override (int, string, byte[]) Handle(string method, string path, string body)
        {
            string json;
            switch (path)
            {
                case "/dygprivilegeservice/dygpquery.jsp":
                    json = "{\"RETVALUE\":0,\"ACCOUNTPRIVILEGE\":[],\"GAMEPRIVILEGE\":[]}";
                    break;
                case "/dygprivilegeservice/dygpgivet.jsp":
                case "/dygprivilegeservice/dygpgivef.jsp":
                case "/dygprivilegeservice/dygpchange.jsp":
                    Log("refused: " + body);
                    json = "{\"RETVALUE\":-1}";
                    break;
                default:
                    return (404, "text/plain", new byte[0]);
            }
            return (200, "application/json", Encoding.UTF8.GetBytes(json));
        }
    }
}
