/*
 * Drives element creation through Lua scripts run by LabRun.Script. Loading a lab path must report
 * each element to both created listeners in load order and then call the finish listener once.
 * Elements made through AgentComponent_CreatElement are placed under a mount point, beside their
 * parent, or as a slave. Each test registers its Lua listeners before it triggers creation,
 * because the asserts read what those listeners collected. Inside the C# verbatim strings, a
 * doubled quote reaches Lua as one quote character.
 */
using Xunit;

namespace VacuumChamberLab.Tests
{
    public class CreatElementTests
    {
        [Fact]
        public void LabLoadsEachElementForEveryCreatedListenerThenFinishes()
        {
            // Loading 'Labs/VacuumChamber' must give four elements to both listeners and exactly
            // one finish call. The vacuum-pump listener calls slave('{}'), and the slave it makes
            // is heard third, before the gauge. The slave's guid is not fixed, so it is read back
            // from the entry ending in type 2. GetElementJsonDataByID returns whatever the Lua
            // saved listener builds for that guid. A final load with an empty path must add no
            // element and no second finish.
            LabRun.Script(@"
                local lab, heard, slaveHeard, finished = AgentComponent_SceneLabMgr, {}, {}, 0
                lab:AddListnerOnLabCreated(function(guid, type, json)
                    assert(json:find('""guid"":""' .. guid .. '""', 1, true), json)
                    heard[#heard + 1] = guid .. ':' .. type
                end)
                lab:AddListnerOnLabAndSlaveCreated(function(guid, type, json, slave)
                    slaveHeard[#slaveHeard + 1] = guid
                    if guid == 'vacuum-pump' then slave('{}') end
                end)
                lab:AddListnerOnLoadAllElement(function() finished = finished + 1 end)
                lab:InitScenceModelByPath('Labs/VacuumChamber')
                assert(#heard == 4 and #slaveHeard == 4 and finished == 1, table.concat(heard, ' '))
                local slaveGuid = heard[3]:match('^(.*):2$')
                assert(heard[1] == 'vacuum-chamber:1' and heard[2] == 'vacuum-pump:2' and heard[4] == 'pressure-gauge:3')
                assert(slaveGuid and sceneEntities:GetByGuid(slaveGuid) and sceneEntities:GetByGuid('pressure-gauge'))
                lab:AddListnerOnLabSaved(function(guid) return '{""saved"":""' .. guid .. '""}' end)
                assert(labLoader.GetElementJsonDataByID('vacuum-pump') == '{""saved"":""vacuum-pump""}')
                assert(lab:BindAction('vacuum-pump') == true)
                lab:InitScenceModelByPath('')
                assert(#heard == 4 and finished == 1)");
        }

        [Fact]
        public void ElementsAreCreatedOnMountPointBesideParentAndAsSlave()
        {
            // The parent 'bell-jar' sits under a desk at local position (1,2,3) with scale 2, and
            // has a child path a/b. OnCreateElementAction with mount path 'a/b' must put the new
            // object under b at zero local position. The OnLab and slave calls must put it under
            // the desk at world origin, copying the parent's scale of 2. Each callback gets
            // labAgent first and the type as a string, such as '7'.
            LabRun.Script(@"
                local desk, parent = GameObject('desk'), sceneEntities:CreateByLabGuid('bell-jar', 'bell-jar', 1, nil)
                parent.transform:SetParent(desk.transform)
                parent.transform.localPosition = Vector3(1, 2, 3)
                parent.transform.localScale = Vector3(2, 2, 2)
                local a = GameObject('a') a.transform:SetParent(parent.transform)
                local b = GameObject('b') b.transform:SetParent(a.transform)
                local made = {}
                local function created(ins, guid, type, json)
                    assert(ins == labAgent and json:find(guid, 1, true))
                    made[#made + 1] = { transform = sceneEntities:GetByGuid(guid).transform, type = type }
                end
                local function isZero(v) return v.x == 0 and v.y == 0 and v.z == 0 end
                AgentComponent_CreatElement:OnCreateElementAction('bell-jar', 7, 'a/b', created)
                AgentComponent_CreatElement:OnCreateElementOnLab('bell-jar', 8, created)
                AgentComponent_CreatElement:OnCreateSlaveObjectOnLab('bell-jar', 9, '{}', created)
                local mounted, beside, slave = made[1], made[2], made[3]
                assert(mounted.type == '7' and mounted.transform.parent == b.transform and isZero(mounted.transform.localPosition))
                for _, placed in ipairs({ beside, slave }) do
                    assert(placed.transform.parent == desk.transform and isZero(placed.transform.position))
                    assert(placed.transform.localScale.x == 2)
                end
                assert(beside.type == '8' and slave.type == '9')");
        }

        [Fact]
        public void WithoutParentElementsStayWhereCreated()
        {
            // Neither 'no-parent' nor 'no-master' names an existing entity, yet both calls must
            // still run the callback. The new objects stay unparented with scale 1.
            LabRun.Script(@"
                local made = {}
                local function created(ins, guid) made[#made + 1] = sceneEntities:GetByGuid(guid).transform end
                AgentComponent_CreatElement:OnCreateElementOnLab('no-parent', 8, created)
                AgentComponent_CreatElement:OnCreateSlaveObjectOnLab('no-master', 9, '{}', created)
                assert(#made == 2)
                for _, t in ipairs(made) do assert(t.parent == nil and t.localScale.x == 1) end");
        }
    }
}
