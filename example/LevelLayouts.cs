// The level layouts (see the list at the top of LevelScene.cs). Cells are x,y,z triples; the camera looks from +x,+z.
using System;
using UnityEngine;
using static LevelKit;

public static class LevelLayouts
{
	/// <summary>
	/// The layouts for levels without a story of their own, indexed by (level - 1) % 8.
	/// </summary>
	static readonly Action<Transform>[] Cycle = { Walk, Rotate, PadUp, Walker, Pursuer, Ghosts, Cannons, Crush };

	// the levels whose story (LevelManager's dialogs) needs a layout of its own
	static Action<Transform> Story(string scene, int level)
	{
		// The key is the scene and the level joined by a dash, as in "Chapter2-3".
		switch (scene + "-" + level)
		{
			case "Chapter2-3": case "Chapter2-5": case "Chapter3-5": case "Chapter4-4": return QueenWalks;
			case "Chapter2-4": return BatonLevel;
			case "Chapter2-6": return Greeter;
			case "Chapter4-5": return WizardLevel;
		}
		// Every other level cycles: level 12 gives (12 - 1) % 8 = 3, Walker, and level 9 gives 0,
		// Walk.
		return Cycle[(level - 1) % Cycle.Length];
	}

	/// <summary>
	/// Picks the layout and builds it under lv, the level's root object.
	/// </summary>
	public static void Build(string scene, int level, Transform lv) { Story(scene, level)(lv); }

	static Vector3 V(float x, float y, float z) { return new Vector3(x, y, z); }

	static void Name(GameObject[] nodes, params string[] names)
	{
		// A null entry keeps the name Road gave the node, and nodes past the end of names keep
		// theirs too.
		for (int i = 0; i < names.Length; i++) if (names[i] != null) nodes[i].name = names[i];
	}

	static GameObject GoalAt(GameObject node, string nodeName = "NodeGoal", string goal = "Goal")
	{
		// Renames the node (NodeGoal by default) and returns the goal object, not the node.
		node.name = nodeName;
		return Goal(node, goal);
	}

	static void Walk(Transform lv)
	{
		// Nodes 4 and 5, at (1,0,-2) and (2,1,-2), become NodeBlocked and NodeHigh; the block at
		// (1,1,-1) sits one step above node 3.
		var a = Road(lv, "RoadA", Vector3.zero, true, 0, 0, 0, 1, 0, 0, 2, 0, 0, 1, 0, -1, 1, 0, -2, 2, 1, -2);
		Spawn(a[0]);
		Courage(a[2]);
		Name(a, null, null, null, null, "NodeBlocked", "NodeHigh");
		Block(lv, "Block", V(1, 1, -1));
		var b = Road(lv, "RoadB", Vector3.zero, false, 3, 0, 0, 3, 0, -1, 3, 0, -2);
		Coin(b[1]);
		GoalAt(b[2]);
		// Road returns its nodes, so the first node's parent is the road object, and that object
		// takes CombineMeshes2.
		Road(lv, "RoadC", Vector3.zero, false, 0, 0, 1, -1, 0, 1)[0].transform.parent.gameObject.AddComponent<CombineMeshes2>();
	}

	static void Rotate(Transform lv)
	{
		var r = Road(lv, "RoadR", Vector3.zero, false, 0, 0, 0, 0, 0, 1, 0, 0, 2);
		// Yaw 0 here, unlike Spawn's default of 90.
		Spawn(r[0], 0);
		Name(r, "NodeR0", "NodeR1", "NodeR2");
		// RoadT lies one step up, at y 1, and its second node becomes NodeGoal.
		GoalAt(Road(lv, "RoadT", Vector3.zero, true, 2, 1, -1, 3, 1, -1)[1]);
		Block(lv, "BlockR", V(-2, 0, 0));
	}

	static void PadUp(Transform lv)
	{
		Spawn(Road(lv, "RoadS", Vector3.zero, true, -2, 0, 0, -1, 0, 0)[0]);
		var p = Road(lv, "RoadP", Vector3.zero, false, 0, 0, 0);
		p[0].name = "NodePad";
		// RoadP has a single node, and that node carries the pad.
		Pad(p[0], PADTYPE.PAD_UP);
		GoalAt(Road(lv, "RoadG", Vector3.zero, true, 1, 1, 0, 2, 1, 0)[1]);
	}

	static void Walker(Transform lv)
	{
		Spawn(Road(lv, "RoadP", Vector3.zero, true, 0, 0, -2, 0, 0, -1)[0], 0);
		// People1 starts on RoadW's second node, (1,0,0), facing yaw 90.
		Person<Enemy1>("People1", Road(lv, "RoadW", Vector3.zero, false, 0, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0)[1], 90);
		GoalAt(Road(lv, "RoadG", Vector3.zero, true, 3, 0, 1, 3, 0, 2)[1]);
	}

