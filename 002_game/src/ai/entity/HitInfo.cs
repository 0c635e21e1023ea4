// ReSharper disable InconsistentNaming

namespace game.ai.entity
{
    using System;

    using entity.handler;
    using entity.handler.dnf;
    using entity.handler.punch;
    using physic;
    using pure.utils.mathTools;
    using pure.utils.tween;
    using UnityEngine;

    using lua;

    /// <summary>
    ///     <para>
    ///         角色挨打的信息
    ///     </para>
    /// </summary>
    public class HitInfo
    {
        /// <summary>
        /// Number of direction buckets for GetDirMode; with 2 the result is 0 or 1.
        /// </summary>
        private const   int                        MAX_ANGLE = 2;
        public          Vector3                    velocity;
        public          PunchPower                 power;
        public          float                      ignoreAnimInterval;


        public HitSource source { get; private set; }

        /// <summary>
        ///     是否致死
        /// </summary>
        public bool deadly { get; private set; }

        /// <summary>
        ///     是否可打断
        /// </summary>
        public bool breakable => distance < 1;

        /// <summary>
        ///     是谁攻击我
        /// </summary>
        public IModelEntity attacker { get; private set; }

        /// <summary>
        ///     如果是击飞，打飞的距离
        /// </summary>
        public float distance { get; private set; }

        /// <summary>
        ///     波及也中撞墙了吗
        /// </summary>
        public bool collideWall { get; private set; }

        public int colliderLayerOffset { get; private set; }

        /// <summary>
        /// -1 means no collision buff. set_moveinfo keeps the first value other than -1, but the
        /// Dnf branch of SetPush overwrites it.
        /// </summary>
        public int collideBuffId { get; private set; } = -1;

        /// <summary>
        ///     如果是摇摆，被打次数决定摇摆表现，保存，播放时随机
        /// </summary>
        public float stun { get; private set; }

        public float stunFly { get; private set; }

        /// <summary>
        /// Stays 1 unless SetStunSpeed is called, which clamps it to the range 0.1 to 1.
        /// </summary>
        public float stunSpeed { get; private set; } = 1f;
        /// <summary>
        /// 如果击飞的话，持续时间
        /// </summary>
        public float moveDuration { get; private set; }

        /// <summary>
        ///     击飞的初始点
        /// </summary>
        public Vector3 moveBegin { get; private set; }

        /// <summary>
        ///     击飞的结束点
        /// </summary>
        public Vector3 moveEnd { get; private set; }

        /// <summary>
        ///     击飞的缓动
        /// </summary>
        public EaseType moveEase { get; private set; }

        /// <summary>
        ///     挨打的类型，决定使用什么类型的 HitHandle
        /// </summary>
        public HitInfoType infoType { get; private set; }


        public HitInfo SetAttacker(IModelEntity value)
        {
            this.attacker = value;
            return this;
        }


        public HitInfo SetSelf(IModelEntity value)
        {
            this._self = value;
            return this;
        }


        /// <summary>
        /// For Dnf hits only the length and buff are stored and no path is computed. SetInfoType
        /// must be called before this for that branch to apply.
        /// </summary>
        public HitInfo SetPush(float length, int buff)
        {
            if (this.infoType == HitInfoType.Dnf)
            {
                this.distance     = length;
                this.collideBuffId = buff;
                return this;
            }

            this.set_moveinfo(length, buff, true);
            return this;
        }

        /// <summary>
        /// Same as a push but toward the attacker. It has no Dnf branch, so Dnf hits also get path
        /// endpoints.
        /// </summary>
        public HitInfo SetPull(float length, int buff)
        {
            this.set_moveinfo(length, buff, false);
            return this;
        }


        public HitInfo SetInfoType(HitInfoType value)
        {
            this.infoType = value;
            return this;
        }


