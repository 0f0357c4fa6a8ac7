// Stand-in for the Unity engine's Mesh, CombineInstance and MeshFilter: holders of vertex data with
// the engine's bookkeeping (copies in and out, local bounds, normals, combining); nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public sealed class Mesh : Object
    {
        // The arrays are never written in place, only replaced: Object.Instantiate copies a mesh's
        // fields, and the copy must not share writes with the original.
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Vector2[] m_UV2 = new Vector2[0];
        int[][] m_SubMeshes = { new int[0] };
        Bounds m_Bounds;

        // The MeshFilter that made this mesh as its own instance (MeshFilter.mesh).
        internal MeshFilter m_Owner;

        public Mesh()
        {
        }

        // A copy for MeshFilter.mesh; the arrays can be shared since they are never written in place.
        internal Mesh Copy()
        {
            var copy = new Mesh();
            copy.name = name + " Instance";
            copy.m_Vertices = m_Vertices;
            copy.m_Normals = m_Normals;
            copy.m_UV = m_UV;
            copy.m_UV2 = m_UV2;
            copy.m_SubMeshes = m_SubMeshes;
            copy.m_Bounds = m_Bounds;
            return copy;
        }

        static T[] CopyOf<T>(T[] array)
        {
            return array == null ? new T[0] : (T[])array.Clone();
        }

        public Vector3[] vertices
        {
            get { return CopyOf(m_Vertices); }
            set
            {
                m_Vertices = CopyOf(value);
                RecalculateBounds();
            }
        }

        public Vector2[] uv
        {
            get { return CopyOf(m_UV); }
            set { m_UV = CopyOf(value); }
        }

        public Vector2[] uv2
        {
            get { return CopyOf(m_UV2); }
            set { m_UV2 = CopyOf(value); }
        }

        // All sub-meshes' triangles one after the other; setting makes a single sub-mesh.
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (int[] sub in m_SubMeshes)
                    all.AddRange(sub);
                return all.ToArray();
            }
            set { m_SubMeshes = new[] { CopyOf(value) }; }
        }

        // The local bounding box: recomputed when the vertices are set, or set by hand.
        public Bounds bounds
        {
            get { return m_Bounds; }
            set { m_Bounds = value; }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_SubMeshes = new[] { new int[0] };
            m_Bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            m_Bounds = BoundsOf(m_Vertices);
        }

        internal static Bounds BoundsOf(Vector3[] points)
        {
            if (points.Length == 0)
                return default(Bounds);
            Vector3 min = points[0], max = points[0];
            for (int i = 1; i < points.Length; i++)
            {
                min = Vector3.Min(min, points[i]);
                max = Vector3.Max(max, points[i]);
            }
            var b = new Bounds();
            b.SetMinMax(min, max);
            return b;
        }

        // Each vertex gets the sum of the normals of the triangles using it, weighted by their
        // areas, normalised; vertices are shared by index only, as in Unity.
        public void RecalculateNormals()
        {
            var normals = new Vector3[m_Vertices.Length];
            foreach (int[] sub in m_SubMeshes)
            {
                for (int i = 0; i + 2 < sub.Length; i += 3)
                {
                    int a = sub[i], b = sub[i + 1], c = sub[i + 2];
                    if (a >= normals.Length || b >= normals.Length || c >= normals.Length)
                        continue;
                    Vector3 n = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                    normals[a] += n;
                    normals[b] += n;
                    normals[c] += n;
                }
            }
            for (int i = 0; i < normals.Length; i++)
                normals[i] = normals[i].normalized;
            m_Normals = normals;
        }

        // Appends the instances' meshes: vertices (and normals) moved by each instance's matrix when
        // useMatrices, triangle indices offset by the vertices before them; one sub-mesh in all
        // when mergeSubMeshes, else one per instance. An attribute that some meshes lack is filled
        // with zeros for them.
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes = true, bool useMatrices = true)
        {
            var vertices = new List<Vector3>();
            var normals = new List<Vector3>();
            var uv = new List<Vector2>();
            var uv2 = new List<Vector2>();
            var subMeshes = new List<int[]>();
            var merged = new List<int>();
            bool anyNormals = false, anyUV = false, anyUV2 = false;
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null)
                    continue;
                anyNormals |= m.m_Normals.Length == m.m_Vertices.Length && m.m_Vertices.Length > 0;
                anyUV |= m.m_UV.Length == m.m_Vertices.Length && m.m_Vertices.Length > 0;
                anyUV2 |= m.m_UV2.Length == m.m_Vertices.Length && m.m_Vertices.Length > 0;
            }
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null)
                    continue;
                int offset = vertices.Count;
                Matrix4x4 matrix = ci.transform;
                Matrix4x4 normalMatrix = matrix.inverse.transpose;
                int count = m.m_Vertices.Length;
                for (int i = 0; i < count; i++)
                {
                    vertices.Add(useMatrices ? matrix.MultiplyPoint3x4(m.m_Vertices[i]) : m.m_Vertices[i]);
                    if (anyNormals)
                    {
                        Vector3 n = i < m.m_Normals.Length ? m.m_Normals[i] : Vector3.zero;
                        normals.Add(useMatrices ? normalMatrix.MultiplyVector(n).normalized : n);
                    }
                    if (anyUV)
                        uv.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
                    if (anyUV2)
                        uv2.Add(i < m.m_UV2.Length ? m.m_UV2[i] : Vector2.zero);
                }
                int sub = Mathf.Clamp(ci.subMeshIndex, 0, m.m_SubMeshes.Length - 1);
                int[] source = m.m_SubMeshes[sub];
                var shifted = new int[source.Length];
                for (int i = 0; i < source.Length; i++)
                    shifted[i] = source[i] + offset;
                if (mergeSubMeshes)
                    merged.AddRange(shifted);
                else
                    subMeshes.Add(shifted);
            }
            m_Vertices = vertices.ToArray();
            m_Normals = normals.ToArray();
            m_UV = uv.ToArray();
            m_UV2 = uv2.ToArray();
            if (mergeSubMeshes || subMeshes.Count == 0)
                m_SubMeshes = new[] { merged.ToArray() };
            else
                m_SubMeshes = subMeshes.ToArray();
            RecalculateBounds();
        }
    }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;

        public Mesh sharedMesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }

        // Unity: the first read gives this filter its own copy of the shared mesh (or a new empty
        // mesh when there is none) and uses it from then on. A mesh set here is the filter's own.
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null)
                {
                    m_Mesh = new Mesh();
                    m_Mesh.m_Owner = this;
                }
                else if (!ReferenceEquals(m_Mesh.m_Owner, this))
                {
                    m_Mesh = m_Mesh.Copy();
                    m_Mesh.m_Owner = this;
                }
                return m_Mesh;
            }
            set
            {
                m_Mesh = value;
                if (value != null && value.m_Owner == null)
                    value.m_Owner = this;
            }
        }
    }
}
