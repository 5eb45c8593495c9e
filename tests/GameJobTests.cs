using System;
using System.Linq;
using talretec;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using Xunit.Abstractions;

public class GameJobTests : SceneTest
{
	readonly ITestOutputHelper o;
	public GameJobTests(ITestOutputHelper o) { this.o = o; }
	void Dump(string t) { o.WriteLine("=== " + t + "\n" + Program.Screen()); }
	[Fact]
	public void Probe()
	{
		LoadGame();
		Dump("boot");
		lock (Host.Logs) foreach (var l in Host.Logs) o.WriteLine("LOG " + l);
		Host.Logs.Clear();
		Run("tap btn-right");
		Dump("right");
		Run("tap btn_Start");
		Dump("start");
		Run("tap btn-left");
		Run("tap btn_Start");
		Dump("start2");
		o.WriteLine("spawn: " + string.Join(",", GameObject.Find("rootSpawn").GetComponentsInChildren<R9_Chunk>().Select(c => c.name)));
		Run("hold btnTap_Left 0.5");
		o.WriteLine("motor " + Get<CharacterController>().m_jointMotor.motorSpeed + " dir " + Get<CharacterController>().m_fDir);
		Run("move Rider 250 0");
		Dump("moved");
		Run("trigger Rider Score");
		Run("trigger Rider BG_Layer1");
		Run("collide Seat Finish");
		Host.RunSeconds(3);
		Dump("dead");
		lock (Host.Logs) foreach (var l in Host.Logs) o.WriteLine("LOG " + l);
		foreach (var e in Host.Exceptions) o.WriteLine("EXC " + e);
	}
}
