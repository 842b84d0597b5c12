// Stand-in for the Lua agent system (AgentSystem): agents with their Lua instance table and scene object, found by id.
using System.Collections.Generic;
using NLua;
using UnityEngine;

namespace AgentSystem
{
    public class Agent
    {
        public LuaTable insTable;
        public GameObject agentObj;
    }

    public class AgentComponentBase
    {
        /// <summary>The agent the component belongs to; set by the host.</summary>
        public Agent Owner { get; set; }
    }

    public class AgentManager
    {
        private readonly Dictionary<ulong, Agent> agents = new Dictionary<ulong, Agent>();

        /// <summary>Creates an agent for the host and gives back its id.</summary>
        public ulong CreateAgent(LuaTable insTable, GameObject agentObj)
        {
            ulong id = (ulong)agents.Count + 1;
            agents[id] = new Agent { insTable = insTable, agentObj = agentObj };
            return id;
        }

        public Agent GetAgentById(ulong id)
        {
            Agent agent;
            agents.TryGetValue(id, out agent);
            return agent;
        }
    }

    public class AgentSystem
    {
        public static readonly AgentSystem singleton = new AgentSystem();
        public readonly AgentManager manager = new AgentManager();
    }

    public static class LuaAgentSystem
    {
        /// <summary>The lab object package's folder; set by the host under Application.streamingAssetsPath.</summary>
        public static string LabObjPackagePath { get; set; }
        /// <summary>The package's common Lua folder; set by the host under Application.streamingAssetsPath.</summary>
        public static string LabObjPackageCommonLuaPath { get; set; }
    }
}
