/*
 * Loads the config asset, kept forever, and initialises it and its protocol version on a worker
 * thread while the coroutine waits.
 */
using System;
using System.Collections;
using pure.assetdb;
using pure.database.config;
using pure.utils.task;
using UnityEngine;

namespace game.entry.prepare
{
    class LoginNode_InitConfigData : GameTask
    {
        internal override IEnumerator Start()
        {
            var loader = AssetUtils.Load<ScriptableObject>(entity.configFile, AssetLife.KeepForever);
            while (!loader.isDone) yield return null;

            // A missing asset, an asset of another type or a destroyed object ends the task with
            // an exception.
            if (!(loader.asset is ConfigureData_Dll cgf) || !cgf)
            {
                throw new Exception("ConfigData lost, file: " + entity.configFile);
            }

            Exception error = null;
            ThreadSystem.Run(() =>
            {
                try
                {
                    cgf.Init();
                    cgf.protoVer.Init();
                }
                catch (Exception e)
                {
                    error = e;
                }
                // Set whether Init threw or not, so the wait loop ends in both cases; the captured
                // exception is rethrown below as the inner exception.
                isDone = true;
            });

            while (!isDone) yield return null;
            if (error != null)
            {
                throw new Exception("ConfigData init failed, file: " + entity.configFile, error);
            }
        }
    }
}
