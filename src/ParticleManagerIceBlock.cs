using UnityEngine;

/// <summary>
/// Turns the IceBlock ball's particle objects (its children) on and off.
/// </summary>
public class ParticleManagerIceBlock : MonoBehaviour
{
    public void ActivateParticles()
    {
        SetParticles(true);
    }

    public void DeactivateParticles()
    {
        SetParticles(false);
    }

    private void SetParticles(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
    }
}
