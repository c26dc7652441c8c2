/*
 * At Start, reapplies stored lightmap indices and scale-offsets to this object's renderer and to
 * the listed child renderers, clearing their static flag. Each child also gets
 * ShaderTool.MobileDiffuseColor as its material's shader.
 */
using UnityEngine;
using RalraTo.Tool;

public class LightmapObjs : MonoBehaviour
{
    public MeshRenderer[] ChildMeshRenders;
    public MeshRenderer MyMeshRender;

    public int MyLightMapIndex;
    public Vector4 MyLightmapScaleOffset;

    public int[] ChildLightMapIndex;
    public Vector4[] ChildLightMapScaleOffset;

    void Start()
    {
        if (MyMeshRender)
        {
            MyMeshRender.gameObject.isStatic = false;
            MyMeshRender.lightmapIndex = MyLightMapIndex;
            MyMeshRender.lightmapScaleOffset = MyLightmapScaleOffset;
        }

        if (ChildMeshRenders != null && ChildMeshRenders.Length > 0)
        {
            // ChildLightMapIndex and ChildLightMapScaleOffset are read by the same index, so each
            // needs at least as many entries as ChildMeshRenders.
            for (int i = 0; i < ChildMeshRenders.Length; i++)
            {
                ChildMeshRenders[i].material.shader = ShaderTool.MobileDiffuseColor;
                ChildMeshRenders[i].gameObject.isStatic = false;
                ChildMeshRenders[i].lightmapIndex = ChildLightMapIndex[i];
                ChildMeshRenders[i].lightmapScaleOffset = ChildLightMapScaleOffset[i];
            }
        }
    }
}
