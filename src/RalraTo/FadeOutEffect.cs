/*
 * Fades a model's materials out over two seconds. Init switches each non-null mesh and skin
 * material to the TransparenEx shader and resets the timer. Start arms the effect. OnUpdate then
 * lowers the `_AlphaValue` property every frame until the time runs out. End moves the same
 * materials onto the AlphaTest shader before the base cleanup.
 */
using UnityEngine;
namespace RalraTo
{
	public class FadeOutEffect:RenderEffet
	{
		public FadeOutEffect()
		{
		}

		public override void Init (UnityEngine.Material[] meshMats,UnityEngine.Material[] skinMats,ShaderType shaderType)
		{
			if(meshMats!=null)
			{
				_meshMats = meshMats;
				_iMeshMatCount = meshMats.Length;
				for(int i=0;i<_iMeshMatCount;i++)
				{
					if(_meshMats[i]!=null)
					{
						_meshMats[i].shader = RalraTo.Tool.ShaderTool.TransparenEx;
					}
				}
			}
			
			if(skinMats !=null)
			{
				_skinMats = skinMats;
				_iSkinMatCount = skinMats.Length;
				
				for(int i=0;i<_iSkinMatCount;i++)
				{
					if(_skinMats[i]!=null)
					{
						_skinMats[i].shader = RalraTo.Tool.ShaderTool.TransparenEx;
					}
				}
			}

			_curTime = 0.0f;
			// Init replaces the field default of 1 second, so a fade that went through Init lasts
			// 2 seconds.
			_endTime = 2.0f;			
		}
		
		public override void Start ()
		{
			_bRunning = true;
		}
		
		public override void OnUpdate ()
		{
			if(_bRunning)
			{
				_curTime += Time.deltaTime;
				// The frame that passes _endTime still writes, at alpha 0, and ends the fade.
				if(_curTime <= _endTime + Time.deltaTime)
				{
					for(int i=0;i<_iMeshMatCount;i++)
					{
						if(_meshMats[i]!=null)
						{
							// Alpha falls linearly from 1 to 0. With `_endTime` 2 and `_curTime`
							// 0.5 it is (2 - 0.5) / 2 = 0.75, and Mathf.Max turns the negative
							// value of the overshooting frame into 0.
							_meshMats[i].SetFloat("_AlphaValue",Mathf.Max(0f,(_endTime-_curTime)/_endTime));
						}
					}
							
					for(int i=0;i<_iSkinMatCount;i++)
					{
						if(_skinMats[i]!=null)
						{
							_skinMats[i].SetFloat("_AlphaValue",Mathf.Max(0f,(_endTime-_curTime)/_endTime));
						}
					}
					// Running stays true only while the time has not passed `_endTime`, so the
					// overshooting frame is the last one that writes.
					_bRunning = _curTime <= _endTime;
				}
				else
				{
					_bRunning = false;
				}
			}
		}
		
		/// <summary>
		/// The materials end on AlphaTest, whatever shader they had before Init.
		/// </summary>
		public override void End ()
		{
			for(int i=0;i<_iMeshMatCount;i++)
			{
				if(_meshMats[i]!=null)
				{
					_meshMats[i].shader = RalraTo.Tool.ShaderTool.AlphaTest;		
				}
			}

			for(int i=0;i<_iSkinMatCount;i++)
			{
				if(_skinMats[i]!=null)
				{
					_skinMats[i].shader = RalraTo.Tool.ShaderTool.AlphaTest;			
				}
			}
			
			base.End();
		}
		
		public override eRenderEffectStatus GetStatus ()
		{
			if(_bRunning)
			{
				return eRenderEffectStatus.Running;
			}
			else
			{
				return eRenderEffectStatus.Done;
			}
		}
		
		public override eRenderEffectType Type ()
		{
			return eRenderEffectType.FadeOut;
		}

		private float _curTime = 0.0f;
		private float _endTime = 1.0f;
	}
}
