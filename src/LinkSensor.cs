/*
 * Detects when this sensor on a road node touches a sensor on another node and records the link.
 * Awake caches the road two levels up, its Road, the parent CCNode and the renderer. OnTriggerStay
 * sets this sensor's bit on the node and adds the other road to the external list, and
 * OnTriggerExit undoes both. RoadManager.MakeLinkedStates is called after changes, except for new
 * links made within one second of enabling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LinkSensor : HJ
{
    /// <summary>
    /// True for one second after each enable; links made in that window are recorded without asking
    /// RoadManager to recompute.
    /// </summary>
    private bool isStarted;
	private GameObject road;
	public float angle;
	public bool isLinked;
	public GameObject nodeLinked;
	public Road scRoad;                 //LinkSensor - parent(Node) - parent(Road)
	public CCNode scNode;				//LinkSensor - parent(Node)
	private Renderer render;
	private Coroutine corReset;

    // CC
    protected override void UserAwake()
    {
        base.UserAwake();

        road = self.parent.parent.gameObject;
        scRoad = road.GetComponent<Road>();
        scNode = self.parent.GetComponent<CCNode>();
        render = GetComponent<Renderer>();
    }

    private void OnEnable()
    {
        // Restarting on each enable clears any previous link and opens a new one-second window.
        corReset = StopStartCoroutine(corReset, ResetLinkSensor());
    }

    private IEnumerator ResetLinkSensor()
    {
        isLinked = false;
        isStarted = true;
        yield return new WaitForSeconds(1.0f);
        isStarted = false;
    }
    
	// PrefabObject
	public void ChangeAngle()
	{
		// Stores the world yaw in degrees.
		angle = self.rotation.eulerAngles.y;
	}
	
	void OnTriggerStay(Collider collider)
	{
		if(self == null){
			return;
		}
		
		// Once linked, the sensor keeps its partner until that partner's exit.
		if(isLinked){
			return;
		}
		
		if(!collider.CompareTag("Sensor")){
			return;
		}
		
		Transform tfSensor = collider.transform;
		nodeLinked = tfSensor.parent.gameObject;
		
        //collider 미세하게 닿을 수 있기 때문에 Renderer로 체크
        if (render.bounds.Intersects(tfSensor.GetComponent<Renderer>().bounds))
        {
            GameObject other = tfSensor.parent.parent.gameObject;

            isLinked = true;
            // The sensor's object name is parsed as its value, so it must be an integer; with
            // single-bit names such as 1, 2 or 4, each sensor owns one bit, and OR-ing sensor 4
            // into mask 1 gives 5.
            scNode.sensorLinked |= int.Parse(self.name);

            // A contact on the same road still sets the node bit but leaves the road list alone
            // and triggers no recompute.
            if (road != other)
            {
                // The Contains check keeps each other road listed only once, even when several
                // sensors link to it.
                if(!scRoad.externalLinkedRoads.Contains(other)){
                    scRoad.externalLinkedRoads.Add(other);
                }

                if (!isStarted)
                {
                    RoadManager.Instance.MakeLinkedStates();
                }
            }
        }
    }
	
	void OnTriggerExit(Collider collider)
	{
		if(self == null){
			return;
		}
		
		if(!isLinked){
			return;
		}
		
		if(!collider.CompareTag("Sensor")){
			return;
		}
		
		Transform tfSensor= collider.transform;
		// Only the departure of the node this sensor linked with breaks the link.
		if(tfSensor.parent.gameObject != nodeLinked){
			return;
		}
		GameObject other = tfSensor.parent.parent.gameObject;

        if (road == other)
        {
            Common.LogErr("OnTriggerExit can't be called in same road {0},{1}", road, other);
            return;
        }
		
		nodeLinked = null;
		isLinked = false;
		
		scRoad.externalLinkedRoads.Remove(other);
		// XOR clears the bit set on link, so 5 ^ 4 gives 1; this relies on the bit being set,
		// since XOR on a clear bit would set it.
		scNode.sensorLinked = scNode.sensorLinked ^ int.Parse(self.name);	

        RoadManager.Instance.MakeLinkedStates();
    }
}
