/*
 * Tests the game's helper classes directly on the engine, without the game host. Each test gets a
 * fresh instance whose constructor resets the engine and points its data path at a new temporary
 * directory, which Dispose deletes. The assembly attribute turns off parallel runs across the
 * whole test assembly, since Engine, Screen and the singletons are static state that every test
 * shares. Engine.Step advances the engine, and destroyed objects disappear on that step.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Job 45: the utilities the game offers to its callers, run on the engine stand-in.
public class UtilitiesTests : IDisposable
{
	/// <summary>
	/// The "N" format gives 32 hex digits with no dashes, so each instance gets its own directory
	/// name.
	/// </summary>
	readonly string m_Data = Path.Combine(Path.GetTempPath(), "evnedor-tests-" + Guid.NewGuid().ToString("N"));

	public UtilitiesTests()
	{
		Engine.Reset();
		Engine.DataPath = m_Data;
	}

	public void Dispose()
	{
		// Exists is checked because a test that writes no file never creates the directory.
		if (Directory.Exists(m_Data)) Directory.Delete(m_Data, true);
	}

	[Fact]
	public void GenericAttachesResetsAndDestroysChildren()
	{
		GameObject lRoot = new GameObject("Root");
		GameObject lChild = new GameObject("Child");
		lChild.transform.localPosition = new Vector3(3, 4, 5);
		Generic.ObjectAttach(lChild.transform, lRoot.transform);
		Assert.Equal(Vector3.zero, lChild.transform.localPosition);
		Assert.Equal("Root/Child", Generic.GameObjectPath(lChild));

		Generic.DestroyChildren(lRoot);
		Assert.Equal(0, lRoot.transform.childCount);
		// DestroyChildren detaches the child at once, but the object is only destroyed on the next
		// step, after which Unity's == null reads true.
		Assert.False(lChild == null);
		Engine.Step();
		Assert.True(lChild == null);

		// A replacement takes the old object's name, place and children; the old object goes.
		GameObject lOld = new GameObject("Old");
		lOld.transform.localPosition = new Vector3(1, 2, 3);
		new GameObject("Kid").transform.parent = lOld.transform;
		GameObject lNew = new GameObject("New");
		Generic.ReplaceGameObject(lOld, lNew);
		Engine.Step();
		Assert.Equal("Old", lNew.name);
		Assert.Equal(new Vector3(1, 2, 3), lNew.transform.localPosition);
		// The kid moved across, so the replacement has one child.
		Assert.Equal(1, lNew.transform.childCount);
		Assert.True(lOld == null);
	}

	[Fact]
	public void BothShuffleBagsDrawEachItemOncePerRound()
	{
		foreach (Assembly lPart in new[] { typeof(SingletonMonoBehaviour<>).Assembly, typeof(GameCore).Assembly })
		{
			// ShuffleBag`1 is the reflection name of the one-parameter generic type, looked up
			// separately in each assembly.
			Type lBag = lPart.GetType("ShuffleBag`1").MakeGenericType(typeof(int));
			object lInstance = Activator.CreateInstance(lBag, new object[] { new[] { 1, 2, 3, 4 } });
			MethodInfo lNext = lBag.GetMethod("Next");
			// A second round checks that the bag refills after its four items are drawn; sorting
			// removes the random order from the comparison.
			for (int lRound = 0; lRound < 2; lRound++)
			{
				List<int> lDrawn = new List<int>();
				for (int i = 0; i < 4; i++)
				{
					lDrawn.Add((int)lNext.Invoke(lInstance, null));
				}
				lDrawn.Sort();
				Assert.Equal(new[] { 1, 2, 3, 4 }, lDrawn);
			}
		}
	}

	[Fact]
	public void AspectControlMapsFourThreeToZeroAndSixteenNineToOne()
	{
		Screen.width = 1024; Screen.height = 768;
		AspectControl lFirst = new GameObject("A").AddComponent<AspectControl>();
		Assert.Equal(0f, lFirst.AspectDelta, 3);
		// A second instance (a reloaded scene's) goes, and the first stays the one instance.
		GameObject lSecond = new GameObject("A2");
		lSecond.AddComponent<AspectControl>();
		Engine.Step();
		Assert.True(lSecond == null);
		Assert.Same(lFirst, AspectControl.Instance);
		// After Reset a new instance can start for the 720 by 1280 screen.
		Engine.Reset();
		Screen.width = 720; Screen.height = 1280;
		Assert.Equal(1f, new GameObject("B").AddComponent<AspectControl>().AspectDelta, 3);
		// The screen goes back to 1280 by 720 for the tests that follow.
		Screen.width = 1280; Screen.height = 720;
	}

	[Fact]
	public void IntegerAnimCurveStepsAndReplacesKeys()
	{
		IntegerAnimCurve lCurve = new IntegerAnimCurve();
		Assert.Equal(0, lCurve.Evaluate(3));
		lCurve.AddKey(0, 5);
		lCurve.AddKey(10, 8);
		// Evaluate steps rather than interpolating: 7 lies between the keys at 0 and 10 and gets
		// the earlier key's 5.
		Assert.Equal(5, lCurve.Evaluate(7));
		Assert.Equal(8, lCurve.Evaluate(99));
		// A key at a time that already has one replaces it, so the count stays at 2.
		lCurve.AddKey(10, 9);
		Assert.Equal(2, lCurve.keyCount);
		Assert.Equal(9, lCurve.Evaluate(10));
		// Before the first key the curve holds the first key's value.
		Assert.Equal(5, lCurve.Evaluate(-4));
	}

	[Fact]
	public void SerializableDictionaryRebuildsFromItsLists()
	{
		SerializableDictionary<string, int> lDict = new SerializableDictionary<string, int>();
		lDict["gold"] = 3;
		lDict.OnBeforeSerialize();
		lDict["lost"] = 1;
		// OnAfterDeserialize rebuilds from the lists that OnBeforeSerialize filled, so the entry
		// added in between is lost.
		lDict.OnAfterDeserialize();
		Assert.Equal(new Dictionary<string, int> { { "gold", 3 } }, lDict);
	}

	[Serializable]
	public class Save { public int gold; public string name; }

	[Fact]
	public void XmlAndBinaryStorageRoundTripAFile()
	{
		Directory.CreateDirectory(Engine.DataPath);
		string lFile = Path.Combine(Engine.DataPath, "save");
		Assert.True(XmlStorage.Save(lFile, new Save { gold = 7, name = "cart" }));
		Assert.Equal(7, ((Save)XmlStorage.Load(lFile, typeof(Save))).gold);
		Assert.True(BinaryStorage.Save(lFile, new Save { gold = 9, name = "mine" }));
		Assert.Equal("mine", ((Save)BinaryStorage.LoadFromFile(lFile)).name);
		// A missing file gives null rather than an exception.
		Assert.Null(BinaryStorage.LoadFromFile(lFile + "-missing"));
		// A file that fails to load is not left open.
		File.WriteAllText(lFile, "not xml");
		File.WriteAllText(lFile + ".bytes", "not binary");
		Assert.Null(XmlStorage.Load(lFile, typeof(Save)));
		Assert.Null(BinaryStorage.LoadFromFile(lFile));
		// Opening with FileShare.None fails if either load left a handle open.
		File.Open(lFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
		File.Open(lFile + ".bytes", FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
	}

	[Fact]
	public void RateThisAppPromptsOnTheSixthRunUntilRated()
	{
		int lPrompts = 0;
		for (int i = 0; i < 12; i++)
		{
			RateThisApp.OpenOrResume(() => lPrompts++);
		}
		// Twelve opens give two prompts, on the sixth and on the twelfth.
		Assert.Equal(2, lPrompts);
		RateThisApp.UserHasRated();
		for (int i = 0; i < 6; i++)
		{
			RateThisApp.OpenOrResume(() => lPrompts++);
		}
		// Once rated, six more opens bring no further prompt.
		Assert.Equal(2, lPrompts);
	}

	[Fact]
	public void YieldTimerYieldsOnceItsBudgetIsUsed()
	{
		YieldTimer lTimer = new YieldTimer(0.5f);
		Assert.False(lTimer.ShouldYield());
		for (int i = 0; i < 31; i++)
		{
			Engine.Step();
		}
		// Thirty-one steps use up the half-second budget, and the copy carries the used time with
		// it.
		Assert.True(lTimer.ShouldYield());
		Assert.True(lTimer.Copy().ShouldYield());
		lTimer.ResumedFromYield();
		// ResumedFromYield starts the budget again.
		Assert.False(lTimer.ShouldYield());
		Assert.False(YieldTimer.NeverYield.ShouldYield());
	}

	static BrivaRo.Adverts.WebViewCrashDetector Boot()
	{
		Engine.Step();
		// A step followed by Reset ends the previous run; the User is created before the detector,
		// and a final step starts both.
		Engine.Reset();
		new GameObject("User").AddComponent<User>();
		BrivaRo.Adverts.WebViewCrashDetector lDetector = new GameObject("Detector").AddComponent<BrivaRo.Adverts.WebViewCrashDetector>();
		Engine.Step();
		return lDetector;
	}

	[Fact]
	public void WebViewCrashDetectorWhitelistsOnlyAfterACrashDuringACheck()
	{
		BrivaRo.Adverts.WebViewCrashDetector lDetector = Boot();
		lDetector.setServerTriggerIndex(1);
		lDetector.beginCheck();
		lDetector.setCheckFlag();
		lDetector = Boot();
		// After a restart that cut the check short, only listed names pass.
		lDetector.setWhitelist("wl|safe");
		Assert.True(lDetector.isWhitelisted("safe"));
		Assert.False(lDetector.isWhitelisted("other"));

		lDetector.setServerTriggerIndex(2);
		lDetector.beginCheck();
		lDetector.setCheckFlag();
		// The 360 steps let the check run its course before the restart.
		for (int i = 0; i < 6 * 60; i++)
		{
			Engine.Step();
		}
		lDetector = Boot();
		lDetector.setWhitelist("wl|safe");
		// With no crash during the check, even an unlisted name passes.
		Assert.True(lDetector.isWhitelisted("other"));
	}
}
