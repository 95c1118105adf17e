/*
 * A trigger on a child of a walker that forwards what it touches to the Enemy on its parent. The
 * player blocks or catches the walker, a road node whose TouchRoad is not being dragged sends it
 * back, and another walker calls the people handlers. Entries are ignored while the walker is
 * falling.
 */
using UnityEngine;

public class EnemyEyeTrigger : HJ
{
    Enemy scEnemy;

    protected override void UserAwake()
    {
        scEnemy = self.parent.GetComponent<Enemy>();
    }

    void OnTriggerEnter(Collider collider)
    {
        if (scEnemy.state == CCLife.StatePlayer.Falling)
        {
            return;
        }

        if (collider.CompareTag("PlayerBody") || collider.CompareTag("PlayerEye"))
        {
            scEnemy.CollideWithPlayer();
        }
        else if (collider.CompareTag("Node"))
        {
            // The node's parent carries the TouchRoad, and only a road at rest turns the walker
            // back.
            Transform csNodes = collider.transform.parent;
            TouchRoad csTR = csNodes.GetComponent<TouchRoad>();

            if (csTR.DragDir == DragDirection.None)
            {
                scEnemy.MoveBack();
            }
        }
        else if (collider.CompareTag("PeopleBody") || collider.CompareTag("PeopleEye"))
        {
            scEnemy.CollideWithPeople();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        if (collider.CompareTag("PlayerBody") || collider.CompareTag("PlayerEye"))
        {
            scEnemy.GetAwayFromPlayer();
        }
        else if (collider.CompareTag("PeopleBody") || collider.CompareTag("PeopleEye"))
        {
            scEnemy.GetAwayFromPeople();
        }
    }
}
