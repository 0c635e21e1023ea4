/*
 * Shows an ILightShield as a pooled scene object that follows the shield's position and yaw every
 * tick. The prefab, dead prefab and dead time are read from a Lua table. When the shield's mode
 * turns to Dead, the live object is swapped for the dead prefab, and once deadTime has passed the
 * shield is asked to dispose. SetEntity must run before Enter and Tick, since both read _shield.
 */
using pure.assetdb;
using pure.entity.interfaces;
using pure.scene.asset;
using pure.stateMachine.interfaces;
using pure.ticker;
using pure.utils.memory;
using System;
using UnityEngine;
using XLua;
using ActionMode = game.mono.data.ActionMode;

namespace game.ai.entity
{
    public class AuxShield_Renderer : IAuxInternalTick
    {
        ILightShield _shield;

        GameObject _go;
        Vector3 _position;
        float _rotate;
        double _deadBegin;
        ActionMode _mode;

        readonly string _prefab;
        readonly string _deadPrefab;
        readonly float _deadTime;

        public AuxShield_Renderer(LuaTable setting)
        {
            _prefab = setting.Get<string>("prefab");
            _deadPrefab = setting.Get<string>("deadPrefab");
            _deadTime = setting.Get<float>("deadTime");
        }

        public void SetEntity(IEntity entity)
        {
            _shield = entity as ILightShield;
        }

        public void Enter()
        {
            change(_prefab);
        }


        /// <summary>
        /// Returns the current object to the pool first, so only one instance is held at a time.
        /// The asset is read synchronously; if it yields no prefab, _go ends up null and later
        /// position updates do nothing.
        /// </summary>
        void change(string asset)
        {
            // 归还原有
            if (_go)
                GameObjectPool.Back(_go);

            var loader = new PrefabLoader();
            loader.Read(asset, AssetLife.SceneLife);
            GameObject go = loader.prefab;
            if (go)
            {
                _go = GameObjectPool.Get(go, LifeMode.SceneLife);
                GameObjectUtils.SetActive(_go, true);

                // Forced so a freshly pooled object is placed even when the shield has not moved
                // since the cached position.
                update_position(true);

                FxBulletPrefab_Dll fx = _go.GetComponent<FxBulletPrefab_Dll>();
                if (fx)
                    fx.Play();
            }
            else
                _go = null;
        }

        /// <summary>
        /// Acts only on a change of mode. Entering Dead records the start time that Tick measures
        /// deadTime from, and swaps in the dead prefab.
        /// </summary>
        void update_mode(double now)
        {
            ActionMode mode = _shield.mode;

            if (mode == _mode)
                return;
            _mode = mode;
            if (_mode == ActionMode.Dead)
            {
                _deadBegin = now;
                change(_deadPrefab);
            }
        }

        void update_position(bool force)
        {
            if (!_go)
                return;
            Vector3 pos = _shield.position;
            if (force || _shield.position != _position)
            {
                _go.transform.position = pos;
                _position = pos;
            }
            float rot = _shield.orientation;
            // The small threshold, in degrees, skips rotation writes for float drift; only yaw is
            // applied.
            if (force || Math.Abs(_shield.orientation - _rotate) > 0.001f)
            {
                _rotate = rot;
                _go.transform.rotation = Quaternion.Euler(0f, rot, 0f);
            }
        }

        public void Tick(double now)
        {
            update_mode(now);
            update_position(false);

            // Example: with deadTime 0.5 and death at now 10, disposal is requested on each tick
            // once now exceeds 10.5.
            if (_mode == ActionMode.Dead && now - _deadBegin > _deadTime)
            {
                _shield.MarkWillDispose();
            }
        }

        public void Exit()
        {
            if (_go)
                GameObjectPool.Back(_go);
            _go = null;
        }

    }
}
