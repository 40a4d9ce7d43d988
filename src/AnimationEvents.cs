/*
 * Hooks played from animations: each parameterless or int method plays a clip on mainAudioSource,
 * swaps which of the two furajka renderers is shown, drives the musorka Animator, or starts
 * particle systems. Nothing in the class calls them except Start, so they are reached by name, for
 * example from Unity animation events. FlippedMusorka sets musorka_flipping, which OnDeserialize
 * reads to put musorka straight into its flipped_idle state.
 */
using UnityEngine;

public class AnimationEvents : MonoBehaviour {
    public AudioClip step1;
    public AudioClip step2;
    public AudioClip birds;

    public AudioClip[] Sounds;

    public Renderer furajka_v_rykah;
    public Renderer furajka_na_golove;

    private bool musorka_flipping =false;

    public ParticleSystem spraypaint_particle;
    public GameObject stars_particle_container;

    public AudioSource mainAudioSource;

    void Start()
    {
        OnDeserialize();
    }



    void OnDeserialize()
    {
        if (musorka_flipping)
        {
            // Find takes a hierarchy path and returns only an active object; if none is found,
            // GetComponent throws NullReferenceException.
            GameObject musorka = GameObject.Find("musorka_parent_offset/musorka");
            Animator animatorMusorka = musorka.GetComponent<Animator>();

            animatorMusorka.SetBool("flipped_idle", true);
        }
    }

    void ShowFurajkaNaGolove()
    {
        furajka_na_golove.enabled = true;
        furajka_v_rykah.enabled = false;
    }

    void HideFurajkaNaGolove()
    {
        furajka_na_golove.enabled = false;
        furajka_v_rykah.enabled = true;
    }

    void Footstep1()
    {
        mainAudioSource.clip = step1;
        mainAudioSource.Play();
    }

    void Footstep2()
    {
        mainAudioSource.clip = step2;
        mainAudioSource.Play();
    }

    void Birds()
    {
        mainAudioSource.clip = birds;
        mainAudioSource.Play();
    }

    void FlippedMusorka()
    {
        // Sounds must hold at least 21 clips for this index.
        mainAudioSource.clip = Sounds[20];
        mainAudioSource.Play();

        GameObject musorka = GameObject.Find("musorka_parent_offset/musorka");
        Animator animatorMusorka = musorka.GetComponent<Animator>();
        animatorMusorka.SetBool("musorka_flipping", true);

        musorka_flipping = true;
    }

    void PlayAudioClip(int num)
    {
        // Plays on a temporary source at the camera, so it does not cut off the clip on
        // mainAudioSource.
        AudioSource.PlayClipAtPoint(Sounds[num], Camera.main.transform.position);
    }

    void PrigokVLuju()
    {
        mainAudioSource.clip = Sounds[2];
        mainAudioSource.Play();
    }

    void PlaySprayparticleParitcle(int state)
    {
        // Any value other than 1 stops the spray.
        if (state == 1)
        {
            spraypaint_particle.Play();
        }
        else
        {
            spraypaint_particle.Stop();
        }
    }

    void PlayStarsParitcle()
    {
        foreach (ParticleSystem particle in stars_particle_container.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
    }
}
