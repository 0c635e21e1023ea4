/*
 * Shared enums and one interface for the asset database: where assets are stored, how long they
 * stay loaded, what kind they are, and flags for version comparison and dirty content. Several
 * enums give extra names that resolve to the same underlying value, so code comparing values
 * treats those names as one case. IFileAsset describes a stored file by id, hash, version, size,
 * storage place and path.
 */
using UnityEngine;

using pure.lua;
using System;
using pure.refactor.serialize;
using XLua;

namespace pure.assetdb
{
    public enum AssetReadMode
    {
        AssetDataBase = 0,
        AssetBundle = 1,
        /// <summary>
        /// AB equals AssetBundle (1), so either name yields the same value.
        /// </summary>
        AB = AssetBundle,
    }

    public enum AssetLife
    {
        RemoveImmediatorly,
        SceneLife = 10,
        KeepForever = 20,
        // the same lives under the names other code passes
        Scene = SceneLife,
        Session = SceneLife,
        Forever = KeepForever,
        Keep = KeepForever,
        GameReady = KeepForever,
    }

    public enum AssetLoadMethod
    {
        Load,
        Read,
    }

    public enum AssetStorge
    {
        Stream,
        Persist,
        Remote,
        Memory,
        // the same places under the names other code reads
        Asset = Stream,
        /// <summary>
        /// Every alias collapses to Stream (0) or Persist (1); Enum.ToString on such a value can
        /// return any of the names that share it.
        /// </summary>
        StreamingAssets = Stream,
        Resources = Stream,
        Resource = Stream,
        Persistentdata = Persist,
        Persistent = Persist,
    }

    public enum IconType
    {
        Image = 0,

        Movie
    }

    /// <summary>
    /// 比较版本的高级命令
    /// </summary>
    [Flags]
    [BlackList]
    public enum VersionHigher
    {
        /// <summary>
        /// Bit flags that combine with |; for example kStream | kApp is 1 + 8 = 9.
        /// </summary>
        kStream = 1 << 0,

        kRemote = 1 << 1,

        kHotfix = 1 << 2,

        kApp = 1 << 3,

        /// <summary>
        /// None and kNone are both 0, the empty flag set.
        /// </summary>
        None = 0,

        kNone = None,
    }

    [Flags]
    public enum BindMethod
    {
        Tree = 1 << 0,

        Machine = 1 << 1,
        
        Property = 1 << 2,

        Lua = 1 << 3,

        /// <summary>
        /// All is 1 + 2 + 4 + 8 = 15, every bind bit set.
        /// </summary>
        All = Tree | Machine | Property | Lua,
    }

    [Flags]
    [BlackList]
    public enum DirtyAsset
    {
        kLua = 1 << 0,

        kShader = 1 << 1,

        kLang = 1 << 2,

        kHotfix = 1 << 3,

        None = 0,
    }

    /// <summary>
    /// Values count up from 0 in declaration order, so Hotfix is 23; inserting a member shifts
    /// every later value, and AssetDecoder casts stored ints straight to this enum.
    /// </summary>
    public enum AssetType
    {
        Bundle = 0,

        Audio,

        Texture,

        Model,

        Material,

        Animation,

        Animator,

        Prefab,

        Scene,

        Shader,

        UnityAsset,

        Machine,

        Tree,

        Diagram,

        Lang,

        Sprite,

        Icon,

        Font,

        Video,

        Lua,

        RawVideo,

        Buffer,

        SpriteAtlas,

        Hotfix,

        // the same sheets under the names other code reads
        TreeData = Tree,

        flow_machine = Machine,

        MediaFile = Video,
    }

    public interface IFileAsset
    {
        string id { get; }
        pure.utils.mathTools.HashCode hashCode { get; set; }
        long version { get; set; }
        long fileSize { get; set; }
        AssetStorge storge { get; set; }
        string filePath { get; }
    }
}
