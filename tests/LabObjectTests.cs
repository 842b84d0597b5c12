/*
 * Exercises creating and destroying lab objects and reading package JSON through LabRun.Script.
 * Each test checks several outputs together: Lua listeners, scene entities, messages sent to the
 * UI and the captured log.
 */
using Xunit;

namespace VacuumChamberLab.Tests
{
    public class LabObjectTests
    {
        [Fact]
        public void UIRequestsCreateLabObjectsHeardByLua()
        {
            // CreateLabObject and CreateLabObjectByType each return the guid they were given and
            // leave an entity with that guid. Each passes guid, type and JSON to its listener, and
            // the JSON concatenates back to the original text. Both are heard in call order.
            LabRun.Script(@"
                local c, heard = AgentComponent_UIData, {}
                local function hear(guid, type, json) heard[#heard + 1] = guid .. ' ' .. type .. ' ' .. json end
                c:AddListenerOnCreateLabObject(hear)
                c:AddListenerOnCreateLuaElementsByType(hear)
                assert(labObjects.CreateLabObject('valve', 'e1', 4, JsonMapper.ToObject('{""n"":1}')) == 'valve')
                assert(labObjects.CreateLabObjectByType('hose', 'e2', 5, JsonMapper.ToObject('{""n"":2}')) == 'hose')
                assert(sceneEntities:GetByGuid('valve') and sceneEntities:GetByGuid('hose'))
                assert(table.concat(heard, '|') == 'valve 4 {""n"":1}|hose 5 {""n"":2}', table.concat(heard, '|'))");
        }

        [Fact]
        public void DestroyRemovesExactlyTheObjectsNamed()
        {
            string log;
            // The destroy listener copies the C# string array, indexed from zero, into a Lua table
            // and returns it. labObjects:DestroryLabObject answers only guids that existed, so
            // 'missing' is dropped and just d1 is removed. The UIData call with {'d2'} removes d2
            // alone. DestroyAllLabObject clears the rest and calls its listener once. The script
            // ends by passing nil.
            var messages = LabRun.Script(@"
                for _, guid in ipairs({ 'd1', 'd2', 'd3' }) do sceneEntities:CreateByLabGuid(guid, guid, 1, nil) end
                local c, allHeard = AgentComponent_UIData, 0
                c:AddListenerOnDestroyLabObject(function(ids)
                    local guids = {}
                    for i = 0, ids.Length - 1 do guids[i + 1] = ids[i] end
                    return guids
                end)
                c:AddListenerOnDestroyAllLabObject(function() allHeard = allHeard + 1 end)
                local removed = labObjects:DestroryLabObject(luanet.make_array(String, { 'd1', 'missing' }))
                assert(removed.Length == 1 and removed[0] == 'd1', 'd1 answered')
                assert(not sceneEntities:GetByGuid('d1') and sceneEntities:GetByGuid('d2'), 'd1 only')
                c:DestroryLabObject({ 'd2' })
                assert(not sceneEntities:GetByGuid('d2') and sceneEntities:GetByGuid('d3'), 'd2 only')
                removed = labObjects.DestroyAllLabObject()
                assert(allHeard == 1 and removed.Length > 0 and not sceneEntities:GetByGuid('d3'), 'all')
                c:DestroryLabObject(nil)", out log);
            // Only the UIData destroy of d2 reaches the UI. The labObjects destroys and
            // DestroyAllLabObject send nothing.
            Assert.Equal(new[] { @"Local LuaProactiveDeleteLabObj [""d2""]" }, messages);
            Assert.Contains("DestroryLabObject data error", log);
        }

        [Fact]
        public void ReadJsonGivesThePackageFileOrEmpty()
        {
            string log;
            // ReadJson returns the package file text unchanged. For a missing file it returns an
            // empty string, and the failure goes to the log without stopping the script.
            LabRun.Script(@"
                local json = AgentComponent_UIData:ReadJson('VacuumPump.json')
                assert(json == '{""name"":""vacuum pump"",""power"":180,""ultimatePressure"":0.06}', json)
                assert(AgentComponent_UIData:ReadJson('Missing.json') == '')", out log);
            Assert.Contains("Read json error!", log);
        }
    }
}
