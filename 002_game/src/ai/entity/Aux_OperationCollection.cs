/*
 * Holds an entity's input operations, one per OperationCode, and decides whether the client or the
 * server controls the entity. OperationCollection keeps the entries in a lock-guarded array,
 * stamps each write with the current frame, and tracks a 64-bit mask of active slots.
 * OperationNotify compares a snapshot of those entries with the live collection and sends only the
 * changed ones through BridgeNotify. OperationVO is the entry itself. Its equality ignores frame,
 * so re-stamping an entry alone does not count as a change.
 */
using System;
using System.Collections.Generic;
using game.lua;
using game.manager;
using game.mono.data;
using pure.entity.core;
using pure.stateMachine.interfaces;
using pure.utils.debug;
using UnityEngine;
using XLua;

namespace game.ai.entity
{
    public class OperationCollection
    {
        public client.Aux_ServerInfoReceiver receiver;
        public client.Aux_ServerInfoSender sender;
        public TimeVo lastOptTime;
        public TimeVo time;

        private readonly OperationVO[] _vo = new OperationVO[SIZE];
        /// <summary>
        /// Every bit starts set, so all slots are active until switched off.
        /// </summary>
        private ulong _activeslots = ~0UL;
        public client.OperateAuthority mode = client.OperateAuthority.Server;
        public client.AIAutoMode autoMode = client.AIAutoMode.Manual;

        public OperationCollection()
        {
        }

        public long lockFrame;
        public long unlockFrame;
        public double lockTime;

        /// <summary>
        /// slot selects one bit. C# masks a ulong shift count to its low six bits, so slot 64 maps
        /// to the same bit as slot 0.
        /// </summary>
        public void SetSlotActive(int slot, bool value)
        {
            var set = unchecked(1UL << slot);
            if (value)
            {
                _activeslots |= set;
                return;
            }

            _activeslots &= ~set;
        }

        public bool GetSlotActive(int slot)
        {
            var set = unchecked(1UL << slot);
            return (_activeslots & set) != 0;
        }

        /// <summary>
        /// True only when the stored entry carries this code and a non-zero action. An entry reset
        /// by Clear(int) has action 0, so it fails. A code outside the array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public bool TryGet(int code, out OperationVO vo)
        {
            lock (_vo)
            {
                vo = _vo[code];
            }

            return vo.code == code && vo.action != 0;
        }

        public bool TryGet(OperationCode opcode, out OperationVO vo)
        {
            return TryGet((int) opcode, out vo);
        }

        /// <summary>
        /// Resets the entry to its default, so its code becomes 0. Clear() instead writes each
        /// entry with its code set to its index.
        /// </summary>
        public void Clear(int code)
        {
            lock (_vo)
            {
                _vo[code] = new OperationVO();
            }
        }

        public void Clear()
        {
            lock (_vo)
            {
                for (var c = 0; c < SIZE; ++c)
                {
                    _vo[c] = new OperationVO {code = c};
                }
            }
        }

        /// <summary>
        /// No range check here; callers iterate 0 to SIZE-1.
        /// </summary>
        public OperationVO Get(int at)
        {
            lock (_vo)
            {
                return _vo[at];
            }
        }

        /// <summary>
        /// Codes outside the array are logged and dropped. The caller's frame is always overwritten
        /// with time.frame. lastOptTime moves only for entries with a non-zero action, because io
        /// reads the same action field.
        /// </summary>
        public void Set(OperationCode code, OperationVO value)
        {
            lock (_vo)
            {
                if ((int) code < 0 || (int) code >= SIZE)
                {
                    GlobalLogger.Error($"{code} is not support code type");
                    return;
                }

                value.frame = time.frame;

                _vo[(int) code] = value;
                if (value.action != 0 && (int) value.io != 0)
                {
                    lastOptTime = time;
                }
            }
        }

        /// <summary>
        /// Only the entity equal to SceneCenter.followTarget can ever get Client authority. Checks
        /// run in order: ClientMust, then Auto mode or a Server mode, then Dead or InActivate.
        /// Example: followed, Manual, mode Client, alive gives Client; the same but Dead gives
        /// Server.
        /// </summary>
        public client.OperateAuthority GetAuthority(IModelEntity self)
        {
            var followed = self == SceneCenter.followTarget;
            if (!followed)
            {
                return client.OperateAuthority.Server;
            }

            if (SceneCenter.ClientMust(self))
            {
                return client.OperateAuthority.Client;
            }

            if (autoMode == client.AIAutoMode.Auto || mode == client.OperateAuthority.Server)
            {
                return client.OperateAuthority.Server;
            }

            var mde = self.mode;
            if (mde == ActionMode.Dead || mde == ActionMode.InActivate)
            {
                return client.OperateAuthority.Server;
            }

            return mode;
        }

