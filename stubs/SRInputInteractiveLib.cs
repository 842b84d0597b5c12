// Stand-in for the input interaction library (SRInputInteractiveLib): keeps each interaction and raises it when the host reports a click.
using System.Collections.Generic;
using ASEInteractive;
using ASEVLabGameMgr;
using UnityEngine;

namespace SRInputInteractiveLib
{
    public interface ISRClickComponent
    {
    }

    public interface IInteractiveMgr
    {
        void AddPerformanceInteractive<T>(ILuaInteractiveInfo info);
    }

    [Register(Singleton = true)]
    public class InteractiveMgr : IInteractiveMgr
    {
        private readonly List<ILuaInteractiveInfo> interactives = new List<ILuaInteractiveInfo>();

        public void AddPerformanceInteractive<T>(ILuaInteractiveInfo info)
        {
            interactives.Add(info);
        }

        /// <summary>The host reports a click on an object: each interaction on the object at its root's path is raised.</summary>
        public void Click(GameObject go, Vector3 screenPosition, Vector3 worldPosition)
        {
            foreach (var info in interactives.ToArray())
            {
                if (info.root.transform.FindChild(info.objPath) == go.transform)
                {
                    info.OnClick?.Invoke(info.objPath, "Click", screenPosition, worldPosition, null);
                }
            }
        }
    }
}
