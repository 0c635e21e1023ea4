/*
 * Base for the rotation tasks, exposing as ctx the GameRotator that Rotate stores on entity.rotCtx
 * while they run.
 */
using game.entry.compatible;
using pure.assetdb;
using pure.net.http;
using pure.utils.debug;
using pure.utils.task;
using UnityEngine;

namespace game.entry
{
    abstract class GameRotateTask:GameTask
    {
        protected GameRotator ctx
        {
            get { return entity.rotCtx; }
        }
    }
}
