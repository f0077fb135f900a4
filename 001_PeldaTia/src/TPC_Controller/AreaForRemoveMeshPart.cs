/*
 * Cuts out the part of a named skinned mesh that lies inside a unit cube around this object, so
 * body geometry hidden under clothing is not drawn. The work is spread over several FixedUpdate
 * ticks, and a static counter lets only one instance run those steps at a time. Before the first
 * edit, a copy of the untouched shared mesh is stored in a static dictionary keyed by renderer.
 * OnDisable puts that copy back once no other area under the same parent still holds a body.
 * TryAttachToOtherSkelet copies an area onto another skeleton, which is how
 * CharacterBuilderStatic.DressCloth moves areas from a clothing prefab onto a character.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TPC_Controller
{

    public class AreaForRemoveMeshPart : MonoBehaviour
    {

        /// <summary>
        /// Matched exactly against transform.name of the skinned renderers under this object's
        /// parent; the first match is the mesh that gets trimmed.
        /// </summary>
        public string targetMeshName = "body";


        private SkinnedMeshRenderer body;
        public SkinnedMeshRenderer Body
        {
            get { return body; }
        }

        /// <summary>
        /// Shared by every instance, so each renderer keeps only the first copy taken, the
        /// untrimmed one, and several areas on one body restore to the same original.
        /// </summary>
        private static Dictionary<SkinnedMeshRenderer, Mesh> _rememberedMeshes = new Dictionary<SkinnedMeshRenderer, Mesh>();


        /// <summary>
        /// Position in the FixedUpdate sequence. It is reset to 0 on enable, so re-enabling trims
        /// again; values above 10 stop all work, and 100 marks an abort.
        /// </summary>
        private int _currentStep = 0;
        /// <summary>
        /// Counts instances that have passed step 0 and not yet reached step 6. Step 0 only goes
        /// ahead while it is below 1, so at most one trim is in progress across all instances.
        /// </summary>
        private static int _executedNow = 0;

        private void OnEnable()
        {
            _currentStep = 0;
        }

        void OnDisable()
        {
            // The mesh is shared by every area on the same body, so it is put back only when no
            // area under the same parent is still enabled and has found a body.
            bool canResetMesh = true;
            foreach (var area in transform.parent.GetComponentsInChildren<AreaForRemoveMeshPart>())
            {
                if (area.enabled && area.Body != null)
                {
                    canResetMesh = false;
                    break;
                }
            }
            if (body != null && _rememberedMeshes.ContainsKey(body) && canResetMesh)
            {
                body.sharedMesh = _rememberedMeshes[body];
                _rememberedMeshes.Remove(body);
            }
            // Steps 1 to 6 mean this instance took the slot in step 0 and has not yet released it;
            // disabling mid-run releases it so other areas are not blocked forever.
            if (_currentStep > 0 && _currentStep < 7)
            {
                _executedNow--;
            }
        }

        void FixedUpdate()
        {
            if (_currentStep > 10)
            {
                return;
            }
            // One step per physics tick. For example, an area enabled with the slot free reads the
            // mesh on its second tick and rewrites it on its sixth.
            switch (_currentStep)
            {
                case 0:
                    // When the slot is taken, the early return skips the increment, so step 0 is
                    // retried on the next tick.
                    if (_executedNow < 1)
                    {
                        _executedNow++;
                    }
                    else
                    {
                        return;
                    }
                    break;
                case 1:
                    GetSkinnedMesh();
                    break;
                case 2:
                    // No renderer matched targetMeshName, so work stops at step 100 and the slot
                    // is released here, because step 6 will never run.
                    if (skinMesh == null)
                    {
                        _currentStep = 100;
                        _executedNow--;
                        return;
                    }
                    break;
                case 3:
                    CalcVertexsForRemove();
                    break;
                case 4:
                    SortVertexs();
                    break;
                case 5:
                    RemoveVertexes();
                    break;
                case 6:
                    _executedNow--;
                    break;
            }
            _currentStep++;
        }

        /// <summary>
        /// Runs the same stages in one call, without the slot counter or the null check on
        /// skinMesh.
        /// </summary>
        void RemovePartOfBody()
        {
            GetSkinnedMesh();
            CalcVertexsForRemove();
            SortVertexs();
            RemoveVertexes();

        }

        /// <summary>
        /// The new area copies this one's local position, rotation and scale under otherSkelet, so
        /// it sits at the same spot relative to the new skeleton. It starts its own trim from step
        /// 0.
        /// </summary>
        public void TryAttachToOtherSkelet(Transform otherSkelet)
        {
            GameObject newGameObject = new GameObject("areaRemoveMesh");
            newGameObject.transform.parent = otherSkelet;
            newGameObject.transform.localPosition = transform.localPosition;
            newGameObject.transform.localRotation = transform.localRotation;
            newGameObject.transform.localScale = transform.localScale;
            newGameObject.AddComponent<AreaForRemoveMeshPart>();
            newGameObject.GetComponent<AreaForRemoveMeshPart>().targetMeshName = targetMeshName;
        }
        /// <summary>
        /// Searches every skinned renderer under the parent, including this object's own subtree.
        /// If none matches, body and skinMesh keep whatever they held before.
        /// </summary>
        private void GetSkinnedMesh()
        {
            var skinMeshes = transform.parent.GetComponentsInChildren<SkinnedMeshRenderer>();
            for (int i = 0; i < skinMeshes.Length; i++)
            {
                if (skinMeshes[i].transform.name == targetMeshName)
                {
                    body = skinMeshes[i];
                    if (!_rememberedMeshes.ContainsKey(body) && body != null)
                    {
                        _rememberedMeshes.Add(body, Instantiate(body.sharedMesh));
                    }
                    skinMesh = skinMeshes[i];
                    break;
                }
            }
        }

        private SkinnedMeshRenderer skinMesh;
        private Vector3[] prevVertexes;
        private int[] vertexesForRemove;

        /// <summary>
        /// Each vertex is placed in the world through the renderer's parent transform, then brought
        /// into this object's local space. It is marked when all three coordinates lie within ±0.5,
        /// so this object's scale sets the cube size: (0.3, -0.2, 0.49) is removed, and (0.3, 0.6,
        /// 0) is kept.
        /// </summary>
        private void CalcVertexsForRemove()
        {
            List<int> vertexes = new List<int>();
            prevVertexes = skinMesh.sharedMesh.vertices;
            for (int i = 0; i < prevVertexes.Length; i++)
            {
                var curPos = transform.InverseTransformPoint(skinMesh.transform.parent.TransformPoint(prevVertexes[i]));
                const float boxSize = 0.5f;
                if (Mathf.Abs(curPos.x) < boxSize && Mathf.Abs(curPos.y) < boxSize && Mathf.Abs(curPos.z) < boxSize)
                {
                    vertexes.Add(i);
                }
            }
            vertexesForRemove = vertexes.ToArray();
        }

        /// <summary>
        /// Leaves the indices unique and in ascending order.
        /// </summary>
        private void SortVertexs()
        {
            List<int> vertexes = new List<int>();
            foreach (var vertexNum in vertexesForRemove)
                if (!vertexes.Contains(vertexNum))
                {
                    vertexes.Add(vertexNum);
                }
            vertexes.Sort();
            vertexesForRemove = vertexes.ToArray();
        }

        /// <summary>
        /// Packs the kept vertices in their original order and builds remap from old index to new
        /// index, or -1 for removed ones. For 5 vertices with 1 and 3 removed, remap is 0→0, 1→-1,
        /// 2→1, 3→-1, 4→2, and only 3 vertices remain.
        /// </summary>
        private void RemoveVertexes()
        {
            int[] triangles = skinMesh.sharedMesh.triangles;
            BoneWeight[] boneWeights = skinMesh.sharedMesh.boneWeights;
            Vector2[] uv = skinMesh.sharedMesh.uv;
            Vector2[] uv2 = skinMesh.sharedMesh.uv2;

            List<Vector3> newVertexesList = new List<Vector3>();

            Dictionary<int, int> remap = new Dictionary<int, int>();

            int j = 0;
            for (int i = 0; i < prevVertexes.Length; i++)
            {
                bool isKeptVertexe = true;
                foreach (var badVertexe in vertexesForRemove)
                {
                    if (i == badVertexe)
                    {
                        remap.Add(i, -1);
                        isKeptVertexe = false;
                        break;
                    }
                }
                if (!isKeptVertexe) continue;
                remap.Add(i, j);
                j++;
                newVertexesList.Add(prevVertexes[i]);
            }

            List<int> newTris = new List<int>();

            // A triangle is kept only when all three corners survive; any triangle touching a
            // removed vertex is dropped whole.
            for (int i = 0; i < triangles.Length - 2; i += 3)
            {
                int t0 = remap[triangles[i]];
                int t1 = remap[triangles[i + 1]];
                int t2 = remap[triangles[i + 2]];
                if (t0 >= 0 && t1 >= 0 && t2 >= 0)
                {
                    newTris.Add(t0);
                    newTris.Add(t1);
                    newTris.Add(t2);
                }
            }

            BoneWeight[] newBoneWeights = new BoneWeight[newVertexesList.Count];
            for (int i = 0; i < prevVertexes.Length; i++)
            {
                if (remap[i] >= 0)
                {
                    newBoneWeights[remap[i]] = boneWeights[i];
                }
            }

            Vector2[] newUv = new Vector2[newVertexesList.Count];
            for (int i = 0; i < prevVertexes.Length; i++)
            {
                if (remap[i] >= 0)
                {
                    newUv[remap[i]] = uv[i];
                }
            }
            Vector2[] newUv2 = new Vector2[newVertexesList.Count];
            // uv2 is copied only when the source mesh has one; otherwise newUv2 stays all zeros at
            // the new vertex count.
            if (uv2.Length > 0)
                for (int i = 0; i < prevVertexes.Length; i++)
                {
                    if (remap[i] >= 0)
                    {
                        newUv2[remap[i]] = uv2[i];
                    }
                }

            // Every new triangle index is below the new vertex count, which is never larger than
            // the old one, so these triangles are in range for both the old and the new vertex
            // array.
            skinMesh.sharedMesh.triangles = newTris.ToArray();
            skinMesh.sharedMesh.vertices = newVertexesList.ToArray();

            skinMesh.sharedMesh.triangles = newTris.ToArray();
            skinMesh.sharedMesh.boneWeights = newBoneWeights;
            skinMesh.sharedMesh.uv = newUv;
            skinMesh.sharedMesh.uv2 = newUv2;
            // Normals are rebuilt from the remaining triangles rather than copied from the source.
            skinMesh.sharedMesh.RecalculateNormals();
        }

    }
}
