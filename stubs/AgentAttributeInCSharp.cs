// Stand-in for the agent system's attribute library (AgentAttributeInCSharp): markers that expose members to Lua.
using System;

namespace AgentAttributeInCSharp
{
    public enum LUAACCESSTYPE
    {
        FULLACCESS,
    }

    public enum FUNCNETPRO
    {
        SERVERCLIENT,
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class AgentAttriInFunction : Attribute
    {
        public LUAACCESSTYPE LuaAccess { get; set; }
        public FUNCNETPRO FuncNetPro { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AgentAttriInProperty : Attribute
    {
        public bool isreplicate { get; set; }
    }
}
