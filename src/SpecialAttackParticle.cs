/*
 * Spawns explosion effects for special attacks from animation events. Blast places one at each
 * non-trigger collider near the spine, and BombBlast places one parented to this object. The radii
 * come from the Attack component at Start.
 */
using UnityEngine;

public class SpecialAttackParticle : MonoBehaviour
{
    public LayerMask CombatLayer;
    private AnimationSoundHandler sound;
    private Transform Torso;
    private float AttackRadius;
    private float BlastRaduis = 5f;
    void Start()
    {
        Torso = GetComponent<Animator>().GetBoneTransform(HumanBodyBones.Spine);
        AttackRadius = GetComponent<Attack>().AttackRadius;
        // This replaces the default of 5, so the blast reach is AttackRadius plus
        // SpecialAttackRadius, e.g. 2 + 50 = 52.
        BlastRaduis = GetComponent<Attack>().SpecialAttackRadius;
        sound = GetComponent<AnimationSoundHandler>();
    }


    /// <summary>
    /// Called by Animation Event
    /// </summary>
    public void Blast() 
    {
        Collider[] coliders = Physics.OverlapSphere(Torso.transform.position, AttackRadius + BlastRaduis, CombatLayer);
        foreach (var col in coliders)
        {
            if (!col.isTrigger)
            {
                Instantiate(GameManager.Instance.Explosion, col.transform.position, GameManager.Instance.Player.transform.rotation);
                // The web clip plays once per collider hit, so several targets give overlapping
                // sounds.
                sound.WebShoot();
            }
        }
    }
    /// <summary>
    /// called by Animation Event
    /// </summary>
    public void BombBlast()
    {
        GameObject blast = Instantiate(GameManager.Instance.Explosion, transform.position, GameManager.Instance.Explosion.transform.rotation);
        // Parenting makes the effect follow this object as it moves.
        blast.transform.parent = transform;
    }

}
