/*
 * Gives each test a fresh run: the constructor deletes the per-process temp folder and resets the
 * host on it, Load registers and opens a one-off scene, and Until fails when a condition never
 * holds in time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the stand-in engine afresh on an empty data folder.
public abstract class EngineTest
{
	protected static readonly string Root = Path.Combine(Path.GetTempPath(), "colouring-tests-" + Environment.ProcessId);

	protected EngineTest()
	{
		if (Directory.Exists(Root)) Directory.Delete(Root, true);
		EngineHost.Reset(Root);
	}

	protected static void Load(Action build)
	{
		EngineHost.RegisterScene("Test", build);
		EngineHost.LoadScene("Test");
	}

	protected static void Until(Func<bool> condition, float maxSeconds = 10f) => Assert.True(EngineHost.RunUntil(condition, maxSeconds));
}