        private static readonly int SIZE = OperationVO.SIZE;
    }

    internal class OperationNotify
    {
        /// <summary>
        /// Compares every opcode with the last flushed snapshot using OperationVO equality and
        /// updates the snapshot for each difference. All changes are sent in one batch; nothing is
        /// sent when nothing changed.
        /// </summary>
        public void Flush(IModelEntity entity)
        {
            _variants.Clear();
            var opt = entity.operation;
            for (var c = 0; c < SIZE; ++c)
            {
                var opVo = opt.Get(c);
                if (_vo[c] != opVo)
                {
                    _variants.Add(opVo);
                    _vo[c] = opVo;
                }
            }

            if (_variants.Count > 0)
            {
                BridgeNotify.NotifyOperation(_variants);
            }

            _variants.Clear();
        }


        /// <summary>
        /// The snapshot starts as default entries. After Clear(), every entry whose code is
        /// non-zero therefore differs and is reported on the first flush.
        /// </summary>
        private readonly OperationVO[] _vo = new OperationVO[SIZE];

        private List<OperationVO> _variants = new List<OperationVO>();

        private static readonly int SIZE = OperationVO.SIZE;
    }

    [LuaCallCSharp]
    [GCOptimize]
    public struct OperationVO
    {
        /// <summary>
        /// Index into OperationCollection's array, stored as an int; the BlackList-marked opcode
        /// property views it as OperationCode and is kept out of XLua's generated bindings.
        /// </summary>
        public int code;

        public int slot;
        /// <summary>
        /// Set by OperationCollection.Set to the frame of the write.
        /// </summary>
        public long frame;
        public int action;
        public Vector3 world;

        /// <summary>
        /// decode
        /// </summary>
        [BlackList]
        public OperationCode opcode
        {
            get => (OperationCode) code;
            set => code = (int) value;
        }

        /// <summary>
        /// decode
        /// </summary>
        [BlackList]
        public pure.utils.input.IOAction io
        {
            get => (pure.utils.input.IOAction) action;
            set => action = (int) value;
        }

        [BlackList]
        public bool Alive(long currentFrame)
        {
            // Alive while currentFrame is at or before the stamped frame. Example: frame 10 is
            // alive at 10 but not at 11.
            return currentFrame - frame <= 0;
        }

        /// <summary>
        /// Counts the enum's values, so opcodes must run from 0 to SIZE-1 to index the arrays.
        /// </summary>
        public static readonly int SIZE = Enum.GetValues(typeof(OperationCode)).Length;

        public override bool Equals(object obj)
        {
            return obj is OperationVO vo && vo == this;
        }

        /// <summary>
        /// Hashes code, slot and action only. That is a subset of what == compares, so equal
        /// entries always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                var hash = code;
                hash = (hash * 397) ^ slot;
                hash = (hash * 397) ^ action;
                return hash;
            }
        }

        public static bool operator ==(OperationVO lhs, OperationVO rhs)
        {
            return lhs.code == rhs.code && lhs.slot == rhs.slot && lhs.action == rhs.action && lhs.world == rhs.world;
        }

        public static bool operator !=(OperationVO lhs, OperationVO rhs)
        {
            return !(lhs == rhs);
        }

        /// <summary>
        /// Opcodes not listed here throw.
        /// </summary>
        public override string ToString()
        {
            switch (opcode)
            {
                case OperationCode.None:
                    return $"OpNone[{frame}]()";
                case OperationCode.Move:
                    return $"OpMove[{frame}]({io} {world})";
                case OperationCode.Fire:
                    return $"OpFire[{frame}]({io} {slot} {world})";
                case OperationCode.Locate:
                    return $"OpLocate[{frame}]({io} {slot} {world})";
                case OperationCode.LocateEnd:
                    return $"OpLocateEnd[{frame}]({io} {slot} {world})";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
