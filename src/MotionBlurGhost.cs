using UnityEngine;

[AddComponentMenu("MotionBlur/MotionBlurGhost")]
public class MotionBlurGhost : MonoBehaviour
{
    private Renderer m_rRenderer;       // Renderer on this Ghost
    private MeshFilter m_rMeshFilter;   // Mesh Filter on this ghost

    private Material m_rMaterial;       // This ghost's material
    private Color[] m_oVertexColors;    // Parent's Vertex Colors

    public float spawnTime;         // The time that this ghost was spawned
    public GhostMotionBlur ownerMotionBlur;
    public float lifeTime = 1;      // The intended lifespan of the Ghost
    public float moveTime = 1;

    public Vector3 velocity = Vector3.zero;
    public bool isMoving;
    private Color initCol = Color.white;

    private Transform trans;

    private void Awake()
    {
        trans = transform;
        m_rRenderer = GetComponent<Renderer>();
        m_rMeshFilter = GetComponent<MeshFilter>();
    }

    public void SetMaterial(Material materail)
    {
        // The material is copied only once, so later calls with a different material are ignored
        // and each ghost can change its colour alone.
        if (!m_rMaterial)
        {
            m_rMaterial = new Material(materail);

            m_rRenderer.material = m_rMaterial;
        }
    }

    public void Init(GhostMotionBlur ownerBlur)
    {
        ownerMotionBlur = ownerBlur;
    }

    public void Spawn(Vector3 vel, float lfTime, float moveTime, Color col)
    {
        spawnTime = Time.time;
        lifeTime = lfTime;
        this.moveTime = moveTime;

        velocity = vel;
        initCol = col;

        m_rMaterial.color = col;

        // Speeds at or below 0.1 units per second (squared 0.01) count as still, so the ghost is
        // not moved.
        if (velocity.sqrMagnitude <= 0.01f)
        {
            isMoving = false;
        }
        else
        {
            isMoving = true;
        }
    }

    public void SetMeshToGhost(Mesh a_rMeshToGhost)
    {

    }

    public void UpdateMeshUV(Mesh a_rMeshToGhost)
    {
        m_rMeshFilter.mesh.uv = a_rMeshToGhost.uv;
    }

    public void SetOpacity(float a_fOpacity)
    {
        // Alpha is scaled from the spawn colour, e.g. initial alpha 0.8 at opacity 0.5 gives 0.4.
        m_rMaterial.color = new Color(initCol.r, initCol.g, initCol.b, a_fOpacity * initCol.a);
    }
        
    public void Show()
    {
        if (!m_rRenderer.enabled)
        {
            m_rRenderer.enabled = true;
        }
    }

    public void Hide()
    {
    }

    void OnDestroy()
    {
        // Reading .mesh and setting .material made per-ghost copies, so both are destroyed here
        // with the ghost.
        Destroy(m_rMeshFilter.mesh);
        Destroy(m_rMaterial);
    }

    private void Update()
    {
        // Alpha runs first so a ghost whose life ended is deactivated before it moves again.
        UpdateGhostsAlpha();

        UpdateGhostsPos();
    }

    private void UpdateGhostsPos()
    {
        if (isMoving)
        {
            trans.position += velocity * Time.deltaTime;

            // Drift time is counted separately from lifeTime, so a ghost may stop before or after
            // it fades out.
            if (Time.time - spawnTime >= moveTime)
            {
                isMoving = false;
            }
        }       
    }

    private void UpdateGhostsAlpha()
    {
        // First Find out how far into its life the Ghost is
        float fCurrentPercent = (Time.time - spawnTime) / lifeTime;

        // Any value above 1 indicates the ghost has lived out it time, so reassign it as a ready ghost
        if (fCurrentPercent >= 1)
        {
            // The ghost moves itself between the owner's lists; ownerMotionBlur must be set by
            // Init before the first Update.
            ownerMotionBlur.m_oActiveGhosts.Remove(this);
            ownerMotionBlur.m_oDeadGhosts.Add(this);
            gameObject.SetActive(false);
            return;
        }

        // Otherwise, fade the ghost
        ApplyGhostFade(fCurrentPercent);
    }

    // The function that calculates Ghost's fade amount based on its current age
    private void ApplyGhostFade(float a_fPercentFade)
    {
        SetOpacity(1f - a_fPercentFade);
    }
}