        /// <summary>
        /// Builds a new handler on each call, picked by infoType; any other type throws.
        /// </summary>
        public IHitHandler GetHandler()
        {
            switch (this.infoType)
            {
                case HitInfoType.Punch:
                    return new HitHandler_Punch(this);
                case HitInfoType.Hit:
                    return new HitHandler_Baisc(this);
                case HitInfoType.Dnf:
                    return new HitHandler_Dnf(this);

                default:
                    throw new Exception($"{this.infoType} is not right hit type");
            }
        }


        /// <summary>
        /// Needs SetSelf and SetAttacker to have been called first, because it reads both
        /// positions. Example: self at (0,0,5), attacker at origin, length 2 gives an end point of
        /// (0,0,7) when pushing and (0,0,3) when pulling. If the two stand on the same spot the
        /// normalized direction is zero and the end point equals the start.
        /// </summary>
        private void set_moveinfo(float length, int buff, bool push)
        {
            // An earlier buff other than -1 wins over the one passed in.
            this.collideBuffId = this.collideBuffId == -1 ? buff : this.collideBuffId;

            this.distance = length;
            var begin    = this._self.position;
            var diff     = begin - this.attacker.position;
            var intended = push ? diff.normalized * this.distance : -diff.normalized * this.distance;
            intended += this._self.position;
            var scene = this._self.navScene;
            if (scene != null)
            {
                // The ray cast shortens the path to the blocking point; the flag and layer record
                // the wall hit for the handler.
                this.collideWall = scene.Rayblock(begin, intended, this._self.radius, out var hit, out var layer);
                this.colliderLayerOffset = layer;
                intended                    = hit;
                // On a dynamic navigation scene both points are converted to the scene's local
                // space, so moveBegin and moveEnd are local there and stay in world space when
                // there is no scene.
                if (scene.@dynamic)
                {
                    begin    = scene.worldToLocal.MultiplyPoint(begin);
                    intended = scene.worldToLocal.MultiplyPoint(intended);
                }
            }

            this.moveBegin = begin;
            this.moveEnd   = intended;
        }

        public HitInfo SetStun(float stunValue, float flyStunValue)
        {
            // Keeps the larger value on repeat calls. For example, 0.5 and then 0.3 leaves 0.5.
            this.stun = Math.Max(stunValue, this.stun);
            this.stunFly = Math.Max(flyStunValue, this.stunFly);
            return this;
        }


        public HitInfo SetStunSpeed(float value)
        {
            // Clamped to 0.1 to 1. For example, 0.05 becomes 0.1 and 2 becomes 1.
            this.stunSpeed = Math.Min(1f, Math.Max(value, 0.1f));
            return this;
        }

        public HitInfo SetSource(HitSource value)
        {
            // Flags build up by OR and are never cleared, so a later call cannot remove an earlier
            // source.
            this.source |= value;
            return this;
        }


        public HitInfo SetTween(float duration, EaseType easeType)
        {
            this.moveDuration = duration;
            this.moveEase     = easeType;

            return this;
        }


        public HitInfo SetDead(bool value)
        {
            // Once deadly, it stays deadly; passing false does not undo it.
            this.deadly = value || this.deadly;
            return this;
        }


        /// <summary>
        /// Classifies where the attacker stands relative to self's facing. An attacker directly
        /// behind gives an angle of 0 and bucket 0; one directly in front gives 180, and 180/360*2
        /// = 1. With no attacker, self's random seed picks 0 or 1.
        /// </summary>
        public int GetDirMode()
        {
            int dir;
            if (this.attacker != null)
            {
                var direction = this._self.position - this.attacker.position;
                var forward = VectorMath.Rotate(Vector3.forward, this._self.orientation);
                var ang    = Vector3.Angle(direction, forward);

                if(ang < 0)
                    ang += 360;

                var a = Mathf.RoundToInt(ang / 360 * MAX_ANGLE);

                return a;

            }
            else
            {
                // Reads _self, so SetSelf is needed even when there is no attacker.
                dir = this._self.randomSeed.Next(0, MAX_ANGLE);
            }

            return dir;
        }

        /// <summary>
        /// The entity being hit, set by SetSelf and read by set_moveinfo and GetDirMode.
        /// </summary>
        private IModelEntity _self;
    }
}
