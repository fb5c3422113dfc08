/*
 * Plays one-shot sound clips through the object's AudioSource when animation-driven calls arrive.
 * Where a sound has male and female variants, GameManager.Instance.isFemale picks the clip. Each
 * method sets the shared source volume before playing, so the level one call sets carries over to
 * any later clip that sets none.
 */
using UnityEngine;

public class AnimationSoundHandler : MonoBehaviour
{
    public AudioClip FootStep;
    public AudioClip FootStepMonster;
    public AudioClip LandMale;
    public AudioClip LandFemale;
    public AudioClip Jump;
    public AudioClip Web;
    public AudioClip Attack;
    public AudioClip VoiceswingMale, VoiceswingFeMale;
    public AudioClip Roar;
    public AudioClip MonsterAttack;
    /// <summary>
    /// Fetched in Start; every method below uses it, so a call before Start or on an object without
    /// an AudioSource throws a null reference.
    /// </summary>
    AudioSource audio;
    private void Start()
    {
        audio = GetComponent<AudioSource>();
    }
    public void WalkStep()
    {
        audio.volume = 0.6f;
        audio.PlayOneShot(FootStep);
    }
    public void MonsterStep()
    {
        audio.volume = 0.6f;
        audio.PlayOneShot(FootStepMonster);
    }
    public void MonsterAttackSound()
    {
        audio.volume = 1f;
        audio.PlayOneShot(MonsterAttack);
    }
    public void LandSound()
    {
        audio.volume = 1f;
        if (GameManager.Instance.isFemale)
        {
            audio.PlayOneShot(LandFemale);
        }
        else
        {
            audio.PlayOneShot(LandMale);
        }
            
    }
    public void JumpSound()
    {
        audio.volume = 1f;
        if (GameManager.Instance.isFemale)
        {
            audio.PlayOneShot(LandFemale);
        }
        else
        {
            audio.PlayOneShot(Jump);
        }
            
    }
    /// <summary>
    /// Sets no volume, so the clip plays at whatever level the last call left, e.g. 0.2 right after
    /// AttackWosh.
    /// </summary>
    public void WebShoot()
    {
        audio.PlayOneShot(Web);
    }
    public void AttackWosh()
    {
        audio.volume = .2f;
        audio.PlayOneShot(Attack);
    }
    public void MonsterRoar()
    {
        audio.volume = 1f;
        audio.PlayOneShot(Roar);
        GameManager.Instance.Roar(gameObject);
        
    }
    public void Voice()
    {
        audio.volume = 1f;
        if (GameManager.Instance.isFemale)
        {
            audio.PlayOneShot(VoiceswingFeMale);
        }
        else
        {
            audio.PlayOneShot(VoiceswingMale);
        }
            
    }

}
