/*
 * Holds a spark effect object, taken from this object's first child on Awake.
 */
using UnityEngine;

public class FxManager : Singleton<FxManager>
{
    public GameObject fxSparkRising;

    public FxManager() { }

    void Awake()
    {
        fxSparkRising = transform.GetChild(0).gameObject;
    }
} // class
