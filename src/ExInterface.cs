using UnityEngine;

public class ExInterface : MonoBehaviour
{
	public Transform enemy1;
	public Transform enemy2;
	private ExLife life;

	// Use this for initialization
	void Start()
	{
		life = enemy1.GetComponent<ExLife>();
		life.Birth();
		life = enemy2.GetComponent<ExLife>();
		life.Birth();
	}
	
	// Update is called once per frame
	void Update()
	{

	}
}
