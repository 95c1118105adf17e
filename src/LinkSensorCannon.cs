/*
 * Cannon sensor that tells the parent CCCannon when another sensor enters or leaves, using its
 * numeric object name as the sensor number. The first event fixes the cannon's starting type.
 * Either an enter arrives before the delayed initSensor and flips this bit in initSensorLinked
 * before SetType, or initSensor calls SetType alone. Later enters and exits go to OnLinkOn and
 * OnLinkOff.
 */
using UnityEngine;

public class LinkSensorCannon : HJ 
{
    private bool initDone;
    private int sensorNo = -1;
    private CCCannon scCannon;

    // UnityEngine
    void Start()
    {
        Invoke("initSensor", 0.1f);
    }

    // HJ
    protected override void UserAwake()
    {
        base.UserAwake();
        scCannon = self.parent.GetComponent<CCCannon>();
        // The object name must parse as an integer, or int.Parse throws.
        sensorNo = int.Parse(self.name);
    }

    // Custom
    private void initSensor()
    {
        if (!initDone)
        {
            initDone = true;
            scCannon.SetType();
        }
    }

    // Custom
    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Sensor"))
        {
            return;
        }
        if (!initDone)
        {
            initDone = true;
            // The initial enter is not passed to OnLinkOn; it only flips this sensor's bit in the
            // starting mask.
            scCannon.initSensorLinked ^= sensorNo;
            scCannon.SetType();
            return;
        }
        scCannon.OnLinkOn(sensorNo);
    }

    // Custom
    void OnTriggerExit(Collider other)
    {
        // Exits before initialisation are ignored.
        if (!initDone)
        {
            return;
        }

        if (!other.CompareTag("Sensor"))
        {
            return;
        }

        scCannon.OnLinkOff(sensorNo);
    }
}
