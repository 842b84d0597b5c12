/*
 * Covers both directions between the UI and Lua listeners on AgentComponent_UIData. Queries
 * through objectData, sendUIMsg and ui must return what the registered Lua function answers,
 * converted into the C# shape the caller receives. UI actions must reach the listeners with their
 * arguments. Further tests check that removing a listener stops only that function, and that empty
 * answers come back as nil with a logged error.
 */
using Xunit;

namespace VacuumChamberLab.Tests
{
    public class UIDataListenerTests
    {
        [Fact]
        public void LuaAnswersEachQuestionOfTheUI()
        {
            // Most listeners take only the id, but the observe-camera and can-observe listeners
            // receive labAgent first and check it. Looping over 'a' and 'bb' gives ids of length 1
            // and 2, so numeric answers differ: for 'bb' the size is 2 * 1.5 = 3, near is 0.5 and
            // far is 20. GetAllElementsData and GetElementParams return JSON objects whose ToJson
            // must match the Lua text. Leaps come back as an array of entries exposing id and
            // path. Link lines come back as a two-item string array read from index 0.
            LabRun.Script(@"
                local c = AgentComponent_UIData
                c:AddListenerOnGetAllElementsData(function() return '[{""id"":""all""}]' end)
                c:AddListenerOnGetElementParams(function(id) return '{""id"":""' .. id .. '""}' end)
                c:AddListenerOnGetLeaps(function(id) return { { id = id .. '-leap', path = id .. '/leap' } } end)
                c:AddListenerOnGetLinkLines(function(id) return { id .. '-1', id .. '-2' } end)
                c:AddListenerOnGetElementState(function(id) return id == 'a' end)
                c:AddListenerOnGetElementIsLock(function(id) return id == 'b' end)
                c:AddListenerOnGetElementSerialNumber(function(id) return 'No.' .. id end)
                c:AddListenerOnGetElementShowReadingItem(function(id) return id == 'a' end)
                c:AddListenerOnGetElementBrokenReason(function(id) return id .. ' broken' end)
                c:AddListenerOnGetElementReading(function(id) return id .. ' Pa' end)
                c:AddListenerOnGetElementIsSupportObserveCamera(function(ins, id) return ins == labAgent and id == 'a' end)
                c:AddListenerOnGetObserveCameraObjectPath(function(ins, id) return id .. '/camera' end)
                c:AddListenerOnGetObserveCameraSize(function(ins, id) return #id * 1.5 end)
                c:AddListenerOnGetObserveCameraNear(function(ins, id) return #id * 0.25 end)
                c:AddListenerOnGetObserveCameraFar(function(ins, id) return #id * 10 end)
                c:AddListenerOnIsCanObserve(function(ins, id) return ins == labAgent and id == 'b' end)
                local d = objectData
                assert(d.GetAllElementsData():ToJson() == '[{""id"":""all""}]')
                for _, id in ipairs({ 'a', 'bb' }) do
                    local leaps, lines = d.GetLeaps(id), d.GetLinkLines(id)
                    assert(sendUIMsg:GetElementParams(id):ToJson() == '{""id"":""' .. id .. '""}', 'params')
                    assert(leaps.Length == 1 and leaps[0].id == id .. '-leap' and leaps[0].path == id .. '/leap', 'leaps')
                    assert(lines.Length == 2 and lines[0] == id .. '-1' and lines[1] == id .. '-2', 'link lines')
                    assert(d.GetElementState(id) == (id == 'a') and d.GetElementIsLock(id) == (id == 'b'), 'state, lock')
                    assert(d.GetElementShowReadingItem(id) == (id == 'a') and d.GetElementIsSupportObserveCamera(id) == (id == 'a'))
                    assert(d.IsCanObserve(id) == (id == 'b'), 'can observe')
                    assert(d.GetElementSerialNumber(id) == 'No.' .. id and d.GetElementBrokenReason(id) == id .. ' broken', 'texts')
                    assert(d.GetElementReading(id) == id .. ' Pa' and d.GetObserveCameraObjectPath(id) == id .. '/camera', 'texts')
                    assert(d.GetObserveCameraSize(id) == #id * 1.5 and d.GetObserveCameraNear(id) == #id * 0.25, 'numbers')
                    assert(d.GetObserveCameraFar(id) == #id * 10, 'far')
                end");
        }

        [Fact]
        public void LuaHearsEachActionOfTheUI()
        {
            // hear builds a recorder that joins its name with each argument through tostring. The
            // expected string therefore shows exactly what each UI call forwards. The position
            // listener picks pos[0] and pos[2] from the float array, which print as 1.0 and 3.0.
            // Listeners that get labAgent first reduce it to true. In ShowOrHideLabObjects, ids[1]
            // is 'b', the second guid, so the ids arrive indexed from zero. IsBestAgnleState
            // returns the listener's boolean answer for each id.
            LabRun.Script(@"
                local c, heard = AgentComponent_UIData, {}
                local function hear(name)
                    return function(...)
                        local values = { name }
                        for i = 1, select('#', ...) do values[i + 1] = tostring((select(i, ...))) end
                        heard[#heard + 1] = table.concat(values, ' ')
                    end
                end
                c:AddListenerOnOperateElement(hear('operate'))
                c:AddListenerOnBreakLineLink(hear('breakLine'))
                c:AddListenerOnBreakLineNodeLink(hear('breakNode'))
                c:AddListenerOnBreakLeapLinkLineNode(hear('breakLeap'))
                c:AddListenerOnHighlightLine(hear('highlight'))
                c:AddListenerOnFixElement(hear('fix'))
                c:AddListenerOnResetCameraView(hear('reset'))
                c:AddListenerOnLabObjPosUpdated(function(id, pos) hear('pos')(id, pos[0], pos[2]) end)
                c:AddListenerDoubleClickLabObj(hear('double'))
                c:AddListenerOnLockButtonClick(hear('lock'))
                c:AddListenerOnClickUI(hear('clickUI'))
                c:AddListenerOnIsBestAgnleState(function(ins, id) return ins == labAgent and id == 'a' end)
                c:AddListenerOnSwitchBestViewTarget(function(ins, id) hear('switch')(ins == labAgent, id) end)
                c:AddListenerShowOrHideLabObjects(function(ins, show, ids) hear('showHide')(ins == labAgent, show, ids[1]) end)
                c:AddListenerOnObserveTarget(function(ins, id) hear('observe')(ins == labAgent, id) end)
                ui.OperateElement(JsonMapper.ToObject('{""act"":""open""}'))
                ui.BreakLineLink('a')
                ui.BreakLineNodeLink('a', 'n')
                ui.BreakLeapLinkLineNode('post', 'a')
                ui.HighlightLine('a', true)
                ui.FixElement('a')
                ui.ResetCameraView()
                ui.LabObjPosUpdated('a', luanet.make_array(luanet.import_type('System.Single'), { 1, 2, 3 }))
                ui.DoubleClickLabObj('a')
                ui.LockButtonClick('a')
                ui.ClickUI()
                assert(ui.IsBestAgnleState('a') == true and ui.IsBestAgnleState('b') == false, 'best angle')
                ui.SwitchBestViewTarget('a')
                ui.ShowOrHideLabObjects(false, luanet.make_array(String, { 'a', 'b' }))
                ui.ObserveTarget('a')
                local expected = 'operate {""act"":""open""}|breakLine a|breakNode a n|breakLeap post a|highlight a true|fix a|reset|'
                    .. 'pos a 1.0 3.0|double a|lock a|clickUI|switch true a|showHide true false b|observe true a'
                assert(table.concat(heard, '|') == expected, table.concat(heard, '|'))");
        }

        [Fact]
        public void RemovedListenersAreNoLongerHeard()
        {
            // Each event gets two listeners and then loses one, so calls 3 and 4 must reach only
            // the 'stays' listeners. The removed functions are kept in locals so that the same
            // value is passed to Remove. stays1 before double1 shows listeners run in the order
            // they were added.
            LabRun.Script(@"
                local c, heard = AgentComponent_UIData, {}
                local function hear(name) return function(id) heard[#heard + 1] = name .. id end end
                local double, lock = hear('double'), hear('lock')
                c:AddListenerDoubleClickLabObj(hear('stays'))
                c:AddListenerDoubleClickLabObj(double)
                c:AddListenerOnLockButtonClick(hear('stays'))
                c:AddListenerOnLockButtonClick(lock)
                ui.DoubleClickLabObj:Invoke('1')
                ui.LockButtonClick:Invoke('2')
                c:RemoveListenerDoubleClickLabObj(double)
                c:RemoveListenerOnLockButtonClick(lock)
                ui.DoubleClickLabObj:Invoke('3')
                ui.LockButtonClick:Invoke('4')
                assert(table.concat(heard, ' ') == 'stays1 double1 stays2 lock2 stays3 stays4', table.concat(heard, ' '))");
        }

        [Fact]
        public void EmptyAnswersGiveNothing()
        {
            string log;
            // An empty string from the params listener and an empty table from the leaps listener
            // both make the query return nil. The log must show the leaps failure.
            LabRun.Script(@"
                AgentComponent_UIData:AddListenerOnGetElementParams(function(id) return '' end)
                AgentComponent_UIData:AddListenerOnGetLeaps(function(id) return {} end)
                assert(sendUIMsg:GetElementParams('a') == nil and objectData.GetLeaps('a') == nil)", out log);
            Assert.Contains("OnGetLeaps error!", log);
        }
    }
}
