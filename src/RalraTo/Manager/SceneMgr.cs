/*
 * Tracks scene objects by numeric id. When AppConst.OptimizationStatus is on, each OnUpdate call
 * shows or hides every object by its distance from the main player and drops entries whose object
 * has been destroyed. It also keeps a copy of the terrain's original material, so that render
 * quality 2 can swap the terrain shader in place and any other quality can put back a fresh copy.
 * A single instance is created lazily on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using RalraTo;
using RalraTo.Tool;

namespace RalraTo.Manager
{
    public class SceneMgr
    {
        private static SceneMgr _instance;

        public MonoEntity MainPlayer;

        private Dictionary<UInt32, SceneObjectInfo> _dicGameObject = new Dictionary<UInt32, SceneObjectInfo>();
        private uint _iObjectId = 0;

        private List<uint> _lstPreDeleteKey = new List<uint>();


        private GameObject go_CurTerrain;
        private Material _TerrainOriginMat;
        private Material _TerrainCopyMat;

        public static SceneMgr Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new SceneMgr();
                }
                return _instance;
            }
        }

        public uint AddObject(SceneObjectInfo info)
        {
            // Ids are pre-incremented, so the first is 1 and 0 is never issued; the counter keeps
            // running after OnDestroy.
            _dicGameObject.Add(++_iObjectId, info);
            return _iObjectId;
        }

        public void SetTerrain(GameObject go)
        {
            this.go_CurTerrain = go;
            var render = go_CurTerrain.GetComponent<Renderer>();
            if (render)
            {
                // Taken before UpdateQuality can change the shader, so it holds the material as
                // the terrain arrived; without a Renderer the previous snapshot is kept.
                _TerrainOriginMat = new Material(render.sharedMaterial);
            }
            this.UpdateQuality();
        }

        public void UpdateQuality()
        {
            if (go_CurTerrain)
            {
                // Quality 2 changes the shader on the current shared material itself, so every
                // renderer sharing that material changes too; shaders whose names contain neither
                // "Six" nor "First" are left as they are.
                if (AppConst.RenderQuality == 2)
                {
                    var render = go_CurTerrain.GetComponent<Renderer>();
                    if (render)
                    {
                        if (render.sharedMaterial.shader.name.Contains("Six"))
                        {
                            render.sharedMaterial.shader = ShaderTool.TerrainSixSplatEx;
                        }
                        else if (render.sharedMaterial.shader.name.Contains("First"))
                        {
                            render.sharedMaterial.shader = ShaderTool.TerrainFourSplatEx;
                        }
                    }
                }
                else
                {
                    var render = go_CurTerrain.GetComponent<Renderer>();
                    if (render)
                    {
                        // Every other quality assigns a fresh copy of the saved original, undoing
                        // a swapped shader; the copy it replaces, if made here, is destroyed.
                        if (_TerrainCopyMat != null && render.sharedMaterial == _TerrainCopyMat)
                        {
                            UnityEngine.Object.Destroy(_TerrainCopyMat);
                        }
                        render.sharedMaterial = _TerrainCopyMat = new Material(_TerrainOriginMat);
                    }
                }
            }

        }

        public void InitMainPlayer(MonoEntity player)
        {
            this.MainPlayer = player;
        }

        public void ShowAll()
        {
            foreach (KeyValuePair<uint, SceneObjectInfo> ui in _dicGameObject)
            {
                if (ui.Value != null && ui.Value.gameObject.activeSelf == false)
                {
                    ui.Value.gameObject.SetActive(true);
                }
            }
        }

        public void OnUpdate()
        {
            if (AppConst.OptimizationStatus == false)
                return;

            // Destroyed entries are collected and removed after the loop, because removing from
            // the dictionary during foreach would throw. Without a MainPlayer nothing is toggled,
            // but this cleanup still runs.
            foreach (KeyValuePair<uint, SceneObjectInfo> ui in _dicGameObject)
            {
                if (ui.Value && ui.Value.gameObject)
                {
                    if (MainPlayer)
                    {
                        float dis = Vector3.Distance(MainPlayer.transform.position, ui.Value.transform.position);
                        // Only a distance strictly greater hides, so an object exactly at
                        // fDisappearDistance stays visible.
                        if (dis > ui.Value.fDisappearDistance)
                        {
                            if (ui.Value.gameObject.activeSelf)
                            {
                                ui.Value.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            if (ui.Value.gameObject.activeSelf == false)
                            {
                                ui.Value.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    _lstPreDeleteKey.Add(ui.Key);
                }
            }
            if (_lstPreDeleteKey.Count > 0)
            {
                for (int i = 0; i < _lstPreDeleteKey.Count; ++i)
                {
                    _dicGameObject.Remove(_lstPreDeleteKey[i]);
                }
                _lstPreDeleteKey.Clear();
            }
        }

        public void OnDestroy()
        {
            // The singleton and the id counter remain, so later AddObject calls continue the
            // numbering.
            _dicGameObject.Clear();
            go_CurTerrain = null;
        }
    }
}
