/*
 * A cannon that spawns bullet prefabs on a fixed interval, either sideways from one face or
 * straight up, and starts or stops firing according to link events from four face sensors it
 * builds on wake. initSensorLinked holds one of the face flags 1, 2, 4 or 8; SetType turns a value
 * of 0 into UPPER_FIRE and anything else into SIDE_FIRE. OnLinkOn and OnLinkOff drive the firing
 * coroutine: a side cannon stops while its own face is linked and resumes when that face is
 * unlinked, and an upper cannon fires only between a link and the next unlink. Each spawned bullet
 * is kept in a list so Reset can destroy them on enable and disable.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class CCCannon : HJCC
{
	public int initSensorLinked;
	/// <summary>
	/// Seconds waited before each shot, the first one included.
	/// </summary>
	public int interval = 5;
	public GameObject prefabsBullet;

	private Animator ani;
	private Coroutine corFire;
	private List<GameObject> bullets = new List<GameObject>();

	public enum CANNON_TYPE
	{
		UPPER_FIRE,
		SIDE_FIRE
	}
	public CANNON_TYPE type = CANNON_TYPE.SIDE_FIRE;


	protected override void UserAwake ()
	{
		base.UserAwake ();

		ani = GetComponentInChildren<Animator>();
		MakeSensors ();
	}

	public void SetType()
	{
		if (initSensorLinked == 0) {
			type = CANNON_TYPE.UPPER_FIRE;
		} else {
			type = CANNON_TYPE.SIDE_FIRE;
		}
	}

	/// <summary>
	/// Stops the firing loop and animation, then destroys every tracked bullet, so a re-enabled
	/// cannon starts with no shots in the scene.
	/// </summary>
	void Reset()
	{
		StopFiring ();
		for (int i = 0; i < bullets.Count; i++) {
			GameObject.Destroy(bullets[i]);
		}
		bullets.Clear ();
	}


	void OnEnable()
	{
		Reset ();
	}
	void OnDisable()
	{
		Reset ();
	}

	/// <summary>
	/// Builds four hidden trigger cubes on the faces of the renderer bounds, named by flag: 1 on
	/// +Z, 2 on +X, 4 on -Z, 8 on -X, each yawed a further 90 degrees so it faces outward. With
	/// bounds center c and extents (0.5, 0.5, 0.5), sensor 2 sits at c + (0.5, 0, 0). The
	/// kinematic, gravity-free Rigidbody lets the triggers report contacts without physics moving
	/// them. The clones are taken before LinkSensorCannon is added, so each cube gets its own
	/// component afterwards.
	/// </summary>
	void MakeSensors()
	{
		float sizeSensor = 0.2f;
		float sizeSensorZ = 0.05f;

		Bounds bounds = GetComponent<Renderer>().bounds;
		Material material = null;
		// Picks the first shared material named MobileDiffuse; if none matches, material stays
		// null.
		foreach (Material m in GetComponent<Renderer>().sharedMaterials) {
			if (m.name.CompareTo("MobileDiffuse") == 0) {
				material = m;
				break;
			}
		}


		// first sensor
		GameObject goSensor = GameObject.CreatePrimitive (PrimitiveType.Cube);
		goSensor.name = "1";
		goSensor.tag = CCDef.TAG_SENSOR_CANNON;
		goSensor.transform.position = bounds.center + new Vector3 (0f, 0f, bounds.extents.z);
		goSensor.transform.localScale = new Vector3 (sizeSensor, sizeSensor, sizeSensorZ);
		goSensor.transform.parent = this.transform;
		goSensor.GetComponent<Renderer>().material = material;
		goSensor.GetComponent<Renderer> ().enabled = false;
		goSensor.AddComponent<Rigidbody> ();
		goSensor.GetComponent<Collider> ().isTrigger = true;
		goSensor.GetComponent<Rigidbody> ().isKinematic = true;
		goSensor.GetComponent<Rigidbody> ().useGravity = false;

		GameObject goSensorClone1 = GameObject.Instantiate (goSensor) as GameObject;
		goSensorClone1.name = "2";
		goSensorClone1.transform.position = bounds.center + new Vector3 (bounds.extents.x, 0f, 0f);
		goSensorClone1.transform.rotation = goSensor.transform.rotation;
		goSensorClone1.transform.Rotate (0f, 90f, 0f);
		goSensorClone1.transform.parent = this.transform;

		GameObject goSensorClone2 = GameObject.Instantiate (goSensor) as GameObject;
		goSensorClone2.name = "4";
		goSensorClone2.transform.position = bounds.center - new Vector3 (0f, 0f, bounds.extents.z);
		goSensorClone2.transform.rotation = goSensor.transform.rotation;
		goSensorClone2.transform.Rotate (0f, 180f, 0f);
		goSensorClone2.transform.parent = this.transform;

		GameObject goSensorClone3 = GameObject.Instantiate (goSensor) as GameObject;
		goSensorClone3.name = "8";
		goSensorClone3.transform.position = bounds.center - new Vector3 (bounds.extents.x, 0f, 0f);
		goSensorClone3.transform.rotation = goSensor.transform.rotation;
		goSensorClone3.transform.Rotate (0f, 270f, 0f);
		goSensorClone3.transform.parent = this.transform;

		goSensor.AddComponent<LinkSensorCannon> ();
		goSensorClone2.AddComponent<LinkSensorCannon> ();
		goSensorClone1.AddComponent<LinkSensorCannon> ();
		goSensorClone3.AddComponent<LinkSensorCannon> ();
	}
	
	/// <summary>
	/// Restarts the loop with initSensorLinked as direction and plays the animator state for that
	/// face, for example flag 2 plays FireX-.
	/// </summary>
	public void StartFiring()
	{
		if (type != CANNON_TYPE.SIDE_FIRE)
			return;

		corFire = StopStartCoroutine (corFire, CRFire (initSensorLinked));
		string sDir = string.Empty;
		switch (initSensorLinked)
		{
		case 1:
			sDir = "FireZ-";
			break;
		case 2:
			sDir = "FireX-";
			break;
		case 4:
			sDir = "FireZ+";
			break;
		case 8:
			sDir = "FireX+";
			break;
		}
		ani.Play (sDir);
	}
	public void StopFiring()
	{
		StopCoroutine2 (corFire);
		ani.Play ("FireStop");
	}

	public void StartFiringFromUpper(int sensorNo)
	{
		if (type != CANNON_TYPE.UPPER_FIRE)
			return;

		corFire = StopStartCoroutine (corFire, CRFireFromUpper (sensorNo));
		ani.Play ("FireY+");
	}

	/// <summary>
	/// Runs until stopped; while LevelManager.isGamePlaying is false shots are skipped but the
	/// timer keeps going.
	/// </summary>
	IEnumerator CRFire(int dir)
	{
		while (true)
		{
			yield return new WaitForSeconds(interval);
			if (LevelManager.isGamePlaying)
				Fire(dir);
		}
	}

	IEnumerator CRFireFromUpper(int dir)
	{
		while (true)
		{
			yield return new WaitForSeconds(interval);
			if (LevelManager.isGamePlaying)
				FireFromUpper(dir);
		}
	}

	/// <summary>
	/// Spawns one bullet one unit from the pivot on the face given by dir, yawed to match: 1 gives
	/// +Z at 0 degrees, 2 gives +X at 90, 4 gives -Z at 180, 8 gives -X at 270. Any other dir
	/// leaves it at the pivot with no rotation.
	/// </summary>
	void Fire(int dir)
	{
		int idx = bullets.Count;
		Vector3 v3 = this.transform.position;
		Quaternion qt = Quaternion.identity;
		float f = 1f;
		switch (dir)
		{
		case 1:
			qt = Quaternion.AngleAxis (0f, Vector3.up);
			v3 += new Vector3 (0f, 0f, f);
			break;
		case 2:
			qt = Quaternion.AngleAxis (90f, Vector3.up);
			v3 += new Vector3 (f, 0f, 0f);
			break;
		case 4:
			qt = Quaternion.AngleAxis (180f, Vector3.up);
			v3 -= new Vector3 (0f, 0f, f);
			break;
		case 8:
			qt = Quaternion.AngleAxis (270f, Vector3.up);
			v3 -= new Vector3 (f, 0f, 0f);
			break;
		}

		bullets.Add (Instantiate (prefabsBullet, v3, qt) as GameObject);
	}
	/// <summary>
	/// Spawns one unit above the pivot; dir only sets the yaw, 0 to 270 degrees for flags 1 to 8,
	/// identity otherwise.
	/// </summary>
	void FireFromUpper(int dir)
	{
		int idx = bullets.Count;
		Vector3 v3 = this.transform.position + new Vector3(0f, 1f, 0f);
		Quaternion qt = Quaternion.identity;

		switch (dir)
		{
		case 1:
			qt = Quaternion.AngleAxis (0f, Vector3.up);
			break;
		case 2:
			qt = Quaternion.AngleAxis (90f, Vector3.up);
			break;
		case 4:
			qt = Quaternion.AngleAxis (180f, Vector3.up);
			break;
		case 8:
			qt = Quaternion.AngleAxis (270f, Vector3.up);
			break;
		}

		bullets.Add (Instantiate (prefabsBullet, v3, qt) as GameObject);
	}
	
	/// <summary>
	/// A side cannon stops only when its own face is linked, other faces are just logged; an upper
	/// cannon starts on any link, the sensor number setting the bullet yaw.
	/// </summary>
	public void OnLinkOn(int sensorNo)
	{
		if (type == CANNON_TYPE.SIDE_FIRE) {
			Common.Log ("OnLinkOn {0}={1}", sensorNo, initSensorLinked);
			if (sensorNo == initSensorLinked)
			{
				StopFiring();
			}
		} else {
			StartFiringFromUpper (sensorNo);
		}
	}
	/// <summary>
	/// Mirror of OnLinkOn: a side cannon resumes when its own face is unlinked; an upper cannon
	/// stops on any unlink.
	/// </summary>
	public void OnLinkOff(int sensorNo)
	{
		if (type == CANNON_TYPE.SIDE_FIRE) {
			if (initSensorLinked == sensorNo) {
				StartFiring ();
			}
		} else {
			StopFiring();
		}
	}
}
