// Test helper: new Game() starts the program (Host.Start) on a fresh data dir with the bundled database
// (a seed and a screen size may be given); Lines holds every printed line; Do(commands) runs host
// commands; Obj(path) / Get<T>(path) find objects, Label(path) reads a label's text;
// Restart() quits and starts again on the same data; Dispose quits and deletes the data dir.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Game : IDisposable
{
	public readonly string Data = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid().ToString("N"));
	public readonly List<string> Lines = new List<string>();

	readonly int width, height;

	public Game(int seed = 1, int width = 960, int height = 640)
	{
		Directory.CreateDirectory(Data);
		Engine.Output = Lines.Add;
		(this.width, this.height) = (width, height);
		Begin(seed);
	}

	// As a new process: the scripts' statics start empty.
	void Begin(int? seed)
	{
		GameManager.instance = null;
		Host.Start(Data, Path.Combine(AppContext.BaseDirectory, "StreamingAssets"), width, height, seed);
	}

	public Game Do(params string[] commands)
	{
		foreach (string c in commands) Host.Execute(c);
		return this;
	}

	public GameObject Obj(string path) => Host.Resolve(path);
	public T Get<T>(string path) where T : class => Obj(path).GetComponent<T>();
	public string Label(string path) => Get<UILabel>(path).text;

	// Quits, and closes the database as the end of the process would.
	void End()
	{
		Engine.Quit();
		Obj("CopyDB")?.GetComponent<CopyDBFile>().db?.Close();
	}

	public Game Restart()
	{
		End();
		Begin(null);
		return this;
	}

	public void Dispose()
	{
		End();
		Engine.Reset();
		Directory.Delete(Data, true);
	}
}
