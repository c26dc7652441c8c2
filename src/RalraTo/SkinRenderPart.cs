/*
 * Gives an entity's skinned and mesh renderers per-entity material copies whose shaders follow a
 * chosen shader type, and drives their visibility, shadow mode and timed render effects. The
 * constructor and ResetPart build index-aligned arrays of renderers, working copies and original
 * materials; later rebuilds reuse copies a renderer already holds. OnUpdate retries the lookup
 * while nothing was found, decides each frame whether the entity should render, and advances the
 * current effect. OnMessage swaps in hit or fade effects over the copies, switches between fake
 * and real shadows, and rebuilds on request. OnRemove destroys the copies and puts the originals
 * back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Object = UnityEngine.Object;
using System.Collections;
using RalraTo.Manager;
using RalraTo.Tool;
using RalraTo;
using LuaInterface;

namespace RalraTo
{
		public class SkinRenderPart : Part
		{
		/// <summary>
		/// Compared with shader names when fake-shadow mode decides whether a skin copy still needs
		/// the alpha-cut shader.
		/// </summary>
		const string		m_strAlphaCutShaderName				=	"Unlit/Transparent Cutout";
		/// <summary>
		/// Name checked before switching to DiffuseAlphaTest, and in SimpleRim real-shadow mode to
		/// leave such skins on their shader.
		/// </summary>
		const string		m_strDiffuseAlphaCutShaderName		=	"ShaderLevel/SL_Charactor/SL_8_DiffuseAlphaTest";
		/// <summary>
		/// Any MeshRenderer whose GameObject name contains this text keeps its own material.
		/// </summary>
		public const string m_strIgnoreGameObjectName			=	"ignore";
		/// <summary>
		/// Current timed effect; replaced with a fresh RenderEffet when it reports done or when a
		/// message starts another.
		/// </summary>
		RenderEffet     	curRenderEffect;
		/// <summary>
		/// Kept equal to m_lstSkinMesh.Length, or 0 when no skinned renderer is found.
		/// </summary>
		int     			m_iSkinMeshCount;
		SkinnedMeshRenderer[]   m_lstSkinMesh;
		Material[]      	m_lstSkinMats;
		Material[]      	m_lstSkinOriginMats;
		MeshRenderer[]  	m_lstMesh;
		Material[]      	m_lstMeshMats;
		Material[]     		m_lstMeshOriginMats;
		/// <summary>
		/// Visibility from the previous check; starts false, so an entity that is visible at its
		/// first check runs updateVisibleEffect once.
		/// </summary>
		bool            	bIsLastFrameRenderable;
		GameObject      	_goFakeShadow;
		Renderer        	_rendererFakerShadow;
		bool            	_bFadeoutVisible = false;
		Camera          	_cameraScene;
		bool            	bIsRendererable = true;

		/// <summary>
		/// Scale applied to the fake shadow when it loads and whenever the size message arrives.
		/// </summary>
		private float       _fFakeShadowSize = 1f;
        // 默认的渲染模式
        private ShaderType	_enumShaderType = ShaderType.AlphaTest;
        /// <summary>
        /// One message shared by all instances; every send sets Body just before it, so the Animate
        /// part gets the current state.
        /// </summary>
        static Message		animationEnableStatusMsg = new Message(EntityMessageName.ANIMATION_ENABLE_STATUS, true);
        
		/// <summary>
		/// Builds the renderer arrays, runs a first visibility check when skinned renderers exist,
		/// and removes this part from the entity when neither kind of renderer was found.
		/// </summary>
		public SkinRenderPart (MonoEntity entity, ShaderType defaultShaderType = ShaderType.AlphaTest)
		{
			curRenderEffect = new RenderEffet ();
			m_MyEntity = entity;
			_enumShaderType = defaultShaderType;
			UpdateRendererPart ();
			UpdateWeaponRendererPart ();

			if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0) {
				checkRenderersVisible();
				updateVisibleEffect();
			}

			if (null == m_lstMesh && null == m_lstSkinMesh)
				m_MyEntity.RemovePart(PartName.SkinRender);
		}

		/// <summary>
		/// Rebuilds both renderer sets; checkRenderersVisible calls it once the first skinned
		/// renderer has been destroyed.
		/// </summary>
		public  override void ResetPart ()
		{
			UpdateRendererPart ();
			UpdateWeaponRendererPart ();
		}

		void UpdateRendererPart ()
		{
			// Passing true includes renderers on inactive children, so hidden parts still get
			// copies.
			m_lstSkinMesh = m_MyEntity.gameObject.GetComponentsInChildren<SkinnedMeshRenderer> (true);
			if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0) {
				m_iSkinMeshCount = m_lstSkinMesh.Length;

				// These three arrays line up with m_lstSkinMesh by index. A slot stays null when
				// that renderer has no shared material. A renderer that already holds this part's
				// copy keeps it and its original.
				Material[] oldMats = m_lstSkinMats, oldOrigins = m_lstSkinOriginMats;
				m_lstSkinMats = new Material[m_iSkinMeshCount];
				m_lstSkinOriginMats = new Material[m_iSkinMeshCount];

                for (int i = 0; i < m_iSkinMeshCount; i++)
				{
					if (null != m_lstSkinMesh [i].sharedMaterial) 
					{
						// A renderer already given this part's copy reports that copy as its
						// sharedMaterial, so IndexOf finds it: with old copies [A', B'] and a
						// renderer showing B', old is 1 and B' with its original is kept instead
						// of copying the copy.
						int old = null == oldMats ? -1 : Array.IndexOf (oldMats, m_lstSkinMesh [i].sharedMaterial);
						m_lstSkinMats [i] = old < 0 ? new Material (m_lstSkinMesh [i].sharedMaterial) : oldMats [old];
						m_lstSkinOriginMats[i] = old < 0 ? m_lstSkinMesh[i].sharedMaterial : oldOrigins [old];
                        // Assigning the copy means the shader changes below and later effects
                        // touch only this entity.
                        m_lstSkinMesh [i].material = m_lstSkinMats [i];
                        // Shader swaps skip copies already on the target shader; MainPlayer is set
                        // every time.
                        if(_enumShaderType == ShaderType.SimpleRim)
						{
							if(m_lstSkinMats [i].shader.name != ShaderTool.m_strSimpleRimShader)
                                m_lstSkinMats[i].shader = ShaderTool.SimpleRimAlphaTest;
                        }
                    	else if(_enumShaderType == ShaderType.AlphaTest)
            			{
							if(m_lstSkinMats [i].shader.name != ShaderTool.m_strAlphaCutShaderName)
                                m_lstSkinMats[i].shader = ShaderTool.AlphaTest;
                        }
                    	else if(_enumShaderType == ShaderType.DiffuseAlphaTest)
                		{
							if(m_lstSkinMats [i].shader.name != m_strDiffuseAlphaCutShaderName)
                                m_lstSkinMats[i].shader = ShaderTool.DiffuseAlphaCut;
                        }
                    	else if(_enumShaderType == ShaderType.MainPlayer)
                    	{
                        	m_lstSkinMats[i].shader = ShaderTool.MainPlayerShader;
                        }
					}
                }
            }
            else
            {
                // No skinned renderer: the list is null, so the part's removal and the retry in
                // OnUpdate see it.
                m_lstSkinMesh = null;
                m_iSkinMeshCount = 0;
            }
        }

		void UpdateWeaponRendererPart ()
		{
            MeshRenderer[]  Mesh = m_MyEntity.gameObject.GetComponentsInChildren<MeshRenderer> (true);
            // A rebuild that finds no weapon renderer drops the old list.
            m_lstMesh = null;
            if (null != Mesh && Mesh.Length > 0)
            {
                // The first pass only counts, so the arrays are sized exactly: 5 renderers with 2
                // skipped give arrays of 3, filled by j from 0 to 2.
                int count = 0;
                for (int i = 0; i < Mesh.Length; i++)
                {
                    if (shouldChangeShader(Mesh[i]))
                    {
                        ++count;
                    }
                }
                if (count > 0)
                {
                    Material[] oldMats = m_lstMeshMats, oldOrigins = m_lstMeshOriginMats;
                    m_lstMesh = new MeshRenderer[count];
                    m_lstMeshOriginMats = new Material[count];
                    m_lstMeshMats = new Material[count];

                    int j = 0;
                    for (int i = 0; i < Mesh.Length; i++)
                    {
                        if (shouldChangeShader(Mesh[i]))
                        {
                            // Same reuse rule as the skinned list, so a renderer already holding
                            // this part's copy keeps it and its original.
                            int old = null == oldMats ? -1 : Array.IndexOf(oldMats, Mesh[i].sharedMaterial);
                            m_lstMeshMats[j] = old < 0 ? new Material(Mesh[i].sharedMaterial) : oldMats[old];
                            m_lstMeshOriginMats[j] = old < 0 ? Mesh[i].sharedMaterial : oldOrigins[old];
                            Mesh[i].material = m_lstMeshMats[j];
                            m_lstMesh[j] = Mesh[i];
                            // Weapon copies get the main-player shader or simple rim; no other
                            // shader type has its own case here.
                            if(_enumShaderType == ShaderType.MainPlayer)
                            {
                                m_lstMeshMats[j].shader = ShaderTool.MainPlayerShader;
                            }
                            else
                            {
                                m_lstMeshMats[j].shader = ShaderTool.SimpleRimAlphaTest;
                            }
                            ++j;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Skips the fake shadow object, objects named with the ignore marker, and materials whose
        /// shader name contains Particle or Super, so those keep their own look.
        /// </summary>
        static bool shouldChangeShader(MeshRenderer matMesh)
        {
            if (matMesh.gameObject.name != "fakeShadow" && 
                !matMesh.gameObject.name.Contains(m_strIgnoreGameObjectName) &&
                !matMesh.sharedMaterial.shader.name.Contains("Particle") && 
                !matMesh.sharedMaterial.shader.name.Contains("Super"))
                return true;
            return false;
        }
        
        


		public override void OnUpdate ()
		{
			// UI models are left entirely alone: no retry, visibility check or effect update.
			if(m_MyEntity.IsUIModel())
			{
				return;
			}
            // While nothing was found, only the skinned lookup is retried each frame and nothing
            // else runs.
            if (null == m_lstSkinMesh && m_lstMesh == null)
            {
                UpdateRendererPart();
                return;
            }
			// The first weapon renderer stands for all: once it is destroyed the weapon set is
			// rebuilt and the rest of this frame is skipped.
			if (null != m_lstMesh && m_lstMesh.Length > 0 && null == m_lstMesh [0]) 
			{
				UpdateWeaponRendererPart ();
				return;
			}
			if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0)
			{
				checkRenderersVisible();
			}

			// A finished effect is dropped for a fresh RenderEffet so the next message starts from
			// a new slot.
			curRenderEffect.OnUpdate ();
			if (curRenderEffect.IsDone ()) {
				curRenderEffect = new RenderEffet ();
			}
		}
		
		/// <summary>
		/// Later rules override earlier ones: base visibility, then the hide-other-players setting
		/// for other players and pets other than the guild war master, then main and team players
		/// forced on, and a finished fade-out forcing off over all of them.
		/// </summary>
		private void checkRenderersVisible()
		{
			bIsRendererable = 	m_MyEntity.visible;
			if (m_MyEntity.IsOtherPlayer() || m_MyEntity.IsPet()) {
				if(m_MyEntity.isGuildWarMaster()==false && AppConst.HideOtherPlayer)
					bIsRendererable = false;
			} else  if(m_MyEntity.IsMainPlayer()){
				bIsRendererable = true;
			}
			
			if(m_MyEntity.IsTeamPlayer())
			{
				bIsRendererable = true;
			}

			if (curRenderEffect.Type () == eRenderEffectType.FadeOut && curRenderEffect.GetStatus () == eRenderEffectStatus.Done)
				bIsRendererable = false;
			
			// Only the first renderer's enabled flag is checked; when it is off, every skinned
			// renderer is switched on and Animate is told.
			if (bIsRendererable) {
				if (null == m_lstSkinMesh || 0 == (m_lstSkinMesh.Length) || null == m_lstSkinMesh [0]) 
				{
					// 当死亡的时候，渲染组件会被Destroy
					ResetPart();
				}
				if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0 && !(m_lstSkinMesh [0].enabled)) 
				{
					for (int i=0; i< m_iSkinMeshCount; i++)
					{
						m_lstSkinMesh [i].enabled = true;
					}
					animationEnableStatusMsg.Body = true;
					m_MyEntity.SendMessageToPart (PartName.Animate, animationEnableStatusMsg);
				}
				if (null != m_lstMesh && m_lstMesh.Length > 0 && null != m_lstMesh [0] && !(m_lstMesh [0].enabled)) 
				{
					for (int i=0; i < m_lstMesh.Length; i++)
					{
						if(m_lstMesh [i])
						{
							m_lstMesh [i].enabled = true;
						}
					}
				}
			} else
			{
				// Renderers are switched off only under the optimisation setting; otherwise they
				// stay enabled and only particles follow the flag change below.
				if(AppConst.OptimizationStatus)
				{
					if (null == m_lstSkinMesh || 0 == (m_lstSkinMesh.Length) || null == m_lstSkinMesh [0]) 
					{
						// 当死亡的时候，渲染组件会被Destroy
						ResetPart();
					}
					if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0 && m_lstSkinMesh [0].enabled) 
					{
						for (int i=0; i< m_iSkinMeshCount; i++)
						{
							m_lstSkinMesh [i].enabled = false;
						}
						animationEnableStatusMsg.Body = false;
						m_MyEntity.SendMessageToPart (PartName.Animate, animationEnableStatusMsg);
					}
					if (null != m_lstMesh && m_lstMesh.Length > 0 && null != m_lstMesh [0] && m_lstMesh [0].enabled) 
					{
						for (int i=0; i < m_lstMesh.Length; i++)
						{
							if(m_lstMesh [i])
							{
								m_lstMesh [i].enabled = false;
							}
						}
					}
				}
			} 
			// Particles change only on a flip, so Show or Hide is not called every frame.
			if (bIsLastFrameRenderable != bIsRendererable) {
				bIsLastFrameRenderable = bIsRendererable;
                updateVisibleEffect();
			}
		}

        private void updateVisibleEffect()
        {
            if (bIsRendererable)
	         {
		        ParticleTool.ShowAllPartices(m_MyEntity.gameObject);
	         }
	         else
	         {
		        ParticleTool.HideAllPartices(m_MyEntity.gameObject);
            }
        }

        /// <summary>
        /// Copies the first renderer's enabled state to the rest after a rebuild, so newly found
        /// renderers match the old ones, and tells Animate that state.
        /// </summary>
        private void ResetRenderersVisible()
        {
            if (null == m_lstSkinMesh || 0 == (m_lstSkinMesh.Length) || null == m_lstSkinMesh[0])
                return;
            if (null != m_lstSkinMesh && m_lstSkinMesh.Length > 0)
            {
                for (int i = 0; i < m_iSkinMeshCount; i++)
                {
                    m_lstSkinMesh[i].enabled = m_lstSkinMesh[0].enabled;
                }
                animationEnableStatusMsg.Body = m_lstSkinMesh[0].enabled;
                m_MyEntity.SendMessageToPart(PartName.Animate, animationEnableStatusMsg);
            }
            if (null != m_lstMesh && m_lstMesh.Length > 0 && null != m_lstMesh[0])
            {
                for (int i = 0; i < m_lstMesh.Length; i++)
                {
                    if (m_lstMesh[i])
                    {
                        m_lstMesh[i].enabled = m_lstMesh[0].enabled;
                    }
                }
            }
        }

		public override void OnMessage (Message message)
		{
			switch (message.Name) {
			case EntityMessageName.ENTITY_BEING_HIT:
				{
					// Hit and fade effects are never started on the main player.
					if (!m_MyEntity.IsMainPlayer ()) {
						// The running effect is ended before it is replaced, then the new one is
						// given the current copies and shader type.
						curRenderEffect.End ();
						curRenderEffect = new BeginHitEffect ();
						curRenderEffect.Init (m_lstMeshMats, m_lstSkinMats, _enumShaderType);
						curRenderEffect.Start ();
					}
					break;
				}
			case EntityMessageName.ENTITY_RENDERPART_FADE_IN:
				{
					if (!m_MyEntity.IsMainPlayer ()) {
						curRenderEffect.End ();
						curRenderEffect = new FadeInEffect ();
						curRenderEffect.Init (m_lstMeshMats, m_lstSkinMats, _enumShaderType);
						curRenderEffect.Start ();
						ParticleTool.ShowAllPartices (m_MyEntity.gameObject);
					}
					break;
				}
			case EntityMessageName.ENTITY_RENDERPART_UPDATE_VISIBLE_EFFECT:
				{
					updateVisibleEffect();
					break;
				}
			case EntityMessageName.ENTITY_RENDERPART_FADE_OUT:
				{
					if (!m_MyEntity.IsMainPlayer ()) {
						curRenderEffect.End ();
						// Particles are hidden at once, before the fade starts; once the fade is
						// done, checkRenderersVisible treats the entity as hidden.
						ParticleTool.HideAllPartices (m_MyEntity.gameObject);
						curRenderEffect = new FadeOutEffect ();
						curRenderEffect.Init (m_lstMeshMats, m_lstSkinMats, _enumShaderType);
						curRenderEffect.Start ();
					}
					break;
				}
			case EntityMessageName.ENTITY_SET_CAN_BE_QTE:
				{
					break;
				}
			case EntityMessageName.ENTITY_RENDERPART_FAKE_SHADOW_MODE:
				{
					// For these entity types a missing skin list ends handling here, so shadows
					// are not switched off and no fake shadow loads.
					if(m_MyEntity.IsMonster() || m_MyEntity.IsNPC() || m_MyEntity.IsOtherPlayer() || m_MyEntity.isGuildWarMaster())
					{
						if (m_lstSkinMats == null) 
							return ;
						for (int i = 0; i < m_lstSkinMats.Length;i++) 
						{
							if(m_lstSkinMats [i] != null && m_lstSkinMats [i].shader.name != m_strAlphaCutShaderName)
								m_lstSkinMats [i].shader = ShaderTool.AlphaTest;
						}
					}
					if (m_lstSkinMesh != null) {
						for (int i = 0; i < m_iSkinMeshCount; i++) {
							m_lstSkinMesh [i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
							m_lstSkinMesh [i].receiveShadows = false;
						}
					}
					// The fake shadow loads only while none exists, only on an active entity and
					// not on collection entities.
					if(_goFakeShadow == null && m_MyEntity.gameObject.activeInHierarchy && !m_MyEntity.IsColletion())
					{
						m_MyEntity.StartCoroutine (LoadFakeShadow());
					}
					break;
				}
			case EntityMessageName.ENTITY_RENDERPART_REAL_SHADOW_MODE:
				{
					// A real-shadow request on an entity with no renderers removes this part
					// instead.
					if(null == m_lstMesh && null == m_lstSkinMesh)
					{
						m_MyEntity.RemovePart(PartName.SkinRender);
						return;
					}
					// AlphaTest keeps the fake shadow and does not turn real shadows on; the other
					// types turn real shadows on and destroy the fake one.
					if (_enumShaderType == ShaderType.AlphaTest) {
						if (m_lstSkinMats != null) {
							for (int i = 0; i < m_lstSkinMats.Length; i++) {
								if (m_lstSkinMats [i] != null)
									m_lstSkinMats [i].shader = ShaderTool.AlphaTest;
							}
						}
						if (_goFakeShadow == null && m_MyEntity.gameObject.activeInHierarchy && !m_MyEntity.IsColletion()) {
							m_MyEntity.StartCoroutine (LoadFakeShadow ());
						}
					} else if (_enumShaderType == ShaderType.SimpleRim) {
						if (m_lstSkinMats != null) {
							for (int i = 0; i < m_lstSkinMats.Length; i++) {
								if (m_lstSkinMats [i] != null && m_lstSkinMesh[i].sharedMaterial.shader.name != m_strDiffuseAlphaCutShaderName) {
									m_lstSkinMats [i].shader = ShaderTool.SimpleRimAlphaTest;
								}
							}
						}
						for (int i = 0; i < m_iSkinMeshCount; i++) {
							m_lstSkinMesh[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
							m_lstSkinMesh[i].receiveShadows = true;
						}
						if (_goFakeShadow != null) {
							UnityEngine.Object.Destroy (_goFakeShadow);
						}
					} else {
						for (int i = 0; i < m_iSkinMeshCount; i++) {
							m_lstSkinMesh[i].shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
							m_lstSkinMesh[i].receiveShadows = true;
						}
						if (_goFakeShadow != null) {
							UnityEngine.Object.Destroy (_goFakeShadow);
						}
					}
					break;
				}
			case EntityMessageName.ENTITY_UPDATE_RENDERER_PART:
				{
					// Order matters: both arrays are rebuilt first so ResetRenderersVisible aligns
					// the new set.
					UpdateRendererPart ();
					UpdateWeaponRendererPart ();
					ResetRenderersVisible();
					break;
				}
			case EntityMessageName.ENTITY_SET_MOUNT_EFFECT_SHADER:
				{
					GameObject go = (GameObject)message.Body;
					if (go) {
						SetMountEffectShader (go);
					} else {
						Util.LogError ("no this main player amount gameobject err ");
					}
					break;
				}
			case EntityMessageName.ENTITY_UPDATE_FAKE_SHADOW :
				{
					UpdateFakeShadow((bool)message.Body);
					break;
				}

			case EntityMessageName.ENTITY_SET_FAKE_SHADOW_SIZE :
				{
					// Body must be a boxed double; unboxing it straight to float would throw, so
					// it is unboxed to double and then narrowed.
					_fFakeShadowSize = (float)(double)message.Body;
					if (_goFakeShadow != null)
					{
						_goFakeShadow.transform.localScale = Vector3.one * _fFakeShadowSize;
					}
					break;
				}
			case EntityMessageName.ENTITY_TEST_CHANGE_SHADER:
			{
				break;
			}
			default:
				{
					Util.LogWarning ("SkinRenderPart.OnMessage 未处理的消息类型！" + message.Name);
					break;
				}
			}
		}

		void UpdateFakeShadow(bool show)
		{
			if (_goFakeShadow != null)
			{
				_goFakeShadow.SetActive(show);
			}
		}
		
		/// <summary>
		/// The coroutine only waits one frame; the shadow is set up whenever LoadPrefab calls back,
		/// and until then _goFakeShadow stays null.
		/// </summary>
		IEnumerator LoadFakeShadow()
		{
			AssetManager manager = AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset);
			manager.LoadPrefab("model/others/fake_shadow.ab",
			                   "fake_shadow",
			                   (obj,errormsg) => {
				_goFakeShadow = obj as GameObject;
				// The name that shouldChangeShader and GhostPart skip.
				_goFakeShadow.name = "fakeShadow";
				_goFakeShadow.transform.parent = m_MyEntity.gameObject.transform;
				Util.SetLayerRecursively(_goFakeShadow, m_MyEntity.gameObject.layer);
				_goFakeShadow.transform.localPosition = Vector3.zero;
				_goFakeShadow.transform.localEulerAngles = Vector3.zero;
				// Reads the size at callback time, so a size message that arrived during the load
				// still applies.
				_goFakeShadow.transform.localScale = Vector3.one * _fFakeShadowSize;
			});
			yield return null;
		}

		/// <summary>
		/// Only skins whose shared material name contains effect are changed; reading material
		/// gives that renderer its own instance, so the shared asset is untouched.
		/// </summary>
		void SetMountEffectShader(GameObject go)
		{
			SkinnedMeshRenderer[] Skins = go.GetComponentsInChildren<SkinnedMeshRenderer>();
			foreach(SkinnedMeshRenderer skin in Skins)
			{
				if(skin && skin.sharedMaterial.name.Contains("effect"))
				{
                    skin.material.shader = ShaderTool.MainPlayerEffectMount;
				}
			}
		}

		/// <summary>
		/// Destroys the working copies, then puts each original back by the index the arrays were
		/// built with, and finally drops all references and the fake shadow.
		/// </summary>
		public override void OnRemove ()
		{
			base.OnRemove ();

            if (null != m_lstSkinMats)
	        {
		        for (int i = 0; i < m_lstSkinMats.Length; ++i) 
	            	Object.Destroy (m_lstSkinMats[i]);
            }

	        if (null != m_lstMeshMats)
	        {
		        for (int i = 0; i < m_lstMeshMats.Length; ++i)
		            Object.Destroy(m_lstMeshMats[i]);
			}

			if (null != m_lstSkinMesh)
			{
				for (int i = 0; i < m_lstSkinMesh.Length; i++) {
					if(m_lstSkinMesh[i] != null)
						m_lstSkinMesh[i].material = m_lstSkinOriginMats[i];
					else
						Util.LogWarning("m_lstSkinMesh[i] has been destroy");
				}
			}

			if(null != m_lstMesh)
			{
				for (int i = 0; i < m_lstMesh.Length; i++) {
					if(m_lstMesh[i] != null)
					   	m_lstMesh[i].material = m_lstMeshOriginMats[i];
					else
						Util.LogWarning("m_lstMesh[i] has been destroy");
				}
			}
			
			m_lstSkinOriginMats = null;
			m_lstSkinMats = null;
			m_lstSkinMesh = null;
	        m_lstMesh = null;
	        m_lstMeshMats = null;
            m_lstMeshOriginMats = null;

			if (_goFakeShadow != null)
			{
				Object.Destroy(_goFakeShadow);
			}
	 	}
	}
}
