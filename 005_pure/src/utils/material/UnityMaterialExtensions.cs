/*
 * Small extension helpers that push colors, keywords, render queues and per-renderer values onto
 * Unity materials and renderers. The material helpers change the shared Material objects directly.
 * The renderer helpers go through one static MaterialPropertyBlock instead, so the materials stay
 * unchanged. Keyword ids and property ids come from ShaderProperty, whose IntToKey turns an int
 * keyword into its string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace pure.utils.material
{
    /// <summary>
    /// 设置材质属性
    /// </summary>
    public static class UnityMaterialExtensions
    {
        // 设置材质颜色
        public static void SetColor(this Material mat, Color color)
        {
            // Unity's bool conversion is false both for null and for a destroyed Material, so both
            // return quietly.
            if (!mat)
            {
                return;
            }
            // _TintColor wins when the shader has both properties. Only one of the two is ever
            // written.
            if (mat.HasProperty(ShaderProperty.TintColor))
            {
                mat.SetColor(ShaderProperty.TintColor, color);
            }
            else if (mat.HasProperty(ShaderProperty.Color))
            {
                mat.SetColor(ShaderProperty.Color, color);
            }
        }
        /// <summary>
        /// Ids that IntToKey does not know, such as KBorderOff, are ignored without any error.
        /// </summary>
        public static void EnableKey(this IList<Material> list, int  key, bool value )
        {
            string st;
            if (ShaderProperty.IntToKey(key, out st))
            {
                EnableKey(list, st, value);
            }
        }
        public static void EnableKey(this IList<Material> list, string key, bool value )
        {
            // A null or empty list does nothing. Null or destroyed entries are skipped, so the
            // rest of the list still changes.
            if(list == null || list.Count == 0 )
            {
                return;
            }
            for (var i = 0; i < list.Count; i++ )
            {
                var mat = list[i];
                if (mat)
                {
                    if( value )
                    {
                        mat.EnableKeyword(key);
                    }else
                    {
                        mat.DisableKeyword(key);
                    }
                    
                }
            }
        }
        /// <summary>
        /// Every live material in the list gets the same queue value.
        /// </summary>
        public static void SetRenderQueue(this IList<Material> list, int  value )
        {
            if(list == null || list.Count ==0 )
            {
                return;
            }
            for( int i=0; i < list.Count; i++)
            {
                var mat = list[i];
                if( mat)
                {
                    mat.renderQueue = value;  
                }
            }
        }
    }
    /// <summary>
    /// 设置材质属性
    /// </summary>
    public static class UnityRenderExtentions
    {
        /// <summary>
        /// One block shared by every call. Each call first copies the renderer's current block into
        /// it, so values set earlier on that renderer are kept and only the given property changes.
        /// </summary>
        private readonly static MaterialPropertyBlock prop = new MaterialPropertyBlock();
        public static void SetColor(this IList<Renderer> renderers, int property, Color color)
        {
            // Unlike the material helpers, this does not check the list for null, and a null list
            // throws at renderers.Count.
            for(var i =0; i < renderers.Count; i++)
            {
                if (renderers[i])
                {
                    renderers[i].GetPropertyBlock(prop);
                    prop.SetColor(property, color);
                    renderers[i].SetPropertyBlock(prop);
                }
            }
        }
        public static void SetFloat(this IList<Renderer> renderers, int property, float val)
        {
            for (var i = 0; i < renderers.Count; i++)
            {
                if (renderers[i])
                {
                    renderers[i].GetPropertyBlock(prop);
                    prop.SetFloat(property, val);
                    renderers[i].SetPropertyBlock(prop);
                }
            }
        }
        public static void SetShadowCast(this IList<Renderer> renderers, UnityEngine.Rendering.ShadowCastingMode val)
        {
            for (var i = 0; i < renderers.Count; i++)
            {
                if (renderers[i])
                {
                    renderers[i].shadowCastingMode = val;
                }
            }
        }

        /// <summary>
        /// The renderer itself is not checked here. A null renderer throws on GetPropertyBlock.
        /// </summary>
        public static void SetColor(this Renderer renderer, int property, Color color)
        {
            renderer.GetPropertyBlock(prop);
            prop.SetColor(property, color);
            renderer.SetPropertyBlock(prop);
        }
        public static void SetFloat(this Renderer renderer, int property, float color)
        {
            renderer.GetPropertyBlock(prop);
            prop.SetFloat(property, color);
            renderer.SetPropertyBlock(prop);
        }
    }
}
