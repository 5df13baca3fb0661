/*
 * A single base on a sequence, either filled (opaque, collider off) or an open slot (transparent,
 * collider on). A drop on an open slot goes to AssignProtein, which passes it to the parent
 * sequence; a matching type brings back OnAssigment, which fills the slot. IsFilled is what the
 * sequence counts when it takes damage.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using UnityEngine;

public class FixedDNA : BaseBehaviour
{
    [SerializeField] Material transparent;
    [SerializeField] Material opaque;

    Collider m_Collider;
    MeshRenderer m_Renderer;

    Color proteinColor;
    ParticleSystem particleMatch;

    public Transform RefWorldPivot
    {
        get;
        private set;
    }

    public ProteinType ProteinType { get; set; }

    public bool IsFilled = false;

    public void Initialize(Color32 color, bool isSlot, ProteinType pType)
    {
        ProteinType = pType;
        proteinColor = color;

        if (particleMatch == null)
        {
            // Components and the pivot are found once and reused across pooled reinitializations.
            particleMatch = GetSubcomponent<ParticleSystem>(transform, "Particle Done Part");
        }

        if (m_Collider == null)
            m_Collider = GetComponent<Collider>();
        if (m_Renderer == null)
            m_Renderer = GetComponent<MeshRenderer>();
        if (RefWorldPivot == null)
            RefWorldPivot = transform.GetChild(0);

        if (isSlot)
        {
            m_Collider.enabled = true;
            m_Renderer.material = transparent;
            IsFilled = false;
        }
        else
        {
            m_Collider.enabled = false;
            m_Renderer.material = opaque;
            IsFilled = true;
        }
        // The colour is set after the material swap so it tints the material now in use.
        m_Renderer.material.color = proteinColor;
    }

    public void OnAssigment()
    {
        IsFilled = true;
        m_Collider.enabled = false;
        m_Renderer.material = opaque;
        m_Renderer.material.color = proteinColor;
        particleMatch.Play();

        m_Renderer.material.SetFloat("_Done", 0);
        // The "_Done" shader value runs from 0 to 1 as the fill effect.
        m_Renderer.material.DOFloat(1, "_Done", 0.6f);

        SoundManager.Main.PlaySound("Correct_snap");
    }

    public void AssignProtein(DNAPiece toAdd)
    {
        // Assumes the direct parent carries the DNASequence.
        transform.parent.GetComponent<DNASequence>().AddPiece(this, toAdd);
    }
}
