/*
 * Builds a combined character model under container with an avatar combiner and a bone combiner,
 * then plays one of the serialized PortraitSkill_Dll actions on it. Model changes arrive through
 * ChangeRenderer or the mainBone and avatars setters and are recorded as invalidation flags. Draw
 * turns those flags into a build coroutine that rebuilds the avatar, then the bones, then
 * reapplies the stored animator values. A skill starts only on a finished model, and an avatar
 * rebuild restarts the skill that was playing. OnEnable must run before ChangeRenderer, because
 * only OnEnable creates the combiners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using game.ai.entity;
using game.ai.entity.avatar;
using game.mono.avatar;
using game.ui;
using pure.database.structure;
using pure.scene.asset;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using UnityEngine;
using XLua;
using Object = UnityEngine.Object;

namespace game.mono.mono
{
    public abstract class CombineModelPreview_Dll:AssetBehaviorCore
    {
        [SerializeField]
        private AvatarData _mainBone = new AvatarData();

        [SerializeField]
        private AvatarData[] _avatars = new AvatarData[0];

        [SerializeField]
        private PortraitSkill_Dll[] _skills = new PortraitSkill_Dll[0];

        /// <summary>
        /// Index last requested through Play, with -1 meaning none. It can hold an out-of-range
        /// index while _current is null.
        /// </summary>
        [SerializeField]
        private int _currentIndex = -1;

        public  ISpaceSkillListener skillListener { get; set; }

        /// <summary>
        /// The built model, parented under container. While it is a Unity null, no skill can start.
        /// </summary>
        private GameObject _runtime;

        private Coroutine _building;
        
        private AvatarCombiner _avatar;
        private BoneCombiner _bone;

        private PortraitSkill_Dll _current;
        
        public AvatarData mainBone
        {
            get { return _mainBone; }
            set
            {
                _mainBone = value;
                Invalidate(InvalidateType.Prefab);
            }
        }

        public AvatarData[] avatars
        {
            get { return _avatars; }
            set
            {
                _avatars = value;
                Invalidate(InvalidateType.Prefab);
            }
        }

        private void fetch_avatar()
        {
            if (_avatar == null)
            {
                _avatar = new AvatarCombiner(container);
            }
        }

        private void fetch_bone()
        {
            if (_bone == null)
            {
                _bone = new BoneCombiner(container);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            fetch_avatar();
            fetch_bone();
            _avatar.OnEnable();
            _bone.OnEnable();
        }

        /// <summary>
        /// Animator parameter values keyed by id. They are reapplied to the model's Animator by
        /// every build that has State dirty, and they are cleared on disable.
        /// </summary>
        private readonly Dictionary<int, float> _animator=new Dictionary<int, float>();

        private void set_animator(int anim,float val)
        {
            float prev;
            // Storing an unchanged value returns early, so no redraw is scheduled. For example,
            // setting id 5 to 1.0 twice invalidates State only once.
            if(_animator.TryGetValue(anim,out prev)&&prev.Equals(val))return;
            if (_animator.ContainsKey(anim))
            {
                _animator[anim] = val;
            }
            else
            {
                _animator.Add(anim,val);
            }

            Invalidate(InvalidateType.State);
        }
        
        /// <summary>
        /// Routes each slot by rdisplay. DisplayAnimation only records an animator value; main,
        /// bone and aux slots go to the matching combiner, which reports whether anything changed.
        /// </summary>
        public void ChangeRenderer(RenderSlot[] slots)
        {
            var update = false;
            foreach (var slot in slots)
            {
                var prefab = slot;
                if (prefab.rdisplay == RenderDisplay.DisplayAnimation)
                {
                    set_animator(prefab.bone,prefab.prefab.m3);
                }else if ((prefab.rdisplay & (RenderDisplay.DisplayBone | RenderDisplay.DisplayAux | RenderDisplay.DisplayMain)) != 0)
                {
                    // Each term tests rdisplay for one exact value, so a slot reaches at most one
                    // combiner, and a slot that carries several flags reaches none.
                    var change = prefab.rdisplay == RenderDisplay.DisplayMain && _avatar.ChangeModel(prefab) ||
                                 prefab.rdisplay == RenderDisplay.DisplayBone && _bone.Change(prefab.bone,prefab) ||
                                 prefab.rdisplay == RenderDisplay.DisplayAux && _avatar.ChangeAuxilary(prefab.bone,prefab);

                    if (change)
                    {
                        update = true;
                    }
                }
            }

            // Any real model change schedules a Prefab rebuild and stops the playing skill through
            // Play(-1).
            if (update)
            {
                Invalidate(InvalidateType.Prefab);
                Play(-1);
            }
        }

        public void ChangeRenderer(LuaTable tb)
        {
            // A null table is treated as an empty slot list, which changes nothing.
            ChangeRenderer(tb != null?tb.Cast<RenderSlot[]>():ZeroBuffer<RenderSlot>.Buffer);
        }

        public bool disableOnlastSkillFinish
        {
            get { return _disableOnLastSkillFinished; }
            set { _disableOnLastSkillFinished = value; }
        }

        [SerializeField] private bool _disableOnLastSkillFinished;

        public void Play()
        {
            Play(0);
        }

        /// <summary>
        /// Requesting the index that is already current is ignored, so calling Play(2) twice does
        /// not restart skill 2. Any other index stops the current skill first, and -1 or an
        /// out-of-range index only stops it.
        /// </summary>
        public void Play(int index)
        {
            if (index == _currentIndex)return;
            remove_action();
            _currentIndex = index;
            _current = index>=0 && index<_skills.Length?_skills[index]:null;
            play_action();
        }

        public void SetFxAt(int index, string fx)
        {
            var skl = index>=0 && index<_skills.Length?_skills[index]:null;
            if(skl && skl != null)skl.firefx = fx;
        }

        /// <summary>
        /// True once a model exists and no Prefab rebuild is pending. A skill requested before that
        /// is remembered but not started.
        /// </summary>
        private bool playable
        {
            get
            {
                if (_mainBone == null)return false;
                return _runtime && !IsInvalidate(InvalidateType.Prefab);
            }
        }
        
        protected override void Draw()
        {
            // A Prefab change implies remeshing and reapplying state. callLater is false because
            // only the flags are needed here.
            if (IsInvalidate(InvalidateType.Prefab))
            {
                Invalidate(InvalidateType.Mesh, false);
                Invalidate(InvalidateType.State,false);
            }
            
            // Combine starts a build; Hidden reaches this point because the step above sets
            // Combine along with it.
            if (IsInvalidate(InvalidateType.Mesh))
            {
                // A full build first stops any build still running, through _building.
                draw_style();
            }
            // Act alone applies the animator values at once, without stopping a build in progress.
            else if (IsInvalidate(InvalidateType.State))
            {
                // With only State dirty, the coroutine has nothing to rebuild and never yields, so
                // StartCoroutine applies the animator values and finishes at once. This coroutine
                // is not stored in _building.
                build_process();
            }
        }

        private void draw_style()
        {
            if (_building != null) StopCoroutine(_building);
            _building = build_process();
        }

        private Coroutine build_process()
        {
            // The dirty flags are read once at the start, so the running coroutine does not see
            // later changes.
            var co = build_process(IsInvalidate(InvalidateType.Prefab),IsInvalidate(InvalidateType.Mesh),IsInvalidate(InvalidateType.State));
            return StartCoroutine(co);
        }

        private IEnumerator build_process(bool rebuildAvatar,bool rebuildBone,bool update_anim)
        {
            if (_mainBone == null)yield break;
            // Captured before internal_clear resets the index, so the skill that was playing when
            // the build began is restarted at the end.
            var prev = _currentIndex;
            if (rebuildAvatar)
            {
                internal_clear();
                IEnumerator build = _avatar.DrawModel();
                while (build.MoveNext())yield return null;
                if(!_avatar.success)yield break;
                _runtime = _avatar.model;

                if (!_runtime)
                {
                    GlobalLogger.Error(string.Format("{0} Combine Error",GameObjectUtils.GetFullPath(transform, null)));
                    yield break;
                }
            
                var rt = _runtime.transform;
                rt.SetParent(container,false);
                rt.localPosition = Vector3.zero;
                rt.localScale = Vector3.one;
                rt.localRotation = Quaternion.identity;
                GameObjectUtils.SetActive(_runtime, true);
            }

            if (rebuildBone)
            {
                var move = _bone.DrawModel();
                while (move.MoveNext())yield return null;
                if (!_bone.success)yield break;
            }
            
            if(!_runtime)yield break;

            if (update_anim)
            {
                var anim = _runtime.GetComponentInChildren<Animator>();
                // Values are applied only to an active and enabled Animator; otherwise they stay
                // stored for the next State pass.
                if (anim && anim.isActiveAndEnabled)
                {
                    foreach (var kv in _animator)
                    {
                        anim.SetParameter(kv.Key,kv.Value);    
                    }
                }
            }
            
            // Play skips when prev equals the current index, so a skill is restarted here only
            // after an avatar rebuild has cleared it.
            if (prev != -1)
            {
                Play(prev);    
            }
        }

        private void play_action()
        {
            // The listener is added before StartAction, so a completion raised during StartAction
            // is still received.
            if (_current && playable)
            {
                _current.onComplete.AddListener(on_action_complete);
                _current.StartAction(_runtime,container);
            }
        }

        private void remove_action()
        {
            if (_current)
            {
                _current.onComplete.RemoveListener(on_action_complete);
                _current.StopAction();
                _current = null;
                _currentIndex = -1;
            }
        }

        /// <summary>
        /// Completion clears the current skill without calling StopAction. With
        /// _disableOnLastSkillFinished set, finishing the last skill deactivates the object; for
        /// example, index 2 of 3 skills does so.
        /// </summary>
        private void on_action_complete()
        {
            _current.onComplete.RemoveListener(on_action_complete);
            if (skillListener != null)skillListener.onComplete();
            var finished = _currentIndex;
            _currentIndex = -1;
            _current = null;
            if (_disableOnLastSkillFinished && finished == _skills.Length - 1)
            {
                GameObjectUtils.SetActive(gameObject, false);
            }
        }
        
        private void internal_clear()
        {
            remove_action();
            _runtime = null;
            _currentIndex = -1;
        }

        protected override void ClearChildren()
        {
            _avatar.Clear();
            internal_clear();
            base.ClearChildren();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            _avatar.OnDisable();
            _bone.OnDisable();
            // Stored animator values are dropped, so after re-enabling only values that are set
            // again get applied.
            _animator.Clear();
        }
    }
}
