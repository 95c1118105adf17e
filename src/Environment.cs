/*
 * Drives an ambient particle effect whose material and emission settings depend on the current
 * level. Awake loads six materials from Resources, and Start calls Change. Change stops the
 * effect, checks whether the current stage and level allow it, and if so randomises the start
 * parameters, sets the material and plays it again.
 */
using UnityEngine;

public class Environment : MonoBehaviour
{
    const int ENVIRONMENT_MAX_MATERIAL = 6;
	private ParticleSystem ps;
	private ParticleSystemRenderer psr;
    private Material[] mats = new Material[ENVIRONMENT_MAX_MATERIAL];
    /// <summary>
    /// Maps (currentLevel - 1) % 10 to a slot in mats, so the pattern repeats every ten levels and
    /// -1 means no effect; level 13 gives index 2, which selects mats[0].
    /// </summary>
    private int[] matIndex = new int[10] { -1, -1, 0, 1, 2, -1, -1, 3, 4, 5 };

	//UnityEngine
	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
		psr = GetComponent<ParticleSystemRenderer>();

		mats[0] = Resources.Load("Materials/Sparkles1", typeof(Material)) as Material;
		mats[1] = Resources.Load("Materials/Sparkles2", typeof(Material)) as Material;
		mats[2] = Resources.Load("Materials/Spark", typeof(Material)) as Material;
		mats[3] = Resources.Load("Materials/Fire Smoke", typeof(Material)) as Material;
		mats[4] = Resources.Load("Materials/Fairy Dust", typeof(Material)) as Material;
        mats[5] = Resources.Load("Materials/FallingStar", typeof(Material)) as Material;
	}

    //UnityEngine
    void Start()
    {
        Change();
    }

	public void Play()
	{
		ps.Play();
	}

	public void Stop()
	{
		ps.Stop();
	}

	public void Change()
	{
		Stop();

        bool enabled = true;
        // currentLevel must be at least 1, because the C# remainder keeps the sign of the dividend
        // and zero would index -1.
        int type = matIndex[(SceneManager.currentLevel - 1) % 10];

        // In dream mode only levels below 11 of stage 1 get no effect; otherwise stages below 4
        // get none.
        if (Singleton<SceneManager>.Instance.IsDream)
        {
            if ((SceneManager.currentStage == 1) && (SceneManager.currentLevel < 11))
            {
                enabled = false;
            }
        }
        else 
        {
            if (SceneManager.currentStage < 4)
            {
                enabled = false;
            }
        }
        if (type == -1)
        {
            enabled = false;
        }

        if (enabled)
        {
		    // Each enabled call draws fresh random values; the integer Range for emissionRate
		    // excludes its maximum, giving 10 to 49 particles per second.
		    ps.startSize = Random.Range(0.05f, 1.0f);
		    ps.startSpeed = Random.Range(-0.1f, 0.1f);
		    ps.startLifetime = Random.Range(1.0f, 5.0f);
		    ps.gravityModifier = Random.Range(-0.1f, 0.1f);
		    ps.emissionRate = Random.Range(10, 50);
		    psr.material = mats[type];

		    Play();
        }
	}
}
