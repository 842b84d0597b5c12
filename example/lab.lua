-- Loads the sample lab, then clicks the vacuum chamber.
import('VacuumChamberLab', 'UnityEngine')
AgentComponent_SceneLabMgr:AddListnerOnLabCreated(function(guid, type, json) print('created', guid, type, json) end)
AgentComponent_SceneLabMgr:InitScenceModelByPath('Labs/VacuumChamber')
AgentComponent_UIData:LeftClickInteractive(agentId, '', Vector2(320, 240), Vector3(0, 1.2, 0))
