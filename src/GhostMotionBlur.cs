/*
 * Produces fading ghost copies of a mesh or skinned mesh to give a motion-blur trail. CreateGhosts
 * snapshots the current mesh into a ghost object, taken from a reuse list or newly built, and
 * places it under one shared container at the source renderer's world pose. The ghosts then age
 * against persistenceDuration, fading linearly, and move to the dead list once fully faded. A
 * separate path records transform history and places ghosts along it in World or Local mode. The
 * ghost materials and the container are static, created by the first instance to wake and shared
 * by all instances.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

[AddComponentMenu("MotionBlur/MotionBlur")] 
public class GhostMotionBlur : MonoBehaviour
{
	public  enum			EMotionBlurMode
	{
		World,
		Local,
	}

	
	public  enum			EFadeInType
	{
		Linear,
		Circular,
		Exponential,
	}


	//inspector params
	public EMotionBlurMode	movementMode;
	public float			persistenceDuration		= 0.4f;
	public float			createGhostLag			= 0.2f;
	public int				quality					= 25;
	public float			opacity					= 1.0f;
	public Vector3			localVelocity;
	public EFadeInType		fadeType				= EFadeInType.Circular;
	public Vector3			offset;
    public bool             createGhost = false;
    public Renderer         m_rRenderer;
    public MeshFilter       m_rMeshFilter;
    public SkinnedMeshRenderer        m_rSmr;
    /// <summary>
    /// Ghosts currently shown. New ghosts are appended, so index 0 is the oldest, and DestroyGhosts
    /// removes from the front.
    /// </summary>
    public List<MotionBlurGhost>			m_oActiveGhosts			= new List<MotionBlurGhost>();
    /// <summary>
    /// Faded ghosts, deactivated and kept so CreateGhosts can reuse them instead of building new
    /// objects.
    /// </summary>
    public List<MotionBlurGhost>			m_oDeadGhosts			= new List<MotionBlurGhost>();

	//motion blur save system
	private class TransformSave
	{
		/// <summary>
		/// Snapshot of a transform's world pose together with the Time.time at which it was taken.
		/// </summary>
		public Vector3		position;
		public Quaternion	rotation;
		public Vector3		lossyScale;
		public float		saveTime;

		public TransformSave(Transform a_rTransform)
		{
			SaveFromTransform(a_rTransform);
		}

		public void SaveFromTransform(Transform a_rTransform)
		{
			this.position		= a_rTransform.position;
			this.rotation		= a_rTransform.rotation;
			this.lossyScale		= a_rTransform.lossyScale;
			this.saveTime		= Time.time;
		}
		
		public void LoadToTransform(Transform a_rTransform)
		{
			a_rTransform.position		= this.position;
			a_rTransform.rotation		= this.rotation;
			Transform	p				= a_rTransform.parent;
			// Unparenting first makes localScale equal the world scale, so the saved lossy scale
			// can be written directly; assigning the parent back keeps that world scale.
			a_rTransform.parent			= null;
			a_rTransform.localScale		= this.lossyScale;
			a_rTransform.parent			= p;
		}

		public static void LoadInterpolatedTransform(Transform a_rTransform, TransformSave a_rTransformBegin, TransformSave a_rTransformEnd, float a_fInterpolationPercent)
		{
			// Only position is interpolated; rotation and scale come from the begin snapshot. For
			// example, percent 0.5 between x=0 and x=4 gives x=2.
			a_rTransform.position		= a_rTransformBegin.position + (a_rTransformEnd.position - a_rTransformBegin.position) * a_fInterpolationPercent;
			a_rTransform.rotation		= a_rTransformBegin.rotation;
			Transform	p				= a_rTransform.parent;
            a_rTransform.parent         = null;
            a_rTransform.localScale     = a_rTransformBegin.lossyScale;
			a_rTransform.parent			= p;
		}
    }

    /// <summary>
    /// Ordered oldest to newest; UpdateTransformHistory trims it to roughly the last
    /// persistenceDuration seconds.
    /// </summary>
    private List<TransformSave>				m_oTransformHistory	    = new List<TransformSave>();
    private Transform						m_rTransform;
	private Mesh							m_rLastSetMeshToGhost;
    /// <summary>
    /// One-based index into ghostMat: career 1 selects the first material, so valid values run from
    /// 1 to 4.
    /// </summary>
    public int                              career = 1;

	private bool							m_bUpdateMeshUVRequested;
    public static List<Material> ghostMat;
    public static Transform ghostContainer;
    private float lastGhostTime = 0;

	
	public void Awake()
	{
        m_rTransform = transform;
        if(null == ghostContainer)
        {
            // Created once and shared by every instance. Ghosts are reparented here so they stay
            // in world space instead of following the moving source.
            ghostContainer = (new GameObject("GhostContainer")).transform;
        }
        m_rRenderer = GetComponent<Renderer>();
        if (m_rRenderer == null)
        {
            m_rRenderer = GetComponent<SkinnedMeshRenderer>();
        }
        if(null == ghostMat)
        {
            // Four materials on the same shader that differ only in colour; career picks one of
            // them.
            ghostMat = new List<Material>();
            Material tMat = new Material(Shader.Find("ShaderLevel/SL_More/SL_02_Ghost"));
            tMat.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
            ghostMat.Add(tMat);

            tMat = new Material(Shader.Find("ShaderLevel/SL_More/SL_02_Ghost"));
            tMat.color = new Color(0.2745098f, 0.1490196078f, 0.65882352941f, 1.0f);
            ghostMat.Add(tMat);

            tMat = new Material(Shader.Find("ShaderLevel/SL_More/SL_02_Ghost"));
            tMat.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
            ghostMat.Add(tMat);

            tMat = new Material(Shader.Find("ShaderLevel/SL_More/SL_02_Ghost"));
            tMat.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
            ghostMat.Add(tMat);
        }
		if (m_rRenderer == null)
		{
			Debug.LogError("The motion blur cannot be apply on an object without renderer.");
		}

        // The mesh source is the MeshFilter when one is present, otherwise the
        // SkinnedMeshRenderer; later code reads whichever of the two is set.
        m_rMeshFilter = GetComponent<MeshFilter>();
        if(m_rMeshFilter == null)
        {
            m_rSmr = GetComponent<SkinnedMeshRenderer>();
        }
        if (m_rMeshFilter == null && m_rSmr == null)
        {
            Debug.LogError("The motion blur cannot be apply on an object without a mesh filter and skinnedMeshRender.");
        }
	}

	void OnDisable()
	{
		// Ghosts are only hidden here and are not moved to the dead list, so they remain in
		// m_oActiveGhosts.
		HideGhosts();
	}
	

	private void TakeCareOfParametersUpdate()
	{
		// Mesh and UV changes are passed on only while at least one ghost is active; a UV request
		// made while none is active stays pending.
		if (m_oActiveGhosts.Count > 0)
		{
			MotionBlurGhost  a_rFirstGhost = m_oActiveGhosts[0];

			TakeCareOfMaterialUpdate(a_rFirstGhost);
			TakeCareOfMeshUpdate();

			if (m_bUpdateMeshUVRequested)
			{
				UpdateMeshUV();
				m_bUpdateMeshUVRequested = false;
			}
		}
	}


	private void TakeCareOfMaterialUpdate(MotionBlurGhost a_rFirstGhost)
	{
		
	}
	

	private void UpdateMeshUV()
	{
		foreach (MotionBlurGhost  a_rGhost	in m_oActiveGhosts)
		{
			a_rGhost.UpdateMeshUV(m_rLastSetMeshToGhost);
		}
	}


	public void RequestMeshUVUpdate()
	{
		// The UV refresh is deferred and runs on the next TakeCareOfParametersUpdate that finds an
		// active ghost.
		m_bUpdateMeshUVRequested = true;
	}
	

	private void TakeCareOfMeshUpdate()
	{
		Mesh  a_rMesh = m_rMeshFilter == null ? m_rSmr.sharedMesh : m_rMeshFilter.mesh;

		// Compares mesh references, so switching to a different mesh object pushes it to every
		// active ghost, while edits inside the same mesh do not.
		if (a_rMesh != m_rLastSetMeshToGhost)
		{
            RalraTo.Util.Log("Change Mesh");
			m_rLastSetMeshToGhost = a_rMesh;

			foreach (MotionBlurGhost  ghost	in m_oActiveGhosts)
			{
				ghost.SetMeshToGhost(m_rLastSetMeshToGhost);
			}
		}

	}
	
	public void CreateGhosts(Vector3 vel, string timeParam, Color col)
	{
        // Seeds m_rLastSetMeshToGhost so that TakeCareOfMeshUpdate does not treat this mesh as a
        // change later.
        Mesh  currentMesh   = (m_rMeshFilter == null) ? m_rSmr.sharedMesh : m_rMeshFilter.mesh;
        m_rLastSetMeshToGhost = currentMesh;
        // Drops only destroyed entries at the front, so index 0 points to a usable ghost before
        // reuse.
        while (m_oDeadGhosts.Count > 0 && m_oDeadGhosts[0] == null)
        {
            m_oDeadGhosts.RemoveAt(0);
        }
        GameObject inactiveGhost;
        Renderer activeC;
        MotionBlurGhost active;
        MeshFilter activeMf;
        if (m_oDeadGhosts.Count > 0)
        {
            inactiveGhost = m_oDeadGhosts[0].gameObject;
            inactiveGhost.SetActive(true);
            m_oDeadGhosts.RemoveAt(0);
            activeC = inactiveGhost.GetComponent<MeshRenderer>();
            activeMf = inactiveGhost.GetComponent<MeshFilter>();
            active = inactiveGhost.GetComponent<MotionBlurGhost>();
            m_oActiveGhosts.Add(active);
        }
        else
        {
            // With no pooled ghost available, builds one with its own renderer, filter and ghost
            // component, and binds it to this source through Init.
            inactiveGhost = new GameObject(this.gameObject + "_Ghost");
            activeC = inactiveGhost.AddComponent<MeshRenderer>();
            activeMf = inactiveGhost.AddComponent<MeshFilter>();
            active = inactiveGhost.AddComponent<MotionBlurGhost>();
            m_oActiveGhosts.Add(active);
            active.Init(this);
        }
        // timeParam is "wait" or "wait,fade", parsed with the invariant culture. "0.3,0.5" gives
        // wait 0.3 and fade 0.5, while "0.3" gives 0.3 for both.
        string[] param = timeParam.Split(',');
        float waitTime = float.Parse(param[0], CultureInfo.InvariantCulture);
        float fadeTime = waitTime;
        if(param.Length > 1)
        {
            fadeTime = float.Parse(param[1], CultureInfo.InvariantCulture);
        }
        active.SetMaterial(GhostMotionBlur.ghostMat[career-1]);
        active.Spawn(vel, waitTime, fadeTime, col);
        // Parented to the source while its mesh is filled, then moved to the shared container and
        // placed at the renderer's world pose.
        inactiveGhost.transform.parent = m_rTransform;
        if (null != m_rSmr)
        {
            // A skinned source bakes its current animated pose into the ghost's own mesh, freezing
            // that frame; a static source shares its mesh reference.
            m_rSmr.BakeMesh(activeMf.mesh);
        }
        else
        {
            activeMf.mesh = currentMesh;
        }
        active.SetMeshToGhost(m_rLastSetMeshToGhost);
        inactiveGhost.transform.parent = ghostContainer;
        inactiveGhost.transform.position = m_rRenderer.transform.position;
        inactiveGhost.transform.rotation = m_rRenderer.transform.rotation;
	}

    private void SetLayerRecursively(GameObject gb, int layer)
    {
        gb.layer = layer;
        // GetComponentsInChildren returns gb's own transform and, by default, only active
        // children, so inactive children keep their old layer.
        foreach(Transform child in gb.GetComponentsInChildren<Transform>())
        {
            child.gameObject.layer = layer;
        }
    }
	/// <summary>
	/// Destroys the oldest active ghosts.
	/// </summary>
	/// <param name="a_iNumberOfGhostToDestroy"></param>
	private void DestroyGhosts(int a_iNumberOfGhostToDestroy)
	{
		// Clamped so that a request larger than the list, for example 8 with 5 active, destroys
		// just the 5 that exist.
		a_iNumberOfGhostToDestroy   = Mathf.Clamp(a_iNumberOfGhostToDestroy, 0, m_oActiveGhosts.Count);

		for (int  i = 0; i < a_iNumberOfGhostToDestroy; i++)
		{
			UnityEngine.Object.Destroy(m_oActiveGhosts[i].gameObject);
		}

		m_oActiveGhosts.RemoveRange(0, a_iNumberOfGhostToDestroy);
	}


	private void UpdateTransformHistory()
	{
		// Every stored position is shifted by this frame's localVelocity step, so the recorded
		// trail drifts with that velocity; a zero velocity skips the loop.
		Vector3  frameTranslate = localVelocity * Time.deltaTime;

		if (frameTranslate != Vector3.zero)
		{
			foreach (TransformSave  a_rSave	in m_oTransformHistory)
			{
				a_rSave.position += frameTranslate;
			}
		}

		m_oTransformHistory.Add(new TransformSave(m_rTransform));

		float  minimumTime  = Time.time - persistenceDuration;

		// Entry 0 is dropped only when entry 1 is already older than the window, so the oldest
		// kept save sits at or before the window start and at least two saves remain. For example,
		// at time 10 with a 0.4 window the start is 9.6: saves at 9.5 and 9.55 lose the 9.5 entry,
		// and 9.55 stays once the next save is 9.62.
		while (m_oTransformHistory.Count > 2)
		{
			TransformSave  save = m_oTransformHistory[1];
			
			if (save.saveTime < minimumTime)
			{
				m_oTransformHistory.RemoveAt(0);
			}
			else
			{
				break;
			}
		}
	}


	private void ApplyGhostFade(MotionBlurGhost a_rGhost, float a_fPercentFade)
	{
		// Opacity falls linearly from 1 to 0 over the ghost's life.
		a_rGhost.SetOpacity(1.0f - a_fPercentFade);
	}
	

	private void UpdateGhostsAlpha()
	{
		int  ghostsNumber   = m_oActiveGhosts.Count;
		int  currentGhost   = 0;
        float currentTime = Time.time;
		
		// Runs once for each ghost counted at the start. A removal leaves currentGhost where it
		// is, so the next ghost slides into that slot.
		for (int  i = 0; i < ghostsNumber; i++)
		{
			MotionBlurGhost  ghost  = m_oActiveGhosts[currentGhost];
			
			if (ghost == null)
			{
				m_oActiveGhosts.RemoveAt(currentGhost);
				
				continue;
			}

            // Age as a fraction of persistenceDuration; with 0.4 s, a ghost spawned 0.1 s ago
            // gives 0.25 and an opacity of 0.75.
            float    lifePercentage  = (currentTime - ghost.spawnTime) / persistenceDuration;
			
			if (lifePercentage >= 1.0f)
			{
				m_oActiveGhosts.RemoveAt(currentGhost);
				// Fully faded ghosts are deactivated and kept for reuse rather than destroyed.
				m_oDeadGhosts.Add(ghost);
                ghost.gameObject.SetActive(false);
			}
			else
			{
				ApplyGhostFade(ghost, lifePercentage);
				currentGhost++;
			}
		}
	}


	private void UpdateGhosts()
	{
		int  currentGhostIndex  = 0;

		// Nothing is placed while the source renderer is disabled.
		if (m_rRenderer.enabled)
		{
			switch (movementMode)
			{
				
			case     EMotionBlurMode.World:
				UpdateGhostWorldMode(ref currentGhostIndex);
				break;
				
			case EMotionBlurMode.Local:
				UpdateGhostLocalMode(ref currentGhostIndex);
				break;
			}
		}
	}


	/// <summary>
	/// Hides every active ghost from the given index to the end of the list, i.e. those not placed
	/// this frame.
	/// </summary>
	private void HideUnusedGhost(ref int a_iCurrentGhostIndex)
	{
		int  ghostsCreated  = m_oActiveGhosts.Count;

		while (a_iCurrentGhostIndex < ghostsCreated)
		{
			MotionBlurGhost  rUnusedGhost   = m_oActiveGhosts[a_iCurrentGhostIndex];

			rUnusedGhost.Hide();
			a_iCurrentGhostIndex++;
		}
	}


	private void UpdateGhostLocalMode(ref int a_iCurrentGhostIndex)
	{
		
		TransformSave   currentState    = new GhostMotionBlur.TransformSave(m_rTransform);
		TransformSave   oldState        = new GhostMotionBlur.TransformSave(m_rTransform);
		
		// Builds a second snapshot persistenceDuration seconds back, displaced by
		// persistenceDuration times localVelocity, so a trail can be placed without recorded
		// history.
		oldState.position += persistenceDuration * localVelocity;
		oldState.saveTime -= persistenceDuration;
		PlaceGhost(currentState, oldState, ref a_iCurrentGhostIndex);
	}
	

	private void UpdateGhostWorldMode(ref int a_iCurrentGhostIndex)
	{
		// Target spacing between ghosts; the default 0.4 s over quality 25 gives 0.016 s.
		float  samplingInterval    = persistenceDuration / quality;
		int  savesNumber    = m_oTransformHistory.Count;
        // Accumulates the time between consecutive saves, from newest to oldest, until at least
        // one interval has passed; PlaceGhost then returns the leftover time, which carries into
        // the next stretch.
        float nextGhostToPlace = 0.0f; 
		
		// start for the second ghost, the one where a multiple position is available
		for (int  i = savesNumber - 2; i >= 0; i--)
		{
			// save the two, youngest save states
			TransformSave  saveBegin    = m_oTransformHistory[i + 1];
			// saveBegin is the newer save of each pair, so elapsed is positive.
			TransformSave  saveEnd      = m_oTransformHistory[i];
            float elapsed = saveBegin.saveTime - saveEnd.saveTime;

            if (nextGhostToPlace + elapsed >= samplingInterval)
            {
                nextGhostToPlace = PlaceGhost(saveBegin, saveEnd, ref a_iCurrentGhostIndex);
            }
            else
            {
                nextGhostToPlace += elapsed;
            }
		}
	}

	/// <summary>
	/// PlaceGhost
	/// </summary>
	/// <param name="rTransformSaveBegin">Begin of the motion blur </param>
	/// <param name="rTransformSaveEnd">End of the motion blur </param>
	/// <param name="a_iCurrentGhostIndex">Current index of the ghost in the pool.</param>
    /// <return>Time to create the next ghost (can be negative)</return>
	private float PlaceGhost(TransformSave rTransformSaveBegin, TransformSave rTransformSaveEnd, ref int  a_iCurrentGhostIndex)
	{
        float    timeBetweenGhostSpawn  = persistenceDuration / quality;
        float beginTime = rTransformSaveEnd.saveTime;
        // Slot time for this index: index 0 stands for now, and each later index lies one interval
        // further back.
        float nextGhostTime = a_iCurrentGhostIndex * timeBetweenGhostSpawn;
        float currentTime = Time.time;
        float localTime = currentTime - nextGhostTime;
        float remains = localTime - beginTime;

        // Places 1 ghost plus one for each whole interval between this slot and the older save,
        // clamped to the ghosts not yet placed. For example, with interval 0.016, index 0, time
        // 10.0 and the older save at 9.97, remains is 0.03, giving 1 + floor(1.875) = 2.
        int  ghostsToCreate = 1 + Mathf.FloorToInt(remains / timeBetweenGhostSpawn);
        ghostsToCreate = Mathf.Clamp(ghostsToCreate, 0, m_oActiveGhosts.Count - a_iCurrentGhostIndex);

        for (int i = 0; i < ghostsToCreate; i++)
        {
            nextGhostTime = a_iCurrentGhostIndex * timeBetweenGhostSpawn;
            localTime = currentTime - nextGhostTime;
            // Get the ghost GameObject in the pool
            MotionBlurGhost ghost = m_oActiveGhosts[a_iCurrentGhostIndex];

            // A destroyed ghost is removed in place and the index stays, so the next ghost takes
            // its slot, but the loop still counts the pass.
            if (ghost == null)
            {
                m_oActiveGhosts.RemoveAt(a_iCurrentGhostIndex);
                continue;
            }

            float lifePercentage = (Time.time - ghost.spawnTime) / persistenceDuration;

            // Same ageing rule as UpdateGhostsAlpha: expired ghosts go to the dead list, and live
            // ones are faded, shown and counted.
            if (lifePercentage >= 1.0f)
            {
                m_oActiveGhosts.RemoveAt(a_iCurrentGhostIndex);
                m_oDeadGhosts.Add(ghost);
                ghost.gameObject.SetActive(false);
            }
            else
            {
                ApplyGhostFade(ghost, lifePercentage);
                ghost.Show();
                a_iCurrentGhostIndex++;
            }
        }
        // Time left between the last slot considered and the older save, taken from the final loop
        // pass or from the initial values if the loop did not run; UpdateGhostWorldMode carries it
        // forward.
        return localTime - beginTime;
	}
	
	private void HideGhosts()
	{
        foreach (MotionBlurGhost ghost in m_oActiveGhosts)
        {
            if (ghost != null)
            {
                ghost.Hide();
            }
        }
    }
}
