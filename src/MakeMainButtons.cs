/*
 * Lays out level buttons on Start as a zigzag path. For each of the five stage templates s1–s5, it
 * instantiates LEVELS_PER_STAGE copies, each one further along Z. X swings between right and left
 * turning points, taken in turn from two six-entry tables. Each copy is named "stage-level",
 * parented here, and given its stage and level before CheckLock.
 */
using UnityEngine;
 
public class MakeMainButtons : MonoBehaviour
{
	private const float Z_DELTA = 2f;
	private const float X_DELTA = 3.5f;
	private const int LIMIT_INDEX = 6;

	public GameObject s1;
	public GameObject s2;
	public GameObject s3;
	public GameObject s4;
	public GameObject s5;

	private int rightIndex = 0;
	private int leftIndex = 0;
	
	/// <summary>
	/// Each table is read cyclically, and the right and left tables advance independently.
	/// </summary>
	private readonly float[] LIMIT_RIGHT = new float[] {20, 15, 10, 20, 10, 14};
	private readonly float[] LIMIT_LEFT = new float[] {0, 3, -3, 4, 0, 2};
	
	void Start ()
	{
		MakeButtons ();
	}

	void MakeButtons ()
	{
		GameObject objP = null;
		GameObject objC = null;
		Vector3 position = Vector3.zero;

		// True while the path moves toward +X.
		bool isLessThanLimitLeft = true;

		// X
		float delta = 0;
		float limitRight = RightLimitValue();
		float limitLeft = LeftLimitValue();
		
		for (int i = 0; i < 5; i++) 
		{
			switch(i)
			{
			case 0: objP = s1; break;
			case 1: objP = s2; break;
			case 2: objP = s3; break;
			case 3: objP = s4; break;
			case 4: objP = s5; break;
			default: 
				Common.LogErr("out of index");
				break;
			}
			

			float y = 10;
			
			for (int j = 0; j < SceneManager.LEVELS_PER_STAGE; j++) 
			{
				// For example, stage index 1 and level index 0 give z = LEVELS_PER_STAGE * 2.
				float z = ((i * SceneManager.LEVELS_PER_STAGE) + j ) * Z_DELTA;
				
				if (isLessThanLimitLeft) 
				{
					// Trace: delta rises 3.5, 7 … 21. At 21 > 20 it steps back to 17.5, takes 15
					// as the next right limit and turns left. It then falls to -3.5, and since
					// -3.5 < 0 it returns to 0 and turns right with left limit 3.
					if (delta > limitRight) 
					{
						limitRight = RightLimitValue ();
						delta -= X_DELTA;
						isLessThanLimitLeft = false;
					}
					else 
					{
						delta += X_DELTA;
					}
				}
				else 
				{
					if (delta < limitLeft)
					{
						limitLeft = LeftLimitValue ();
						delta += X_DELTA;
						isLessThanLimitLeft = true;
					}
					else 
					{
						delta -= X_DELTA;
					}
				}
				
				position = new Vector3(delta, y, z);					
				objC = Instantiate(objP, position, objP.transform.rotation) as GameObject;
				objC.transform.parent = transform;
				objC.name = string.Format("{0}-{1}", i + 1, j + 1);

				ButtonMainLevel bml = objC.GetComponent<ButtonMainLevel>();
				bml.stage = i + 1;
				bml.level = j + 1;
				bml.CheckLock();
			}			
		}
	}

	float RightLimitValue()
	{
		if (rightIndex >= LIMIT_INDEX)
			rightIndex = 0;
		
		return LIMIT_RIGHT [rightIndex++];
	}
	
	float LeftLimitValue()
	{
		if (leftIndex >= LIMIT_INDEX)
			leftIndex = 0;

		return LIMIT_LEFT [leftIndex++];
	}
}
