// The start: does the part of Unity and of the Lua agent system. It builds the agent and its four components,
// hands them and the UI side's stand-ins to Lua, runs the Lua file it is given and prints each message that reaches the UI.
using System;
using System.IO;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using AgentSystem;
using AgentSystemExtension;
using ASEVLabGameMgr;
using Autofac;
using NDVLab;
using NDVLab.LabEvent;
using NDVLab.LabFramework;
using NLua;
using RalvoRo.VLabDataManager;
using SRInputInteractiveLib;
using SRVLAdapterVLab;
using UnityEngine;

namespace VacuumChamberLab.Example
{
    public static class LabHost
    {
        private static readonly JsonSerializerOptions payloadOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull,
        };

        /// <summary>A message as the start prints it: route, key, payload as JSON.</summary>
        public static string Format(string route, string key, object payload)
        {
            return route + " " + key + " " + JsonSerializer.Serialize(payload, payloadOptions);
        }

        /// <summary>Sets up the lab as Unity and the agent system would, and gives a Lua state holding the agent's components.</summary>
        public static Lua Start()
        {
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            LuaAgentSystem.LabObjPackagePath = Application.streamingAssetsPath + "/LabObjPackage";
            LuaAgentSystem.LabObjPackageCommonLuaPath = LuaAgentSystem.LabObjPackagePath + "/Common/Lua";
            var common = (VLabCommon)DependencyInjection.Container.Resolve<IVLabCommon>();
            common.ApplicationType = (ApplicationType)2;
            common.UnityStandaloneType = (UnityStandaloneType)3;
            Singleton<LabModelInstance>.Instance.settingModelInstance.TableHeight = 0.75f;

            var lua = new Lua();
            lua.State.Encoding = Encoding.UTF8;
            lua.LoadCLRPackage();
            lua.NewTable("labAgent");
            var manager = AgentSystem.AgentSystem.singleton.manager;
            ulong agentId = manager.CreateAgent(lua.GetTable("labAgent"), new GameObject("VacuumChamber"));
            Agent agent = manager.GetAgentById(agentId);
            lua["AgentComponent_UIData"] = new AgentComponent_UIData { Owner = agent };
            lua["AgentComponent_CreatElement"] = new AgentComponent_CreatElement { Owner = agent };
            lua["AgentComponent_SceneLabMgr"] = new AgentComponent_SceneLabMgr { Owner = agent };
            lua["AgentComponent_GlobalSetting"] = new AgentComponent_GlobalSetting { Owner = agent };
            lua["agentId"] = agentId;
            lua["sendUIMsg"] = DependencyInjection.Container.Resolve<ISendUIMsgAction>();
            lua["ui"] = DependencyInjection.Container.Resolve<IVLabUIAction>();
            lua["objectData"] = DependencyInjection.Container.Resolve<IVLabObjectData>();
            lua["labObjects"] = DependencyInjection.Container.Resolve<VLabObjectMgr.IVLabObject>();
            lua["labLoader"] = DependencyInjection.Container.Resolve<ILabLoader>();
            lua["sceneEntities"] = DependencyInjection.Container.Resolve<IVLabSceneEntityMgr>();
            lua["interactive"] = DependencyInjection.Container.Resolve<IInteractiveMgr>();
            return lua;
        }

        public static void Main(string[] args)
        {
            MsgSenderExtension.MsgSent += (route, key, payload) => Console.WriteLine(Format(route, key, payload));
            using (Lua lua = Start())
            {
                lua.DoFile(args[0]);
            }
        }
    }
}
