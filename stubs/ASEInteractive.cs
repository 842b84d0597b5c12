// Stand-in for the lab's interaction library (ASEInteractive): what a Lua-bound interaction holds.
using System;
using ASEVLabGameMgr;
using UnityEngine;

namespace ASEInteractive
{
    public interface ILuaInteractiveInfo
    {
        GameObject root { get; set; }
        string objPath { get; set; }
        /// <summary>Object path, event type, screen position, world position, parameter.</summary>
        Action<string, string, Vector3, Vector3, string> OnClick { get; set; }
    }

    [Register]
    public class LuaInteractiveInfo : ILuaInteractiveInfo
    {
        public GameObject root { get; set; }
        public string objPath { get; set; }
        public Action<string, string, Vector3, Vector3, string> OnClick { get; set; }
    }
}
