using System;
using System.Collections.Generic;
using System.IO;
using NDVLab.LabEvent;
using NLua;
using VacuumChamberLab.Example;
using Xunit;

// The host, its container and the setting model are one for the whole run.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VacuumChamberLab.Tests
{
    /// <summary>Runs lab scripts through the start, as the lab would call them.</summary>
    internal static class LabRun
    {
        /// <summary>
        /// One Lua state serves every test and is started on first use. Listeners and entities that
        /// one test adds stay for the next, which is why parallel runs are turned off.
        /// </summary>
        private static readonly Lua lua = Start();

        private static Lua Start()
        {
            Lua started = LabHost.Start();
            started.DoString(@"
                import('VacuumChamberLab', 'UnityEngine')
                import('VacuumChamberLab', 'LitJson')
                import('VacuumChamberLab', 'AgentSystem')
                import('VacuumChamberLab', 'SRInputDeviceLib')
                String = luanet.import_type('System.String')");
            return started;
        }

        /// <summary>Runs the script; gives each message that reached the UI as the start prints it, and what was logged.</summary>
        public static List<string> Script(string script, out string log)
        {
            var messages = new List<string>();
            Action<string, string, object> listener = (route, key, payload) => messages.Add(LabHost.Format(route, key, payload));
            TextWriter stdout = Console.Out;
            TextWriter stderr = Console.Error;
            var logWriter = new StringWriter();
            // Output and errors both go to one writer, so tests can match logged error text.
            Console.SetOut(logWriter);
            Console.SetError(logWriter);
            // The listener is attached only while this script runs. The finally block detaches it
            // and restores the console even when the script throws.
            MsgSenderExtension.MsgSent += listener;
            try
            {
                lua.DoString(script);
            }
            finally
            {
                MsgSenderExtension.MsgSent -= listener;
                Console.SetOut(stdout);
                Console.SetError(stderr);
            }
            // If the script throws, the exception propagates and no log is returned.
            log = logWriter.ToString();
            return messages;
        }

        public static List<string> Script(string script)
        {
            string log;
            return Script(script, out log);
        }
    }
}
