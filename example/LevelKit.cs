// Level-only building helpers: what a designer places in a level (roads and their nodes, the spawn, goals, items,
// pads, people, cannons, blocks). A node is a 0.98 cube on an integer cell; a walker stands 0.5 above its node's
// centre; triggers that must not catch taps are on "Ignore Raycast".
using UnityEngine;
using static SceneKit;

public static class LevelKit
{
	public const int NoRay = 2;

	public static AudioClip Clip(string name) { return Resources.Load("Sounds/" + name, typeof(AudioClip)) as AudioClip; }

	// a road (Road, MoveRoad, TouchRoad and a kinematic Rigidbody, so a tap on any of its nodes reports the road) with
	// nodes at the local cells given as x,y,z triples; returns the nodes in that order
	public static GameObject[] Road(Transform level, string name, Vector3 pos, bool isStatic, params int[] cells)
	{
		var road = Obj(name, level, pos, "Road");
		var rb = road.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		Add<Road>(road, "IsStatic", isStatic);
		road.AddComponent<MoveRoad>();
		road.AddComponent<TouchRoad>();
		var nodes = new GameObject[cells.Length / 3];
		for (int i = 0; i < nodes.Length; i++)
		{
			var n = Cube("Node", road.transform, new Vector3(cells[3 * i], cells[3 * i + 1], cells[3 * i + 2]), "Node");
			n.transform.localScale = Vector3.one * .98f;
			n.AddComponent<CCNode>();
			n.AddComponent<CCNodeTrigger>();
			nodes[i] = n;
		}
		return nodes;
	}

	// a trigger cube standing on a node (a child of its road), its centre y above the node's centre
	static GameObject OnNode(string name, GameObject node, float y, Vector3 size, string tag, int layer = NoRay)
	{
		var go = Prefabs.Box(name, node.transform.parent, node.transform.localPosition + Vector3.up * y, size, tag, true);
		go.layer = layer;
		return go;
	}

	public static GameObject Spawn(GameObject node, float yaw = 90)
	{
		var s = Obj("Spawn", node.transform.parent, node.transform.localPosition + Vector3.up * .5f, "Respawn");
		s.transform.rotation = Quaternion.Euler(0, yaw, 0);
		s.AddComponent<MeshFilter>();
		s.AddComponent<MeshRenderer>();
		s.AddComponent<SpawnPlayer>();
		return s;
	}

	public static GameObject Goal(GameObject node, string name = "Goal")
	{
		var g = OnNode(name, node, 1f, Vector3.one * .4f, "Goal", 0);
		g.AddComponent<Goal>();
		Add<MK_RotateObject>(g, "speed", 2f);
		return g;
	}

	public static void Coin(GameObject node)
	{
		Add<Coin>(OnNode("Coin", node, 1f, Vector3.one, "Item"), "clip", Clip("auCoin"));
	}

	public static void Courage(GameObject node)
	{
		OnNode("Courage", node, .5f, Vector3.one, "Item").AddComponent<Courage>();
	}

	public static void Baton(GameObject node)
	{
		OnNode("Baton", node, .8f, new Vector3(.2f, .6f, .2f), "Item");
	}

	public static void Pad(GameObject node, PADTYPE type)
	{
		Add<Pad>(OnNode("pad", node, .5f, new Vector3(.6f, .3f, .6f), "Untagged"), "type", type);
	}

	// a person standing on a node, facing yaw: T (an Enemy) with a kinematic Rigidbody and an Animator on the root,
	// "Mesh", "Body" (PeopleBody, EnemyTrigger), "Eye" (PeopleEye, EnemyEyeTrigger), the bubble
	public static T Person<T>(string name, GameObject node, float yaw, params object[] fields) where T : Enemy
	{
		var p = Obj(name, node.transform.parent, node.transform.localPosition + Vector3.up * .5f, "People");
		p.transform.localRotation = Quaternion.Euler(0, yaw, 0);
		p.AddComponent<Animator>();
		Prefabs.Figure(p, "PeopleBody", "PeopleEye", out var body, out var eye);
		body.AddComponent<EnemyTrigger>();
		eye.AddComponent<EnemyEyeTrigger>();
		if (typeof(T) == typeof(Ghost3)) p.AddComponent<ParticleSystem>();
		var flame = typeof(T) == typeof(Wizard) ? Obj("Flame", p.transform) : null;
		flame?.AddComponent<ParticleSystem>();
		var e = Add<T>(p, "prefabs", Prefabs.Pressure, "speed", 1f);
		if (e is Enemy1 e1) e1.clipBlocked = Clip("auBlocked");
		if (e is Wizard w) w.flame = flame;
		for (int i = 0; i + 1 < fields.Length; i += 2) Set(e, (string)fields[i], fields[i + 1]);
		return e;
	}

	// a cannon standing on a cell (a Static trigger that blocks walkers, bullets and moving roads)
	public static CCCannon Cannon(Transform level, string name, Vector3 pos)
	{
		var c = Prefabs.Box(name, level, pos, Vector3.one * .98f, "Static", true);
		c.layer = 0;
		c.AddComponent<Animator>();
		return Add<CCCannon>(c, "prefabsBullet", Prefabs.Bullet, "interval", 3);
	}

	// a Static block: stops walkers (PlayerEyeTrigger) and sends back a road that moves into it (CCNodeTrigger)
	public static void Block(Transform level, string name, Vector3 pos)
	{
		Prefabs.Box(name, level, pos, Vector3.one * .98f, "Static", true).layer = 0;
	}
}
