// Stand-in for the Unity engine's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer,
// SpriteRenderer, LineRenderer), TextMesh, Light and QualitySettings: holders that keep what is set
// and answer it back, with the engine's material bookkeeping and world bounds; nothing is drawn.
namespace UnityEngine
{
    // Unity's Renderer is a Component (not a Behaviour) with its own enabled flag.
    public class Renderer : Component
    {
        // Never written in place, only replaced (Object.Instantiate copies the fields).
        Material[] m_Materials = new Material[0];

        public bool enabled { get; set; } = true;

        public string sortingLayerName { get; set; } = "Default";

        public int sortingOrder { get; set; }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                Material[] materials = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                materials[0] = value;
                m_Materials = materials;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set { m_Materials = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // Unity: the first read gives this renderer its own copy of the shared material and uses it
        // from then on; setting puts the material in the first slot (a later read copies it once).
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null)
                    return null;
                if (!ReferenceEquals(m.m_InstanceOwner, this))
                {
                    m = Instance(m);
                    Material[] materials = (Material[])m_Materials.Clone();
                    materials[0] = m;
                    m_Materials = materials;
                }
                return m;
            }
            set { sharedMaterial = value; }
        }

        // Every slot made this renderer's own copy, as for material; the array is a copy.
        public Material[] materials
        {
            get
            {
                Material[] materials = (Material[])m_Materials.Clone();
                for (int i = 0; i < materials.Length; i++)
                {
                    if (materials[i] != null && !ReferenceEquals(materials[i].m_InstanceOwner, this))
                        materials[i] = Instance(materials[i]);
                }
                m_Materials = materials;
                return (Material[])materials.Clone();
            }
            set { sharedMaterials = value; }
        }

        Material Instance(Material source)
        {
            var copy = new Material(source);
            copy.name = source.name + " (Instance)";
            copy.m_InstanceOwner = this;
            return copy;
        }

        // The world bounding box: the local box (LocalBounds) carried by the transform's matrix;
        // without a local box, a unit-size box at the position scaled by the lossy scale.
        public Bounds bounds
        {
            get
            {
                Bounds? local = LocalBounds();
                if (local == null)
                {
                    Vector3 s = transform.lossyScale;
                    return new Bounds(transform.position, new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)));
                }
                return ToWorld(local.Value, transform.localToWorldMatrix);
            }
        }

        internal virtual Bounds? LocalBounds()
        {
            return null;
        }

        internal static Bounds ToWorld(Bounds local, Matrix4x4 matrix)
        {
            Vector3 min = local.min, max = local.max;
            var corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? min.x : max.x, (i & 2) == 0 ? min.y : max.y, (i & 4) == 0 ? min.z : max.z);
                corners[i] = matrix.MultiplyPoint3x4(corner);
            }
            return Mesh.BoundsOf(corners);
        }
    }

    public class MeshRenderer : Renderer
    {
        // The mesh of the MeshFilter beside it (its shared mesh: reading the bounds copies nothing).
        internal override Bounds? LocalBounds()
        {
            MeshFilter filter = GetComponent<MeshFilter>();
            Mesh mesh = filter != null ? filter.sharedMesh : null;
            return mesh != null ? mesh.bounds : (Bounds?)null;
        }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        bool m_HasLocalBounds;
        Bounds m_LocalBounds;

        public Bounds localBounds
        {
            get { return m_LocalBounds; }
            set
            {
                m_LocalBounds = value;
                m_HasLocalBounds = true;
            }
        }

        internal override Bounds? LocalBounds()
        {
            return m_HasLocalBounds ? m_LocalBounds : (Bounds?)null;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = Color.white;
    }

    public class LineRenderer : Renderer
    {
        // A new LineRenderer has two points, like Unity's.
        Vector3[] m_Positions = { new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 1f) };

        public bool useWorldSpace { get; set; } = true;

        public Color startColor { get; set; } = Color.white;

        public Color endColor { get; set; } = Color.white;

        public float startWidth { get; set; } = 1f;

        public float endWidth { get; set; } = 1f;

        // Growing keeps the points there and adds points at the origin.
        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                var positions = new Vector3[Mathf.Max(0, value)];
                System.Array.Copy(m_Positions, positions, Mathf.Min(positions.Length, m_Positions.Length));
                m_Positions = positions;
            }
        }

        // Unity logs an error and ignores an index out of range.
        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.Log("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            var positions = (Vector3[])m_Positions.Clone();
            positions[index] = position;
            m_Positions = positions;
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetColors(Color start, Color end)
        {
            startColor = start;
            endColor = end;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Light : Behaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; } = 1;

        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
        {
        }
    }
}