	static void Pursuer(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, false, 0, 0, 0, 1, 0, 0, 2, 0, 0);
		Spawn(p[0]);
		Name(p, null, "NodeP1", "NodeP2");
		// The name and value pairs after the yaw are set on the person, so People2 gets speed 0.5
		// instead of the 1 that Person sets.
		Person<Enemy2>("People2", Road(lv, "RoadE", Vector3.zero, true, 3, 0, 0, 4, 0, 0, 5, 0, 0)[2], 270, "speed", .5f);
		GoalAt(Road(lv, "RoadG", Vector3.zero, true, 0, 1, -1, 0, 1, -2)[1]);
	}

	static void Ghosts(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, true, 0, 0, 0, 1, 0, 0, 2, 0, 0);
		Spawn(p[0]);
		p[2].name = "NodeEnd";
		Person<Ghost1>("Ghost1", Road(lv, "RoadM", Vector3.zero, false, 3, 0, 0, 4, 0, 0, 5, 0, 0)[2], 270);
		// Ghost2 stands at (-3,0,0), the first node of RoadQ, with speed 0.4.
		Person<Ghost2>("Ghost2", Road(lv, "RoadQ", Vector3.zero, true, -3, 0, 0, -2, 0, 0, -1, 0, 0)[0], 90, "speed", .4f);
		GoalAt(Road(lv, "RoadZ", Vector3.zero, true, 5, 0, -1, 5, 0, -2)[1]);
		Person<Ghost3>("Ghost3", Road(lv, "RoadD", Vector3.zero, true, 2, 0, 3, 3, 0, 3, 4, 0, 3)[0], 90);
	}

	static void Cannons(Transform lv)
	{
		var c = Road(lv, "RoadC", Vector3.zero, false, 0, 1, 0, 1, 1, 0, 2, 1, 0);
		Spawn(c[0]);
		Name(c, "NodeC0", "NodeC1", "NodeC2");
		Cannon(lv, "CannonSide", V(3, 1, 0));
		// Replaces the interval of 3 that Cannon sets.
		Cannon(lv, "CannonTop", V(2, 0, 1)).interval = 4;
		var g = Road(lv, "RoadG", Vector3.zero, true, 0, 0, -1, 0, 0, -2, 1, 0, -2);
		g[0].name = "NodeSafe";
		GoalAt(g[2]);
		Person<Enemy1>("People1", Road(lv, "RoadX", Vector3.zero, true, -5, 0, 0, -4, 0, 0, -3, 0, 0)[0], 90);
	}

	static void Crush(Transform lv)
	{
		var r = Road(lv, "RoadR", Vector3.zero, false, 0, 2, 0, 0, 2, -1, 0, 2, -2);
		// RoadR starts at y 2, two steps above RoadS, and the player spawns facing yaw 180.
		Spawn(r[0], 180);
		Name(r, "NodeR0", "NodeR1", "NodeR2");
		Person<Enemy1>("People1", Road(lv, "RoadE", Vector3.zero, true, 1, 1, 0, 2, 1, 0, 3, 1, 0)[0], 90);
		Person<People3>("People3", Road(lv, "RoadS", Vector3.zero, true, 0, 0, -1, 0, 0, -2)[0], 0);
		GoalAt(Road(lv, "RoadF", Vector3.zero, true, 0, 3, 1, 0, 3, 2)[1]);
	}

	static void QueenWalks(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, true, 0, 0, 0, 1, 0, 0, 2, 0, 0, 2, 0, -1);
		Spawn(p[0]);
		GoalAt(p[3]);
		var target = Road(lv, "RoadQ2", Vector3.zero, false, 4, 0, 2, 4, 0, 3)[1];
		target.name = "NodeQueenTarget";
		// The Queen's nodeTarget field gets NodeQueenTarget, the second node of RoadQ2 at (4,0,3).
		Person<Queen>("Queen", Road(lv, "RoadQ", Vector3.zero, true, 1, 0, 2, 2, 0, 2, 3, 0, 2)[0], 90, "nodeTarget", target);
	}

	static void Greeter(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, true, 0, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0);
		Spawn(p[0]);
		Courage(p[1]);
		GoalAt(p[3]);
		// People3 faces yaw 180 from RoadS's first node at (1,0,2).
		Person<People3>("People3", Road(lv, "RoadS", Vector3.zero, true, 1, 0, 2, 2, 0, 2)[0], 180);
	}

	static void BatonLevel(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, true, 0, 0, 0, 1, 0, 0, 2, 0, 0, 3, 0, 0);
		Spawn(p[0]);
		// The baton lies on the second node, between the spawn and the goal.
		Baton(p[1]);
		GoalAt(p[3]);
	}

	static void WizardLevel(Transform lv)
	{
		var p = Road(lv, "RoadP", Vector3.zero, false, 0, 0, 0, 1, 0, 0, 2, 0, 0);
		Spawn(p[0]);
		// Goal1 stands at the far edge of its node: it is touched only when the walk there has ended, before the road sinks
		GoalAt(p[2], "NodeGoal1", "Goal1").transform.localPosition += new Vector3(.48f, 0, 0);
		// The deep roads lie 50 steps below, and Goal2 stands on RoadDeep's third node at
		// (4,-50,1).
		GoalAt(Road(lv, "RoadDeep", Vector3.zero, true, 3, -50, 0, 4, -50, 0, 4, -50, 1)[2], "NodeGoal2", "Goal2");
		// The Wizard faces yaw 270 from RoadWizard's second node, (4,-50,-2).
		Person<Wizard>("Wizard", Road(lv, "RoadWizard", Vector3.zero, true, 3, -50, -2, 4, -50, -2)[1], 270);
	}
}
