using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Every test starts on a fresh engine, fresh stores and fresh game statics.</summary>
public abstract class GameTest
{
	protected GameTest() { Host.Reset(); }

	protected static GameObject Child(string name, Transform parent, bool active = true) { return FirstScene.Child(name, parent, active); }
	protected static TextMesh Text(string name, Transform parent, string text = "") { return FirstScene.Text(name, parent, text); }
	protected static T Add<T>(string name, Transform parent = null) where T : Component, new() { return Child(name, parent).AddComponent<T>(); }
}
