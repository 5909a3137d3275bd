/*
 * Swaps the mesh and materials of one skinned body part between a default option and indexed
 * options. It also records which body position and item id are shown. LoadPart applies an option,
 * ResetPart restores the default, and RemoveSkin drops a body position's entry from the shared
 * skin registry.
 */
using System.Collections.Generic;
using System.Linq;
using Brirovel.Common.Enum;
using UnityEngine;

public class PartChange : MonoBehaviour
{
    [SerializeField] private MaterialOption materialDefault;
    [SerializeField] private List<MaterialOption> materialOptions;
    [SerializeField] private SkinnedMeshRenderer _skinnedMeshRenderer;
    private List<Material> _materials;

    /// <summary>
    /// -1 means no option is chosen, and ResetIndex restores it. LoadPart does not set this value,
    /// so callers set it.
    /// </summary>
    public int Index {get;set;} = -1;
    public BodyPositionEnum BodypositionCurrent {get;set;}
    public string ItemIdCurrent {get;set;}

    private void Awake()
    {
        if(!_skinnedMeshRenderer)
        {
            _skinnedMeshRenderer = this.GetComponent<SkinnedMeshRenderer>();
        }
        _materials = _skinnedMeshRenderer.materials.ToList();
    }
    public void LoadPart(int index, BodyPositionEnum bodypositionCurrent, string itemIdCurrent)
    {
        // index must be a valid position in materialOptions.
        MaterialOption a = materialOptions[index];
        _skinnedMeshRenderer.sharedMesh = a.mesh;
        _skinnedMeshRenderer.materials = a.materials.ToArray();
        BodypositionCurrent = bodypositionCurrent;
        ItemIdCurrent = itemIdCurrent;
    }

    public void RemoveSkin(BodyPositionEnum bodypositionCurrent)
    {
        Singleton<SkinManager>.Instance.SkinUsers.Remove
        (
            bodypositionCurrent
        );
    }

    public void ResetPart()
    {
        _skinnedMeshRenderer.sharedMesh = materialDefault.mesh;
        _skinnedMeshRenderer.materials = materialDefault.materials.ToArray();
    }

    public void ResetIndex()
    {
        Index = -1;
    }
}

[System.Serializable]
public class MaterialOption
{
    public Mesh mesh;
    public List<Material> materials;
}
