/*
 * Defines small enums for shader property kinds, renderer kinds and orientation modes, plus
 * Relation, a flags enum whose single bits combine, so Ally | Self is 5.
 */
using System;
using UnityEngine;

namespace game.ai.entity
{
    using pure.behavior;
    using pure.lua;
    using XLua;


    public enum ShaderPropertyType
    {
        Color = 0,

        Float = 1,

        Bool = 2,

    }

    public enum RendererType
    {

        Simple = 0,

        Complex = 1,

    }

    [LuaNameSpace]
    public enum OrientMode
    {

        None = 0,

        Orient2D = 1,

        Orient3D = 2

    }

    [Flags]
    [LuaNameSpace]
    public enum Relation
    {

        None = 0,

        Ally = 1,

        Enemy = 2,

        Self = 4,


    }

}
