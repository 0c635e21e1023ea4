/*
 * Reveals fog of war around a moving entity. Each tick, when the entity's position has changed, it
 * is converted to a fog map cell. An explore call is issued only when that cell differs from the
 * last explored one, or on the first move. A single field data object is created in SetEntity,
 * reused by every explore call and released in Exit, so nothing is explored before SetEntity or
 * after Exit.
 */
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.ticker;
using game.mono.fow;
using game.physic;
using UnityEngine;

namespace game.ai.auxliliary
{
    public class Aux_FogExplorer:IAuxInternalTick
    {
        private IMovable _entity;
        private Vector3 _prev;
        private FowFieldData _data;
        private readonly float     _detectRadius;
        private bool _inited;
        private FowMapPos _fowMapPos;
        public Aux_FogExplorer(float radius)
        {
            _detectRadius = radius;
        }

        void IAuxiliary.SetEntity(IEntity entity)
        {
            _entity = (IMovable) entity;
            _data   = new FowFieldData(_entity.position,_detectRadius);
        }

        void IAuxiliary.Enter()
        {
        }

        void ITicker.Tick(double now)
        {
            // A non-positive radius, or data that was never created or has been released, turns
            // exploring off.
            if (_detectRadius<=0 || _data==null) return;
            Vector3 pos = _entity.position;
            if (pos!=_prev)
            {
                _prev      = pos;
                var locate = FowEffect_Dll.WorldPositionToFOW(pos);
                // _inited covers the first move: _fowMapPos starts at its default cell, so a first
                // position in that same cell must not count as already explored.
                bool hit  = locate.x == _fowMapPos.x && _fowMapPos.y == locate.y;
                bool done = hit && _inited;
                if (!done)
                {
                    _fowMapPos = locate;
                    _inited    = true;
                    _data.position = pos;
                    _data.radius   = _detectRadius;
                    FowEffect_Dll.Explore(_data);
                }
            }    
        }

        void IAuxiliary.Exit()
        {
            if (_data!=null)
            {
                FowEffect_Dll.ReleaseFOWFieldData(_data);
            }
            _data = null;
        }
    }
}
