/*
 * Limits an entity's sight for a timed buff and, for the host entity only, draws a matching fog on
 * the main camera. Sight is clamped through ISightModifer to the middle of the fog range. The
 * camera carries one fog_group that keeps a sight_mask fog component per range, each with a usage
 * count. Adding a new range switches off the camera's base fog and the other masks. Removing the
 * last user of a range turns another mask, or the base fog, back on.
 */
using game.mono.data;
using game.mono.mono;
using UnityEngine;
using game.manager;
using System;
using System.Collections.Generic;
using game.ai.entity;

namespace game.ai.auxliliary
{
    public class AuxBuff_SightMask : TimeoutAuxiliary, IAuxBuff, ISightModifer
    {
        public long buffId { get; private set; }

        private fog_group _group;
        private readonly Vector2 _range;
        private readonly float _sight;

        public AuxBuff_SightMask(long buffId, Vector2 range, double due)
        : base(due)
        {
            this.buffId = buffId;
            // Midpoint of the range: (10, 30) gives a sight of 20.
            _sight = (range.x + range.y) * 0.5f;
            _range = range;
        }

        private void add_mask()
        {
            // Only the host entity draws fog. For others _group stays null, so OnExit removes
            // nothing.
            if (!entity.isHost) return;

            var cam = SceneCenter.mainCamera;
            if (!cam) return;

            _group = cam.GetComponent<fog_group>();

            if (!_group)
            {
                _group = cam.gameObject.AddComponent<fog_group>();                
                _group.Init();                
            }

            _group.Add(_range);            
        }

        protected override void OnEnter()
        {
            add_mask();
        }

        protected override void OnExit()
        {
            if (_group)
            {
                _group.Remove(_range);
            }
            _group = null;
        }

        void ISightModifer.Modify(IModelEntity self, ref float sight)
        {
            // Never raises sight: with _sight at 20, an incoming 25 becomes 20 and 15 stays 15.
            sight = Math.Min(_sight, sight);
        }

        private class fog_group : MonoBehaviour
        {
            private Dictionary<int, sight_mask> _fogs = new Dictionary<int, sight_mask>();
            private FogSetting_Dll _base;

            internal void Init()
            {
                _base = GetComponent<FogSetting_Dll>();
            }

            internal void Add(Vector2 range)
            {
                // Equal ranges share one mask entry, counted by usage.
                var key = range.GetHashCode();
                sight_mask comp;
                if (_fogs.TryGetValue(key, out comp))
                {
                    comp.usage++;
                    comp.activate = true;
                }
                else
                {
                    comp = gameObject.AddComponent<sight_mask>();
                    comp.fogMin = range.x;
                    comp.fogMax = range.y;
                    if (_base)
                        comp.fogColor = _base.fogColor;
                    comp.method = FogSetting_Dll.Method.YAxis;
                    comp.usage++;

                    // Only the newest range's mask stays active: the base fog and every older mask
                    // are switched off.
                    if(_base)
                        _base.activate = false;

                    foreach (var item in _fogs)
                    {
                        item.Value.activate = false;
                    }
                    _fogs.Add(key, comp);
                }
            }

            internal void Remove(Vector2 range)
            {
                var key = range.GetHashCode();

                sight_mask comp;
                if(!_fogs.TryGetValue(key, out comp))
                    return;

                comp.usage--;
                if(comp.usage > 0)
                    return;

                _fogs.Remove(key);
                DestroyImmediate(comp);

                // Reactivates the first mask the dictionary enumeration yields, then returns so
                // the base fog stays off.
                if(_fogs.Count > 0)
                {
                    foreach (var item in _fogs)
                    {
                        item.Value.activate = true;
                        return;
                    }
                }
                if(_base)
                    _base.activate = true;
            }
        }

        private class sight_mask : FogSetting_Dll
        {
            internal int usage;
        }
    }
}
