/*
 * Draws one named image from an atlas: GetValue searches every atlas map of atlasRenderer for the
 * first entry named imageName and caches it, and Start has atlasRenderer fill this MeshFilter's
 * mesh with it, creating a mesh if none exists. Nothing is drawn when no entry matches.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class StaticImage : MonoBehaviour
{
    public AtlasRenderer atlasRenderer;
    public string imageName;

    AtlasInfo atlas;
    AtlasValue value;

    private void GetValue()
    {
        // Skips the search once an atlas has been cached.
        if (atlas) return;

        var match = (from at in atlasRenderer.atlases
                 from val in at.map
                 select new {at, val}).Where(a => a.val.name == imageName)
                                      .Select(a => new {a.at, a.val}).FirstOrDefault();
        if (match == null) return;
        atlas = match.at;
        value = match.val;
    }

    void Start()
    {
        GetValue();

        if (atlas == null) return;

        Mesh mesh = GetComponent<MeshFilter>().mesh;
        if (!mesh)
        {
            mesh = new Mesh();
            GetComponent<MeshFilter>().mesh = mesh;
        }

        atlasRenderer.UpdateMesh(value, atlas, ref mesh, renderer.material);
    }
}
