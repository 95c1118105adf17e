/*
 * Singleton for a level's road state. It keeps the move budget and its on-screen count, registers
 * roads and people so they can be reset to their saved transforms, and finds node paths through
 * linked sensors. After links change, MakeLinkedStates makes the player and then each person
 * recompute their paths.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RoadManager : Singleton<RoadManager>
{
	public int movements = 30;
	public Text textMovements;
	public Transform rotateGuider;
	public Transform start;
	public GameObject spark;

	public GameObject touchedRoad;
	public bool isMoving;
	public int totalMovements;

	// 0: roads, 1: people; reset in that order
	List<GameObject>[] initObjects = { new List<GameObject>(), new List<GameObject>() };

	public void ResetTotalMovements()
	{
		// Refills the budget from the designer's movements value and shows it.
		totalMovements = movements;
		DisplayMovement();
	}

	public void DecreaseTotalMovements()
	{
		// Failure fires only on a move tried at zero, so with 30 movements the 31st call fails
		// rather than the 30th, and the count stays at 0.
		if (totalMovements <= 0)
		{
			LevelManager.Instance.MissionFailed(true);
			return;
		}

		totalMovements--;
		DisplayMovement();
	}

	public void DisplayMovement()
	{
		if (textMovements != null)
			textMovements.text = totalMovements.ToString();
	}

	public void AddInitObject(int order, GameObject obj)
	{
		// order selects the list (0 roads, 1 people); any other value throws, and an object
		// already listed is not added again.
		if (!initObjects[order].Contains(obj))
			initObjects[order].Add(obj);
	}

	public void RemoveInitObject(GameObject obj)
	{
		// Removes the object from both lists, so the caller need not know which one holds it.
		initObjects[0].Remove(obj);
		initObjects[1].Remove(obj);
	}

	public void InitObjectsInLevel()
	{
		for (int order = 0; order < initObjects.Length; order++)
		{
			// ToArray copies the list, so a ResetCC that registers or removes objects cannot break
			// the loop; every listed object must carry an HJCC.
			foreach (GameObject obj in initObjects[order].ToArray())
				obj.GetComponent<HJCC>().ResetCC();
		}
	}

	public void IgnoreRaycastAllRoads()
	{
		// Only roads are switched to ignore raycasts; people keep theirs.
		foreach (GameObject road in initObjects[0])
			road.GetComponent<Road>().IgnoreRaycast(true);
	}

	public List<GameObject> GetNodesInRoad(GameObject road)
	{
		return road.GetComponent<Road>().nodes;
	}

	// breadth-first over the sensors' links, only through allNodes: [from ... to], or null
	public List<GameObject> FindNodePath(GameObject from, GameObject to, List<GameObject> allNodes)
	{
		Dictionary<GameObject, GameObject> prev = new Dictionary<GameObject, GameObject>();
		Queue<GameObject> queue = new Queue<GameObject>();
		// prev also serves as the visited set; from maps to null, which stops the walk back from
		// to.
		prev[from] = null;
		queue.Enqueue(from);

		while (queue.Count > 0)
		{
			GameObject node = queue.Dequeue();
			if (node == to)
			{
				List<GameObject> path = new List<GameObject>();
				// Follows prev back from to and inserts at the front, so links A to B to C give
				// [A, B, C]; from equal to to gives [from].
				for (GameObject n = to; n != null; n = prev[n])
					path.Insert(0, n);
				return path;
			}

			// Links are read only from the node's direct children that carry a LinkSensor.
			for (int i = 0; i < node.transform.childCount; i++)
			{
				LinkSensor sensor = node.transform.GetChild(i).GetComponent<LinkSensor>();
				if (sensor == null || !sensor.isLinked || sensor.nodeLinked == null)
					continue;

				GameObject next = sensor.nodeLinked;
				// A neighbour must be in allNodes and not yet reached; from itself need not be in
				// allNodes.
				if (allNodes.Contains(next) && !prev.ContainsKey(next))
				{
					prev[next] = node;
					queue.Enqueue(next);
				}
			}
		}
		return null;
	}

	public void MakeLinkedStates()
	{
		// The player rebuilds its path first, then each person in the people list, which must
		// carry an Enemy component.
		CCPlayer player = PlayerManager.Instance.scPlayer;
		if (player != null)
			player.MakePathNodes();

		foreach (GameObject obj in initObjects[1].ToArray())
			obj.GetComponent<Enemy>().PathChanged();
	}

	public void TouchedPoint(GameObject node, Vector3 pos)
	{
		PlayerManager.Instance.scPlayer.StartMoving(node);
	}

	public void Spark(Vector3 pos)
	{
		if (spark != null)
			Destroy(Instantiate(spark, pos, Quaternion.identity), 1f);
	}
}
