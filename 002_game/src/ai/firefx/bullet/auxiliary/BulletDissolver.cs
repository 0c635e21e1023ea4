/*
 * Pushes a requested dissolve state onto a bullet's materials. Set stores the wanted keyword flag
 * and threshold, and each Tick compares it with the last applied state and writes only what
 * changed. The renderers and their materials are gathered lazily from the BulletRenderer's game
 * object and its children, the first time there is something to apply.
 */
using System;
using System.Collections.Generic;
using game.ai.firefx.interfaces;
using pure.entity.interfaces;
using pure.stateMachine.interfaces;
using pure.utils.material;
using pure.ticker;
using UnityEngine;

namespace game.ai.firefx.bullet.auxiliary {
  public class BulletDissolver : IAuxInternalTick {
    /// <summary>
    /// Tolerance for treating two thresholds as equal; a smaller difference is never pushed to the
    /// renderers.
    /// </summary>
    const float REFRESH = 1e-5f;

    struct shader_val {
      internal bool same(shader_val v) {
        return v.vis == vis && Math.Abs(v.val - val) < REFRESH;
      }

      internal bool vis;
      internal float val;
    }

    IBullet _bullet;
    shader_val _set;
    shader_val _current;
    List<Material> _materials;
    List<Renderer> _renderers;
    public void SetEntity(IEntity entity) {
      _bullet = entity as IBullet;
    }
    
    public void Enter() {
    }

    public void Tick(double now) {
      // Both states start as (false, 0), so nothing is applied until Set asks for something
      // different. If no BulletRenderer is attached yet, make_material leaves the lists null and
      // the next Tick retries.
      if (_set.same(_current)) return;
      make_material();
      if (_materials == null) return;
      if (_set.vis != _current.vis) {
        _materials.EnableKey(ShaderProperty.KDissolveOn, _set.vis);
        _current.vis = _set.vis;
      }

      if (Math.Abs(_set.val - _current.val) > REFRESH) {
        _renderers.SetFloat(ShaderProperty.DissolveThreshold, _set.val);
        _current.val = _set.val;
      }
    }

    void make_material() {
      if (_materials != null) return;
      var renderer = _bullet.GetAttach<BulletRenderer>();
      if (renderer == null) return;
      var gameObject = renderer.gameObject;
      _renderers = new List<Renderer>();
      gameObject.GetComponentsInChildren(_renderers);
      _materials = new List<Material>();
      foreach (var item in _renderers) {
        _materials.AddRange(item.materials);
      }
    }

    public void Set(bool ok, float val) {
      _set = new shader_val() {
        vis = ok,
        val = val
      };
    }

    public void Exit() {
    }
  }
}
