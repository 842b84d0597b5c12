/*
 * Checks the messages the UI receives as LabRun.Script captures them, each shown as route, key and
 * JSON payload. Pointer interactions, a bound click on part of an agent's object, and element
 * status changes each produce at most one message, and the lists compare in call order.
 */
using Xunit;

namespace VacuumChamberLab.Tests
{
    public class UIDataMessageTests
    {
        /// <summary>
        /// Shared tail of the click payloads: screen position (1,2) and world position (3,4,5),
        /// then the closing brace of the object.
        /// </summary>
        private const string Positions = @"""screenPos"":{""x"":1,""y"":2},""worldPos"":{""x"":3,""y"":4,""z"":5}}";

        [Fact]
        public void PointerInteractionReachesUI()
        {
            // Every call that passes agentId reports id "1". LeapClick reports the id it was given
            // instead. Dragging reports screen position 0,0 and adds the type. The blank clicks
            // take no arguments: their screen position is read from SRVLInputManager.mousePosition
            // (6,7) and their world position is the origin.
            var messages = LabRun.Script(@"
                local ui = AgentComponent_UIData
                ui:LeftClickInteractive(agentId, 'valve', Vector2(1, 2), Vector3(3, 4, 5))
                ui:RightClickInteractive(agentId, 'valve', Vector2(1, 2), Vector3(3, 4, 5))
                ui:LeftDoubleClickInteractive(agentId, 'valve', Vector2(1, 2), Vector3(3, 4, 5))
                ui:RightDoubleClickInteractive(agentId, 'valve', Vector2(1, 2), Vector3(3, 4, 5))
                ui:LeapClickInteractive('leap', Vector2(1, 2), Vector3(3, 4, 5))
                ui:DraggingInteractive(agentId, Vector3(3, 4, 5), 'Drag')
                SRVLInputManager.mousePosition.Value = Vector3(6, 7, 0)
                ui:BlankClickInteractive()
                ui:BlankDoubleClickInteractive()");
            const string blank = @"{""screenPos"":{""x"":6,""y"":7},""worldPos"":{""x"":0,""y"":0,""z"":0}}";
            Assert.Equal(new[]
            {
                @"LabAction LeftClick {""id"":""1""," + Positions,
                @"LabAction RightClick {""id"":""1""," + Positions,
                @"LabAction LeftDoubleClick {""id"":""1""," + Positions,
                @"LabAction RightDoubleClick {""id"":""1""," + Positions,
                @"LabAction LeapClick {""id"":""leap""," + Positions,
                @"LabAction Dragging {""id"":""1"",""screenPos"":{""x"":0,""y"":0},""worldPos"":{""x"":3,""y"":4,""z"":5},""type"":""Drag""}",
                "LabAction BlankClick " + blank,
                "LabAction BlankDoubleClick " + blank,
            }, messages);
        }

        [Fact]
        public void BoundClickOnTheObjectPartReachesUI()
        {
            // The part is made a child of the agent's object before binding, so clicking it sends
            // one LeftClick. Its screen position is the x and y of Vector3(1, 2, 9). A second
            // object also named 'part' lies outside the agent's object and sends nothing.
            var messages = LabRun.Script(@"
                local part = GameObject('part')
                part.transform:SetParent(AgentSystem.singleton.manager:GetAgentById(agentId).agentObj.transform)
                AgentComponent_UIData:BindClickInteractive(agentId, 'part', function() end)
                interactive:Click(part, Vector3(1, 2, 9), Vector3(3, 4, 5))
                interactive:Click(GameObject('part'), Vector3(1, 2, 9), Vector3(3, 4, 5))");
            Assert.Equal(new[] { @"LabAction LeftClick {""id"":""1""," + Positions }, messages);
        }

        [Fact]
        public void ElementStatusReachesUI()
        {
            string log;
            // Each status call maps to one route and key. ElementParamsUpdate, FixWndPosUpdate and
            // ReadingItemPosReset go to the Local route with only the quoted id. The final call,
            // with an empty id, sends no message and writes a data error to the log.
            var messages = LabRun.Script(@"
                local ui = AgentComponent_UIData
                ui:OnCreateSuccess('e1', 'g1')
                ui:OnElementReadingChanged('e1', '0.5 Pa')
                ui:OnElementStateChanged('e1', true)
                ui:OnUserOperationChanged('e1', 'g1', 2, 'valve/knob', 'Rotate', 'on')
                ui:OnElementParamsUpdate('e1')
                ui:OnFixWndPosUpdate('e1')
                ui:OnCameraViewStateChagne(false, 'e1')
                ui:OnReadingItemPosReset('e1')
                ui:OnElementIsCanObserveChange('e1', true)
                ui:OnElementObserveCameraChange('e1')
                ui:OnElementParamsUpdate('')", out log);
            // Payload key order is part of the match. The state and camera-view payloads put
            // isTrue before id, and the observe change puts entityId first.
            Assert.Equal(new[]
            {
                @"LabObjectInfo Create {""entityID"":""e1"",""guid"":""g1""}",
                @"LabObjectInfo LabObjectReadingChanged {""id"":""e1"",""reading"":""0.5 Pa""}",
                @"LabObjectInfo LabObjectStateChanged {""isTrue"":true,""id"":""e1""}",
                @"LabAction UserOperation {""entityID"":""e1"",""guid"":""g1"",""type"":2,""path"":""valve/knob"",""actType"":""Rotate"",""flag"":""on""}",
                @"Local ElementParamsUpdate ""e1""",
                @"Local FixWndPosUpdate ""e1""",
                @"LabObjectInfo CameraViewState {""isTrue"":false,""id"":""e1""}",
                @"Local ReadingItemPosReset ""e1""",
                @"LabObjectInfo IsCanObserveChange {""entityId"":""e1"",""isCanObserve"":true}",
                @"LabObjectInfo ObserveCameraChange ""e1""",
            }, messages);
            Assert.Contains("OnElementParamsUpdate data error", log);
        }
    }
}
