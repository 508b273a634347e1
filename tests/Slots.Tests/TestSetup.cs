using System;
using System.IO;
using System.Runtime.CompilerServices;

// Every test's PlayerPrefs live in a temp file of this run, never in the user's own.
static class TestSetup
{
	[ModuleInitializer]
	internal static void UseTempPlayerPrefs()
	{
		Environment.SetEnvironmentVariable("SLOTS_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "slots-tests-" + Environment.ProcessId, "playerprefs.txt"));
	}
}
