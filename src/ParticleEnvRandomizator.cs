/*
 * Each environment trigger callback rolls a random whole number and plays one of three particle
 * effects, chosen by the range the number falls in.
 */
using UnityEngine;

public class ParticleEnvRandomizator : EnvironmentEventTrigger
{

    public ParticleSystem EfeitoAmbienteAr;
    public ParticleSystem EfeitoAmbienteChao;
    public ParticleSystem EfeitoAmbienteVoo;
    int Tempo;

    void Start()
    {

    }

    void Update()
    {
    
    }

    protected override void InCameraFrustom()
    {
        this.StartEnvParticle();
    }

    protected override void OutCameraFrustom()
    {
        this.StartEnvParticle();
    }

    protected override void InRange()
    {
        this.StartEnvParticle();
    }

    protected override void OutOfRange()
    {
        this.StartEnvParticle();
    }

    void StartEnvParticle()
    {      
        EnvParticles();     
    }
    void EnvParticles()
    {
        // Integer Random.Range excludes its upper bound, so Tempo runs from 1 to 30. Values 2 to
        // 10 play the air effect, 12 to 20 the ground effect and 22 to 30 the flight effect; 1, 11
        // and 21 play nothing.
        Tempo = Random.Range(1, 31);

        if (Tempo > 1 && Tempo <= 10)
        {
            EfeitoAmbienteAr.Play();
        }

        if (Tempo > 11 && Tempo <= 20)
        {
            EfeitoAmbienteChao.Play();
        }

        if (Tempo > 21 && Tempo <= 30)
        {
            EfeitoAmbienteVoo.Play();
        }
    }
}
