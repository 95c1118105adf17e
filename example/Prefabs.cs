// Prefabs of the level scenes (objects outside the scene that Instantiate copies): the playable characters (one per
// character key, "boy1" first), the cannon bullet, the rocket and the effects. Made once; made again after Host.Reset.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class Prefabs
{
	static GameObject[] players;
	public static GameObject Bullet, Rocket, Pressure, Spark;

	public static GameObject[] Players()
	{
		if (players != null && players[0]) return players;
		Pressure = Fx("PressureFx");
		Spark = Fx("Spark");
		var ex = Fx("RocketExplosion");
		ex.SetActive(false);
		Bullet = Shot("Bullet", 5f, Fx("Explosion")).gameObject;
		Rocket = Shot("Rocket", 10f, ex).gameObject;
		players = MainScene.Gold.Concat(MainScene.LowPrice).Concat(MainScene.HighPrice).Select(Player).ToArray();
		return players;
	}

	static GameObject Fx(string name)
	{
		var p = Prefab(name);
		p.AddComponent<ParticleSystem>();
		return p;
	}

	static Bullet Shot(string name, float speed, GameObject explosion)
	{
		var p = Prefab(name);
		p.tag = "Bullet";
		p.layer = LevelKit.NoRay;
		p.transform.localScale = Vector3.one * .3f;
		p.AddComponent<BoxCollider>().isTrigger = true;
		var rb = p.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		var b = name == "Rocket" ? p.AddComponent<Bullet2>() : p.AddComponent<Bullet>();
		Set(b, "speed", speed);
		Set(b, "prefabExplosion", explosion);
		Set(b, "auFire", LevelKit.Clip("auFire"));
		Set(b, "auCollide", LevelKit.Clip("auCollide"));
		return b;
	}

	// a box collider (trigger or not) of the given local size, with a renderer; on "Ignore Raycast" when a trigger
	public static GameObject Box(string name, Transform parent, Vector3 pos, Vector3 size, string tag, bool trigger)
	{
		var go = Cube(name, parent, pos, tag, trigger ? LevelKit.NoRay : 0);
		go.transform.localScale = size;
		go.GetComponent<BoxCollider>().isTrigger = trigger;
		return go;
	}

	// a dialog bubble (CanvasDialog: Animator and a Text) above a character, facing the camera
	public static void Bubble(Transform owner)
	{
		var b = UI("CanvasBubble", owner);
		b.transform.localPosition = new Vector3(0, 1.6f, 0);
		b.AddComponent<Animator>();
		b.AddComponent<CameraFacing>();
		Label("Text", b.transform);
		b.AddComponent<CanvasDialog>();
	}

	// a person's parts: "Mesh" (renderer), "Body" (tag bodyTag) and "Eye" (tag eyeTag) triggers, the bubble
	public static GameObject Figure(GameObject root, string bodyTag, string eyeTag, out GameObject body, out GameObject eye)
	{
		var rb = root.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		rb.useGravity = false;
		var mesh = Obj("Mesh", root.transform);
		var model = bodyTag == "PlayerBody" ? Obj("Model", mesh.transform) : mesh;
		model.AddComponent<MeshFilter>();
		model.AddComponent<MeshRenderer>();
		var parts = bodyTag == "PlayerBody" ? Obj("Colliders", root.transform).transform : root.transform;
		body = Box("Body", parts, new Vector3(0, .35f, 0), new Vector3(.4f, .6f, .4f), bodyTag, true);
		eye = Box("Eye", parts, new Vector3(0, .4f, .35f), new Vector3(.2f, .2f, .15f), eyeTag, true);
		Bubble(root.transform);
		return model;
	}

	static GameObject Player(string key)
	{
		var p = Prefab(key);
		p.tag = "Player";
		Figure(p, "PlayerBody", "PlayerEye", out var body, out var eye).AddComponent<Animator>();
		body.AddComponent<PlayerBodyTrigger>();
		eye.AddComponent<PlayerEyeTrigger>();
		Add<CCPlayer>(p, "speed", 2f, "prefabs", Pressure);
		return p;
	}
}
