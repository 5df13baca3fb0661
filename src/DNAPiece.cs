/*
 * A loose piece the player drags onto a slot. Initialize resets a pooled piece and grows it in;
 * Update shrinks it away after lifeSpan seconds. Grabbing restarts that clock and blocks
 * destruction until release. DestroyPiece only sets IsActive false when the shrink ends, so the
 * pool never hands out a piece that is still shrinking.
 */
using DG.Tweening;
using MagmaFlow.Framework;
using UnityEngine;

public class DNAPiece : BaseBehaviour
{
    float lifeSpan = 7f;
    MeshRenderer m_Renderer;
    Collider m_Collider;
    DragRotator m_DragRotator;
    float timeAtSpawn;

    public bool IsActive { get; set; }
    public ProteinType ProteinType { get; set; }

    Tween scaleTween;
    bool isBeingDestroyed = false;
    bool isDragged = false;

    public void Initialize(Color color, ProteinType proteinType)
    {
        timeAtSpawn = Time.time;
        isBeingDestroyed = false;
        // Components are cached on first use because pooled pieces are initialized many times.
        if(m_Renderer == null)
            m_Renderer = GetSubcomponent<MeshRenderer>(transform, "Element");
        if (m_Collider == null)
            m_Collider = GetComponent<Collider>();
        if (m_DragRotator == null)
            m_DragRotator = GetComponent<DragRotator>();

        m_Collider.enabled = true;

        IsActive = true;
        gameObject.SetActive(true);

        m_Renderer.material.color = color;
        ProteinType = proteinType;
        transform.localScale = Vector3.zero;
        // Killing the old tween stops a pending shrink's OnComplete from deactivating this reused
        // piece.
        scaleTween?.Kill();
        scaleTween = transform.DOScale(1, 1).SetEase(Ease.OutBounce);

        m_Renderer.material.SetFloat("_Spawn", 0);
        m_Renderer.material.DOFloat(1, "_Spawn", 1.2f);
    }

    public void DestroyPiece(float duration = 0.6f)
    {
        if (isBeingDestroyed)
            return;

        if (isDragged)
            return;

        // Clearing the input state keeps InputManager from holding a piece that is about to
        // vanish.
        if (InputManager.Main.currentlyDragged == m_DragRotator)
            InputManager.Main.Reset();

        isBeingDestroyed = true;
        scaleTween?.Kill();
        scaleTween = transform.DOScale(0, duration).SetEase(Ease.InBack).OnComplete(() =>
        {
            IsActive = false;
            gameObject.SetActive(false);
        });
    }

    public void OnDragStart()
    {
        isDragged = true;
        m_Renderer.material.DOFloat(0.7f, "_Spawn", 0.4f);
        m_Collider.enabled = false;
        // Restarting the spawn time gives a grabbed piece a full lifeSpan from the moment it is
        // picked up.
        timeAtSpawn = Time.time;
    }

    public void OnDragEnd()
    {
        isDragged = false;
        m_Renderer.material.DOFloat(1, "_Spawn", 0.4f);
        m_Collider.enabled = true;
        // Any shrink begun before the grab is cancelled and the flag cleared, so the piece can be
        // destroyed again later.
        scaleTween?.Kill();
        isBeingDestroyed = false;
    }

    private void Update()
    {
        if (Time.time - timeAtSpawn >= lifeSpan)
            DestroyPiece();
    }
}
