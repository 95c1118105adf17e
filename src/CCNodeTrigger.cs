using UnityEngine;

// 플레이어는 트리거가 움직이는 노드를 침범하지 않도록 
public class CCNodeTrigger : HJ
{
	private MoveRoad scMoveRoad;
	
	protected override void UserAwake ()
	{
		base.UserAwake ();
		scMoveRoad = this.transform.parent.GetComponent<MoveRoad>();
	}
	
	void OnTriggerEnter(Collider collider) 
	{
		if (RoadManager.Instance.touchedRoad != this.transform.parent.gameObject)
			return;
		
		if (scMoveRoad.isBack)
			return;

		if (collider.CompareTag ("Static") || collider.CompareTag ("Node") || collider.CompareTag("Boundary"))
		{
			MoveBack(collider);
			return;
		}
	}

	// Mesh는 콜라이너 데이터로 할 수 없기 때문에 리지드바디로 충돌할 때 값을 전달하여 뒤로 이동시킨다.
	void MoveBack(Collider collider)
	{
		if (collider.CompareTag("Boundary"))
		{
			collider.transform.SendMessage ("FadeInOut");
		}
		// 움직이는 지형과 부딪히면 스파크를 일으킨다.
		RoadManager.Instance.Spark (this.transform.position);

		scMoveRoad.MoveBack();
	}
}
