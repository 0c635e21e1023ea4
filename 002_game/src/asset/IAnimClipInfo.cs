/*
 * Describes an animation clip by clip name, file, integer key and a list of follow-up asset
 * pointers.
 */
using System.Collections.Generic;
using pure.assetdb;

namespace game.asset
{
    public interface IAnimClipInfo
    {
        string GetClipName();
        string GetFile();
        int GetAnimKey();
        IList<AssetPtr> GetFollows();
    }
}
