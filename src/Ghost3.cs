/*
 * Ghost that cannot be crushed or knocked down, since both handlers only log. Showing and hiding
 * play or stop its particle system instead of toggling the renderer, so the inherited ResetCC
 * starts the particles.
 */
using UnityEngine;

public class Ghost3 : Ghost1
{
    private ParticleSystem particle;

    protected override void UserAwake()
    {
        base.UserAwake();
        particle = GetComponent<ParticleSystem>();
    }

    public override void DieFromPressure()
    {
        Common.Log("Not killed");
    }

    public override void Falling(Vector3 pContactPos)
    {
        Common.Log("Not killed");
    }

    public override void ShowCC(bool isShow)
    {
        if (isShow)
        {
            particle.Play();
        }
        else
        {
            particle.Stop();
        }
    }
}
