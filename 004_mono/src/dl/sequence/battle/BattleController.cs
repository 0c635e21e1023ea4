/*
 * Runs a scripted duel between two sequence-image characters on a UI canvas. Awake wraps the role
 * and monster images in Role records kept in static fields, Lua's StartBattle resets both sides,
 * and SetValue starts the fight loop. In each exchange one side runs to the other, attacks for
 * random damage with fly text and a hit effect, and runs back. A static end flag, set when either
 * hp reaches zero, ends the loop and makes later moves and attacks return at once.
 */
using System.Collections;
using System.Collections.Generic;
using dl.mono.ui;
using dl.sequence.scene;
using dl.sequence.ui;
using mono.ui.controls;
using pure.assetdb;
using pure.lua;
using pure.ui;
using pure.utils.animation;
using pure.utils.debug;
using pure.utils.memory;
using pure.utils.task;
using pure.utils.tween;
using pure.utils.tween.extension;
using UnityEngine;
using XLua;

namespace dl.sequence.battle
{
    using System;

    [LuaCallCSharp]
    [LuaNameSpace]
    public class BattleController : MonoBehaviour, IValueField<bool>
    {
        public SeqImage role;
        public SeqImage monster;

        /// <summary>
        /// Static, so shared by all instances; each Awake overwrites them, and the static
        /// StartBattle needs them set first.
        /// </summary>
        private static Role _role;
        private static Role _monster;
        private static bool _isBattleEnd;
        
        /// <summary>
        /// Shows value as text on a pooled prefab copy under target and returns it to the pool
        /// after about one second; a missing prefab is logged and nothing shows.
        /// </summary>
        IEnumerator load_flytext(string prefab, Transform target, int value)
        {
            PrefabLoader loader = new PrefabLoader();
            IEnumerator e = loader.Load(prefab);
            while (e.MoveNext())
                yield return null;
            if (!loader.prefab)
            { 
                GlobalLogger.Error($"{prefab}.prefab lost");
                yield break;
            }

            GameObject _go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
            _go.transform.SetParent(target, false);
            GameObjectUtils.SetActive(_go, true);
            IValueField<string> tf = _go.GetComponentInChildren<IValueField<string>>();
            tf?.SetValue(value.ToString());
            float startTime = Time.time;
            while (Time.time - startTime <= 1)
            {
                yield return null;
            }
            GameObjectPool.Back(_go);
        }
        /// <summary>
        /// Like load_flytext, but keeps the copy until its movie clip stops playing or is
        /// destroyed; the int field is reset to 0 before activation.
        /// </summary>
        IEnumerator load_flyeffect(string prefab, Transform target)
        {
            PrefabLoader loader = new PrefabLoader();
            IEnumerator e = loader.Load(prefab);
            while (e.MoveNext())
                yield return null;
            if (!loader.prefab)
            { 
                GlobalLogger.Error($"{prefab}.prefab lost");
                yield break;
            }

            GameObject _go = GameObjectPool.Get(loader.prefab, LifeMode.SceneLife);
            _go.transform.SetParent(target, false);
            IValueField<int> tf = _go.GetComponentInChildren<IValueField<int>>();
            tf?.SetValue(0);
            GameObjectUtils.SetActive(_go, true);
            PMovieClip_Dll mc = _go.GetComponentInChildren<PMovieClip_Dll>();
            mc.Play();
            while (mc && mc.playing)
                yield return null;
            GameObjectPool.Back(_go);
        }

        void Awake()
        {
            _role = new Role(role);
            _monster = new Role(monster);
        }
        [LuaNameSpace]
        public static void StartBattle()
        {
            reset();
        }

        /// <summary>
        /// Setting hp to hpMax also refills the bars through the hp setter; the end flag is cleared
        /// last.
        /// </summary>
        static void reset()
        {
            _role.hp = _role.hpMax;
            _role.transform.anchoredPosition = _role.startPos;
            _role.body.SetAnimator(AnimatorType.IsDead, 0);
            _monster.hp = _monster.hpMax;
            _monster.transform.anchoredPosition = _monster.startPos;
            _monster.body.SetAnimator(AnimatorType.IsDead, 0);
            _isBattleEnd = false;
        }

        /// <summary>
        /// Heading measured clockwise from straight up: a target to the right gives 90, below 180,
        /// to the left 270.
        /// </summary>
        void look_at(Role me, Vector2 target)
        {
            if (_isBattleEnd)
                return;
            Vector2 dir = Vector2.zero - me.transform.anchoredPosition + target;
            float angle = Vector2.Angle(Vector2.up, Vector2.zero - me.transform.anchoredPosition + target);
            angle = dir.x < 0 ? 360 - angle : angle;
            me.body.orientation = angle;
        }
        /// <summary>
        /// Faces the target, plays the running state while the tween moves over time seconds, and
        /// waits until it stops; does nothing once the battle has ended.
        /// </summary>
        IEnumerator go_to(Role me, Vector2 target, float time = 0.3f)
        {
            if (_isBattleEnd)
                yield break;
            look_at(me, target);
            me.body.SetAnimator(AnimatorType.IsRunning, 1);
            TweenLite<Vector2> _tween = me.transform.TweenMoveTo(target)
                .SetDuration(time)
                .Play();
            while (_tween.state != TweenState.STOPPED)
            {
                yield return null;
            }
            me.body.SetAnimator(AnimatorType.IsRunning, 0);
        }

