using UnityEngine;

public class CommonObstacle : MonoBehaviour
{
    public bool breakable;
    public GameObject body;
    public ParticleSystem breakParticle;

    /// <summary>
    /// broken reports whether the obstacle broke. Colliders are disabled so the broken pieces can't
    /// trigger again.
    /// </summary>
    public void Attacked(ref bool broken)
    {
        if (breakable)
        {
            body.SetActive(false);
            breakParticle.Play();
            broken = true;
            Collider[] cols = GetComponentsInChildren<Collider>();
            for(int i = 0; i < cols.Length; i++)
            {
                cols[i].enabled = false;
            }
        }
        else
        {
            broken = false;
        }
    }
}
