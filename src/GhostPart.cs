/*
 * Entity part that gives motion-blur ghosts to an entity's eligible renderers and spawns them on
 * request. UpdateGhostRenderer scans the entity's renderers and attaches or reuses a
 * GhostMotionBlur on each one that passes its filters. An ENTITY_CREATE_GHOST message then parses
 * velocity, timing and colour from the skill action data and passes them to every tracked
 * component.
 */
using UnityEngine;
using RalraTo;
using System.Collections.Generic;
using System.Globalization;

public class GhostPart : Part 
{
    private List<GhostMotionBlur> ghostMotionList = new List<GhostMotionBlur>();
	
	public GhostPart(MonoEntity entity) 
	{
	    SetEntity(entity);
        // The entity must be set first, because the scan walks its GameObject.
        UpdateGhostRenderer();
	}

    public void UpdateGhostRenderer()
    {
        // Iterates backwards so that RemoveAt does not skip the element after a removed one; this
        // drops components whose objects were destroyed.
        for(int i = ghostMotionList.Count - 1; i >= 0; i--)
        {
            if(null == ghostMotionList[i])
            {
                ghostMotionList.RemoveAt(i);
            }
        }
        Renderer[] rs = m_MyEntity.gameObject.GetComponentsInChildren<Renderer>();
        GhostMotionBlur ghost = null;
        foreach (Renderer render in rs)
        {
            MeshFilter mf = render.GetComponent<MeshFilter>();
            SkinnedMeshRenderer smr = render as SkinnedMeshRenderer;
            // A ghost needs a mesh to copy, from either a MeshFilter on the same object or a
            // skinned renderer.
            if (mf == null && smr == null)
            {
                continue;
            }
            if (render.gameObject.layer != LayerMask.NameToLayer("MainEntity") && render.gameObject.layer != LayerMask.NameToLayer("Entity"))
            {
                continue;
            }
            if(render.name.Equals("fakeShadow"))
            {
                continue;
            }
            if ((render as ParticleRenderer))
                continue;
            if (render.GetComponent<AnimateForMaterial>())
                continue;
            if (render.GetComponent<AnimateForShader>())
                continue;
            if (render.GetComponent<AnimateForTransform>())
                continue;
            ghost = render.gameObject.GetComponent<GhostMotionBlur>();
            if (null == ghost)
            {
                ghost = render.gameObject.AddComponent<GhostMotionBlur>();
            }
            // Contains prevents duplicates when the scan runs again on ENTITY_UPDATE_GHOST_PART.
            if (!ghostMotionList.Contains(ghost))
            {
                ghostMotionList.Add(ghost);
            }
        }
    }

	public void CreateGhost(Vector3 vel, string timeParam, Color col) 
    {
        foreach(GhostMotionBlur ghost in ghostMotionList)
        {
            // Components on objects that are inactive in the hierarchy are skipped.
            if (null != ghost && ghost.gameObject.activeInHierarchy)
            {
                ghost.CreateGhosts(vel, timeParam, col);
            }
        }
	}

	public override void OnMessage(Message message)
	{
		switch (message.Name) 
		{
			case EntityMessageName.ENTITY_CREATE_GHOST://生成重影
					SkillActionData data = (SkillActionData)message.Body;
                    Vector3 vel = ParseVector3(data.m_strData);
                    // The velocity is given in the entity's local space; TransformVector converts
                    // it to world space, including the entity's scale.
                    vel = m_MyEntity.gameObject.transform.TransformVector(vel);
                    CreateGhost(vel, data.m_strData1, ParseColor(data.m_strData2));
					break;
            case EntityMessageName.ENTITY_UPDATE_GHOST_PART:
                    UpdateGhostRenderer();
                break;
            default:
                break;
        }
	}

    public override void OnRemove()
    {
        base.OnRemove();
    }

    private Vector3 ParseVector3(string str)
    {
        if(string.IsNullOrEmpty(str))
        {
            return Vector3.zero;
        }
        string[] gps = str.Split(',');
        float x = 0.0f;
        // Missing or unparsable components stay 0, so "1,2" gives (1, 2, 0), and an empty string
        // gives zero.
        float.TryParse(gps[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
        float y = 0.0f;
        if(gps.Length > 1)
        {
            float.TryParse(gps[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
        }
        float z = 0.0f;
        if(gps.Length > 2)
        {
            float.TryParse(gps[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z);
        }
        return new Vector3(x, y, z);
    }
    private Color ParseColor(string str)
    {
        // An empty string gives white. Otherwise four comma-separated values r,g,b,a are expected,
        // for example "1,0,0,0.5" for half-transparent red, and any unparsable value is read as 0.
        Color col = Color.white;
        if(string.IsNullOrEmpty(str))
        {
            return col;
        }
        string[] gps = str.Split(',');
        float r = 0.0f;
        float.TryParse(gps[0], NumberStyles.Float, CultureInfo.InvariantCulture, out r);
        float g = 0.0f;
        float.TryParse(gps[1], NumberStyles.Float, CultureInfo.InvariantCulture, out g);
        float b = 0.0f;
        float.TryParse(gps[2], NumberStyles.Float, CultureInfo.InvariantCulture, out b);
        float a = 0.0f;
        float.TryParse(gps[3], NumberStyles.Float, CultureInfo.InvariantCulture, out a);

        col = new Color(r, g, b, a);
        return col;
    }
}