        /// <summary>
        /// Waits one frame after starting the attack state before reading the controller. Waits
        /// come from the clip length, frames divided by frame rate: 12 frames at 24 fps give 0.5 s,
        /// so damage lands at about 0.33 s and the coroutine ends at 0.5 s.
        /// </summary>
        IEnumerator attack(Role me, Role target)
        {
            if (_isBattleEnd)
                yield break;
            me.body.SetAnimator(AnimatorType.GetHash("SkillAttack1"), 1);
            yield return null;
            SeqAnimatorController te = me.transform.GetComponentInChildren<SeqImageRenderer>().GetController();
            int totalCount = te.state.GetDirection(te.direction).frames.Length;
            float time = (float)totalCount/te.state.frameRate;
            yield return new WaitForSeconds(time * 2/3.0f);
            System.Random random = new System.Random();
            // Drawn from 1 up to but not including attack, so 1 to 49 for attack 50; the fly text
            // shows it negated.
            int value = random.Next(1, (int)me.attack);
            target.hp -= value;
            StartCoroutine(load_flytext("FlyText_0", target.transform.Find("pos/flytext"), -value));
            StartCoroutine(load_flyeffect("FlyEffect_Hit", target.transform.Find("pos/hit")));
            yield return new WaitForSeconds(time * 1/3.0f);
        }

        /// <summary>
        /// Both sides first move to their default spots together, then a one-second pause. Each
        /// pass is one exchange, role first; the end flag is read only at the top, but once set,
        /// the pass's moves and attacks return at once and only its pauses remain.
        /// </summary>
        IEnumerator fight()
        {
            StartCoroutine(go_to(_role, _role.defaultPos, 0.3f));
            StartCoroutine(go_to(_monster, _monster.defaultPos, 0.3f));
            yield return new WaitForSeconds(1.0f);
            while (!_isBattleEnd)
            {
                yield return StartCoroutine(go_to(_role, _monster.hitPos, 0.3f));
                yield return StartCoroutine(attack(_role, _monster));
                yield return StartCoroutine(go_to(_role, _role.defaultPos, 0.3f));
                look_at(_role, _monster.defaultPos);
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(go_to(_monster, _role.hitPos, 0.3f));
                yield return StartCoroutine(attack(_monster, _role));
                yield return StartCoroutine(go_to(_monster, _monster.defaultPos, 0.3f));
                look_at(_monster, _role.defaultPos);
                yield return new WaitForSeconds(0.5f);
            }
        }
        /// <summary>
        /// The value is ignored; each call starts its own fight coroutine.
        /// </summary>
        public void SetValue(bool val)
        {
            StartCoroutine(fight());
        }

        public bool GetValue()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Per-side state derived from the image's anchored position. A side with x below 0 gets
        /// its start spot down-left and hit spot up-right; the other side gets the mirror. At
        /// (-300, -100): start (-524, -258), hit (-231, -53).
        /// </summary>
        class Role
        {
            public RectTransform transform;
            public Vector2 startPos;
            public Vector2 defaultPos;
            public Vector2 hitPos;
            public SeqImage body;

            float _hp;

            public float hp
            {
                get => _hp;
                // Clamps at zero and sends hp/hpMax to the bar, 40 of 100 giving 0.4; at zero it
                // plays death and sets the shared end flag.
                set
                {
                    _hp = value <= 0 ? 0f : value;
                    hpBar.GetComponent<IValueField<float>>()?.SetValue(_hp/hpMax);
                    if (_hp <= 0f)
                    {
                        body.SetAnimator(AnimatorType.IsDead, 1f);
                        _isBattleEnd = true;
                    }
                }
            }
            
            public float hpMax;
            public float attack;
            public UIBar hpBar;

            public Role(SeqImage seq)
            {
                transform = seq.GetComponent<RectTransform>();
                startPos = transform.anchoredPosition.x < 0
                    ? transform.anchoredPosition - new Vector2(224, 158)
                    : transform.anchoredPosition + new Vector2(224, 158);
                hitPos = transform.anchoredPosition.x < 0
                    ? transform.anchoredPosition + new Vector2(69, 47)
                    : transform.anchoredPosition - new Vector2(69, 47);
                defaultPos = transform.anchoredPosition;
                body = seq;
                hpBar = seq.GetComponentInChildren<UIBar>();
                // hpMax gets 100 before the hp setter runs, so the bar receives 1 rather than a
                // division by zero.
                hp = hpMax = 100;
                attack = 50;
            }
        }
    }
}
