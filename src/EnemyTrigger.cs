/*
 * Knocks down or crushes the parent enemy when its trigger touches a node or static collider on
 * another road, as long as one of the two roads is RoadManager's touchedRoad. Awake caches the
 * Enemy on the parent. OnTriggerEnter takes the moving road's MoveRoad and picks the reaction from
 * its moveType.
 */
using UnityEngine;

public class EnemyTrigger : HJ
{
    // Local         
    private Enemy scEnemy;

    // MonoBehaviour                
    protected override void UserAwake()
    {
        scEnemy = self.parent.GetComponent<Enemy>();
    }

    // MonoBehaviour
    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Node") || collider.CompareTag("Static"))
        {
            // The trigger's parent carries the Enemy, and that parent's parent is the enemy's
            // road, so contact with a collider on the same road is ignored.
            Transform enemyRoad = self.parent.parent;
            Transform standRoad = collider.transform.parent;
            if (standRoad == enemyRoad)
            {
                return;
            }
            MoveRoad scMoveRoad = null;
            // The touched road supplies the move type, whichever side it is on; if neither road is
            // touched, or the touched road has no MoveRoad, nothing happens.
            if (RoadManager.Instance.touchedRoad == standRoad.gameObject)
            {
                scMoveRoad = standRoad.GetComponent<MoveRoad>();
                if (scMoveRoad == null)
                {
                    return;
                }
            }
            else if (RoadManager.Instance.touchedRoad == enemyRoad.gameObject)
            {
                scMoveRoad = enemyRoad.GetComponent<MoveRoad>();
                if (scMoveRoad == null)
                {
                    return;
                }
            }
            else
            {
                return;
            }

            switch (scMoveRoad.moveType)
            {
                case RoadMoveType.ROAD_ROTATE_CW:
                case RoadMoveType.ROAD_ROTATE_CCW:
                {
                    // Rotation knocks the enemy off, falling away from the point on the collider's
                    // bounds nearest the enemy.
                    Vector3 contactPoint = collider.ClosestPointOnBounds(self.parent.position);
                    scEnemy.Falling(contactPoint);
                    break;
                }
                case RoadMoveType.ROAD_UP:
                case RoadMoveType.ROAD_DOWN:
                {
                    // Vertical movement crushes the enemy, and the Dying check keeps a repeated
                    // contact from killing it twice.
                    if (scEnemy.state != CCLife.StatePlayer.Dying)
                    {
                        scEnemy.DieFromPressure();
                    }
                    break;
                }
            }
        }
    }
}
