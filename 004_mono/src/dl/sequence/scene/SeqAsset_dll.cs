/*
 * Holds a sequence's data: states, parameter definitions, material, offsets and segment counts. It
 * also picks the active state from a parameter table. Search is called by the controller with its
 * own slot map and consumes trigger parameters as a side effect. SeqFrame turns one frame
 * rectangle into quad geometry. It appends to caller-owned lists passed through a SeqFrameContext
 * and applies UV flipping, scale and pixel offset.
 */
using System;
using System.Collections.Generic;
using pure.database.structure;
using pure.utils.animation;
using UnityEngine.Rendering;
using UnityEngine;
using game.ai.entity;

namespace dl.sequence.scene
{
    public abstract class SeqAsset_Dll : ScriptableObject
    {
        public SeqState[] states = new SeqState[0];

        public Material material;

        public bool dynamicMaterial = true;

        public SeqParameter[] parameters = new SeqParameter[0];

        public Vector2Int flyOffset;

        public Vector2Int uiOffset;

        public Vector2Int segment = new Vector2Int(1, 1);

        public SeqState GetState(string anim)
        {
            // The name is hashed with AnimatorType.GetHash, so it must match the hash stored on
            // the state.
            return GetState(AnimatorType.GetHash(anim));
        }

        public SeqState GetState(int hash)
        {
            foreach (var state in states)
            {
                if (state.hash == hash)
                    return state;
            }

            return null;
        }

        /// <summary>
        /// Returns the first state in array order whose Match accepts the map. If none matches it
        /// falls back to states[0], so it returns null only for an empty state list.
        /// </summary>
        public SeqState Search(HashMap<int, AnimCollection.Slot> map)
        {
            if (states == null || states.Length == 0)
                return null;
            var st = states[0];
            foreach (var t in states)
            {
                if (t.Match(map))
                {
                    st = t;
                    break;
                }
            }

            //reset
            for (int i = 0; i < map.Count; i++)
            {
                map.Get(i,out var k,out var v);
                // Only trigger slots are cleared, value and counter both set to 0, so a trigger
                // affects one search; other parameters keep their values.
                if(v.type!= AnimatorControllerParameterType.Trigger)
                    continue;
                v.frame = 0;
                v.value = 0;
                map[k] = v;
            }
            return st;
        }


        protected void OnDestroy()
        {
            foreach (var st in states)
            {
                st.Destory();
            }
        }
    }

    /// <summary>
    /// Carries texture size, flip, scale and segment count into Generator. The four lists belong to
    /// the caller and are appended to, not cleared.
    /// </summary>
    public struct SeqFrameContext
    {
        public int texW;
        public int texH;

        public List<Vector3> vertics;
        public List<Vector2> uvs;
        public List<int> indics;
        public List<Color> colors;
        public bool flip;
        public float scale;
        public Vector2Int seg;

        public SeqFrameContext(int w, int h)
        {
            this.texW = w;
            this.texH = h;
            uvs = null;
            vertics = null;
            indics = null;
            colors = null;
            flip = false;
            scale = 1;
            seg = new Vector2Int(1, 1);
        }
    }

    [System.Serializable]
    public struct SeqFrame
    {
        public Rect rect;
        public int zorder;
        public Vector2Int offset;
        public static int[] Indics = { 0, 2, 1, 0, 3, 2 };

        public static Color[] Colors =
        {
            Color.white, Color.white, Color.white, Color.white
        };

        public static Vector3[] Normals =
        {
            Vector3.back, Vector3.back, Vector3.back, Vector3.back
        };


        public void Generator(ref SeqFrameContext ctx)
        {
            // UVs are the pixel rect divided by texture size. For example, x 32 and width 32 on a
            // 128-wide texture give u 0.25 to 0.5; flip swaps them to 0.5 to 0.25, mirroring the
            // image horizontally.
            var uv = new Vector4(rect.x / ctx.texW, rect.y / ctx.texH, rect.xMax / ctx.texW, rect.yMax / ctx.texH);

            if (ctx.flip)
            {
                uv.x = rect.xMax / ctx.texW;
                uv.z = rect.x / ctx.texW;
            }

            pure.utils.mesh.QuadGenerator.Generator(new Vector4(0, 0, rect.width, rect.height), uv, ctx.vertics,
                ctx.uvs, ctx.indics, ctx.seg, 0);

            // Vertices are scaled first, then shifted by the scaled offset, so the result is (v +
            // offset) * scale. Offset (4, -2) at scale 2 moves the quad by (8, -4). A white color
            // is appended for each vertex visited.
            var shift = new Vector3(offset.x * ctx.scale, offset.y * ctx.scale, 0);
            for (int i = 0; i < ctx.vertics.Count; i++)
            {
                ctx.vertics[i] *= ctx.scale;
                ctx.vertics[i] += shift;
                ctx.colors.Add(Color.white);
            }
        }
    }
}
