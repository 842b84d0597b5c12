// Stand-in for the lab's scene adapter (SRVLAdapterVLab): blank placeholder objects for the lab's elements, and a loader for a lab folder's element list.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ASEVLabGameMgr;
using LitJson;
using UnityEngine;

namespace SRVLAdapterVLab
{
    public static class LabEntityExtension
    {
        /// <summary>The guid that the entity manager keeps the object under.</summary>
        public static string GetGuid(this GameObject go)
        {
            return go.name;
        }
    }

    public interface IVLabSceneEntityMgr
    {
        GameObject CreateByEnumType(string guid, int labObjType, Action<string, string> callback);
        GameObject GetByGuid(string guid);
        void CreateSlaveObject(string masterId, int labObjType, string groupConf, Action<string, GameObject, string> callback);
        GameObject CreateByLabGuid(string guid, string id, int type, JsonData jsonData);
        GameObject CreateByAgentType(string guid, string id, int type, JsonData jsonData);
        string[] DestroryLabObject(string[] guids);
        string[] DestroryAllLabObject();
    }

    /// <summary>Keeps a blank placeholder object, named by its guid, for each element.</summary>
    [Register(Singleton = true)]
    public class VLabSceneEntityMgr : IVLabSceneEntityMgr
    {
        private readonly Dictionary<string, GameObject> entities = new Dictionary<string, GameObject>();

        public GameObject CreateByEnumType(string guid, int labObjType, Action<string, string> callback)
        {
            GameObject go = Create(guid);
            callback(guid, Describe(guid, labObjType));
            return go;
        }

        public GameObject GetByGuid(string guid)
        {
            GameObject go;
            entities.TryGetValue(guid, out go);
            return go;
        }

        public void CreateSlaveObject(string masterId, int labObjType, string groupConf, Action<string, GameObject, string> callback)
        {
            string guid = Guid.NewGuid().ToString();
            callback(guid, Create(guid), Describe(guid, labObjType));
        }

        public GameObject CreateByLabGuid(string guid, string id, int type, JsonData jsonData)
        {
            return Create(guid);
        }

        public GameObject CreateByAgentType(string guid, string id, int type, JsonData jsonData)
        {
            return Create(guid);
        }

        /// <summary>Removes the objects named that exist and gives back their guids.</summary>
        public string[] DestroryLabObject(string[] guids)
        {
            return guids.Where(guid => entities.Remove(guid)).ToArray();
        }

        public string[] DestroryAllLabObject()
        {
            string[] guids = entities.Keys.ToArray();
            entities.Clear();
            return guids;
        }

        private GameObject Create(string guid)
        {
            var go = new GameObject(guid);
            entities[guid] = go;
            return go;
        }

        private static string Describe(string guid, int type)
        {
            return new JsonObject { ["guid"] = guid, ["type"] = type }.ToJsonString();
        }
    }

    public interface ILabLoader
    {
        void LoadLabByPath(string path);
        void AddListnerOnLabElementCreated(Action<string, string, string> listener);
        void AddListnerOnLabElementCreated(Action<string, string, string, Action<string>> listener);
        void AddListnerOnGetElementJsonDataByID(Func<string, string> listener);
        void AddListnerOnFinishLoadElement(Action listener);
    }

    /// <summary>
    /// Loads a lab folder's element list, elements.json: an array of objects, each with its "guid" and "type".
    /// Each element is created through the entity manager, then heard by the created-listeners; the finish-listeners come last.
    /// </summary>
    [Register(Singleton = true)]
    public class LabLoader : ILabLoader
    {
        private readonly IVLabSceneEntityMgr entities;
        private Action<string, string, string> elementCreated;
        private Action<string, string, string, Action<string>> elementAndSlaveCreated;
        private Action finishLoadElement;

        /// <summary>Asked for an element's JSON by its guid when the lab is saved.</summary>
        public Func<string, string> GetElementJsonDataByID;

        public LabLoader(IVLabSceneEntityMgr entities)
        {
            this.entities = entities;
        }

        public void LoadLabByPath(string path)
        {
            string file = path + "/elements.json";
            if (!File.Exists(file))
            {
                return;
            }
            foreach (JsonNode element in JsonNode.Parse(File.ReadAllText(file)).AsArray())
            {
                string guid = (string)element["guid"];
                int type = (int)element["type"];
                string json = element.ToJsonString();
                entities.CreateByLabGuid(guid, guid, type, JsonMapper.ToObject(json));
                Created(guid, type, json);
            }
            finishLoadElement?.Invoke();
        }

        /// <summary>The slave callback creates a slave of the element from the group configuration it is given, heard like an element.</summary>
        private void Created(string guid, int type, string json)
        {
            elementCreated?.Invoke(guid, type.ToString(), json);
            elementAndSlaveCreated?.Invoke(guid, type.ToString(), json, groupConf =>
                entities.CreateSlaveObject(guid, type, groupConf, (slaveGuid, go, slaveJson) => Created(slaveGuid, type, slaveJson)));
        }

        public void AddListnerOnLabElementCreated(Action<string, string, string> listener) { elementCreated += listener; }
        public void AddListnerOnLabElementCreated(Action<string, string, string, Action<string>> listener) { elementAndSlaveCreated += listener; }
        public void AddListnerOnGetElementJsonDataByID(Func<string, string> listener) { GetElementJsonDataByID += listener; }
        public void AddListnerOnFinishLoadElement(Action listener) { finishLoadElement += listener; }
    }
}
