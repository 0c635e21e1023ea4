/*
 * Write-only target: implementers receive an object but expose no getter.
 */
using UnityEngine;

namespace game.ui
{

    public interface IAutoPosition
    {
        object target { set; }
    }
}
