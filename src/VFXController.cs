/*
 * Keeps a scene-wide handle to one effects object and switches its effects on and off. Awake
 * records the instance and hides both victory emitters, so they stay off until PlayVicotryParticle
 * enables and plays them. The ball-start and victory effects are ParticleSystems that are
 * activated and then played. The ball-run effect is a plain GameObject that is only shown or
 * hidden. Every method skips an effect that is unassigned, so a missing reference does nothing
 * instead of throwing.
 */
using UnityEngine;

public class VFXController : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no duplicate check, so the last VFXController to wake replaces any earlier
    /// one; it stays null until one has woken.
    /// </summary>
    private static VFXController _instance;
    public static VFXController instance
    {
        get
        {
            return _instance;
        }
    }

    public ParticleSystem ballStartParticle;
    public ParticleSystem victory_left;
    public ParticleSystem victory_right;

    public GameObject ballRunParticle;

    void Awake()
    {
        _instance = this;
        if (victory_left != null)
        {
            victory_left.gameObject.SetActive(false);
        }

        if (victory_right != null)
        {
            victory_right.gameObject.SetActive(false);
        }
    }

    public void PlayBallStartFX()
    {
        if (ballStartParticle != null)
        {
            ballStartParticle.gameObject.SetActive(true);
            ballStartParticle.Play();
        }
    }

    public void StopBallStartFX()
    {
        if (ballStartParticle != null)
        {
            ballStartParticle.gameObject.SetActive(false);
            ballStartParticle.Stop();
        }
    }

    public void PlayVicotryParticle()
    {
        if (victory_left != null)
        {
            victory_left.gameObject.SetActive(true);
            victory_left.GetComponent<ParticleSystem>().Play();
        }

        if (victory_right != null)
        {
            victory_right.gameObject.SetActive(true);
            victory_right.GetComponent<ParticleSystem>().Play();
        }
    }

    public void PlayBallRunParticle()
    {
        if (null != ballRunParticle)
        {
            ballRunParticle.SetActive(true);
        }
    }

    public void StopBallRunParticle()
    {
        if (null != ballRunParticle)
        {
            ballRunParticle.SetActive(false);
        }
    }
};
