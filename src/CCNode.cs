/*
 * A road node that on wake surrounds its renderer bounds with four hidden trigger cubes carrying
 * LinkSensor, and holds a sensorLinked value that ResetCC clears to 0. The cube names 1, 2, 4 and
 * 8 are distinct bits, so several faces can be combined in one int. ChangeAngle passes an angle
 * change on to each sensor.
 */
using UnityEngine;


public class CCNode : HJCC
{
	public int sensorLinked = 0; // sensor link flags
	
	
	protected override void UserAwake ()
	{
		base.UserAwake ();
		
		MakeSensors ();
	}
	

	public override void ResetCC ()
	{
		sensorLinked = 0;
	}
	

	/// <summary>
	/// Same layout as the cannon's sensors, tagged Sensor instead: 1 on the +Z face, 2 on +X, 4 on
	/// -Z, 8 on -X, each turned a further 90 degrees about Y to face outward. The renderer is
	/// hidden and the kinematic Rigidbody without gravity lets the triggers report contacts. The
	/// bounds are read again for each position, so all four come from the node's current renderer
	/// bounds.
	/// </summary>
	void MakeSensors()
	{
		float sizeSensor = 0.2f;
		float sizeSensorZ = 0.05f;

		Material material = null;
		foreach (Material m in GetComponent<Renderer>().sharedMaterials) {
			if (m.name.CompareTo("MobileDiffuse") == 0) {
				material = m;
				break;
			}
		}


		// first sensor
		GameObject goSensor = GameObject.CreatePrimitive (PrimitiveType.Cube);
		goSensor.name = "1";
		goSensor.tag = CCDef.TAG_SENSOR;
		// With bounds center c and extents (0.5, 0.5, 0.5), sensor 1 sits at c + (0, 0, 0.5).
		goSensor.transform.position = this.transform.GetComponent<Renderer>().bounds.center + new Vector3 (0f, 0f, this.transform.GetComponent<Renderer>().bounds.extents.z);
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
		goSensorClone1.transform.position = this.transform.GetComponent<Renderer>().bounds.center + new Vector3 (this.transform.GetComponent<Renderer>().bounds.extents.x, 0f, 0f);
		goSensorClone1.transform.rotation = goSensor.transform.rotation;
		goSensorClone1.transform.Rotate (0f, 90f, 0f);
		goSensorClone1.transform.parent = this.transform;
		
		GameObject goSensorClone2 = GameObject.Instantiate (goSensor) as GameObject;
		goSensorClone2.name = "4";
		goSensorClone2.transform.position = this.transform.GetComponent<Renderer>().bounds.center - new Vector3 (0f, 0f, this.transform.GetComponent<Renderer>().bounds.extents.z);
		goSensorClone2.transform.rotation = goSensor.transform.rotation;
		goSensorClone2.transform.Rotate (0f, 180f, 0f);
		goSensorClone2.transform.parent = this.transform;
		
		GameObject goSensorClone3 = GameObject.Instantiate (goSensor) as GameObject;
		goSensorClone3.name = "8";
		goSensorClone3.transform.position = this.transform.GetComponent<Renderer>().bounds.center - new Vector3 (this.transform.GetComponent<Renderer>().bounds.extents.x, 0f, 0f);
		goSensorClone3.transform.rotation = goSensor.transform.rotation;
		goSensorClone3.transform.Rotate (0f, 270f, 0f);
		goSensorClone3.transform.parent = this.transform;
		
		goSensor.AddComponent<LinkSensor> ();
		goSensorClone2.AddComponent<LinkSensor> ();
		goSensorClone1.AddComponent<LinkSensor> ();
		goSensorClone3.AddComponent<LinkSensor> ();
	}

	/// <summary>
	/// Forwards only to children with a LinkSensor, so other objects parented under the node, such
	/// as a walking player, are skipped.
	/// </summary>
	public void ChangeAngle()
	{
		for (int i = 0; i < this.transform.childCount; i++) {
			LinkSensor ls = this.transform.GetChild(i).GetComponent<LinkSensor>();
			if ( ls != null)
			{
				this.transform.GetChild(i).GetComponent<LinkSensor>().ChangeAngle();
			}
		}
	}
}
