/*
 * Checks AgentComponent_GlobalSetting from Lua. Each flag and number written must read back, each
 * listener must hear a real change once, and values prepared by the host start must be exposed.
 */
using Xunit;

namespace VacuumChamberLab.Tests
{
    public class GlobalSettingTests
    {
        [Fact]
        public void SettingsAreReadAndSetAndEachChangeIsHeardOnce()
        {
            // Every flag is set to its own negation, so each write is a change. GlobalScale is set
            // to 2.5 twice and EleLineRaidus has no listener, so the expected text holds one scale
            // entry and no radius entry. The last assert requires the common Lua path to begin
            // with the streaming assets folder plus a slash.
            LabRun.Script(@"
                local g, heard = AgentComponent_GlobalSetting, {}
                local function listen(name)
                    return function(ins, value) assert(ins == labAgent) heard[#heard + 1] = name .. '=' .. tostring(value) end
                end
                g:AddListenerOnAudioSetting(listen('audio'))
                g:AddListenerOnReadingSetting(listen('reading'))
                g:AddListenerOnNumberSetting(listen('number'))
                g:AddListenerOnDamageSetting(listen('damage'))
                g:AddListenerOnScaleSetting(listen('scale'))
                local audio, reading, number, damaged = not g.IsAudioOn, not g.IsReadingOn, not g.IsNumberOn, not g.IsDamagedOn
                g.IsAudioOn = audio
                g.IsReadingOn = reading
                g.IsNumberOn = number
                g.IsDamagedOn = damaged
                g.GlobalScale = 2.5
                g.EleLineRaidus = 0.5
                g.GlobalScale = 2.5
                assert(g.IsAudioOn == audio and g.IsReadingOn == reading and g.IsNumberOn == number and g.IsDamagedOn == damaged)
                assert(g.GlobalScale == 2.5 and g.EleLineRaidus == 0.5, 'scale or line radius')
                local expected = ('audio=%s reading=%s number=%s damage=%s scale=2.5'):format(audio, reading, number, damaged)
                assert(table.concat(heard, ' ') == expected, table.concat(heard, ' '))
                assert(g.TableHeight == 0.75 and g.ApplicationType == 2 and g.StandaloneType == 3, 'values the start gave')
                assert(g.LabObjPackageCommonLuaPath:find(Application.streamingAssetsPath .. '/', 1, true) == 1)");
        }
    }
}
