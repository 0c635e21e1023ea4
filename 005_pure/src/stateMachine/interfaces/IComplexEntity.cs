/*
 * An entity driven by a state machine that also carries attached auxiliary components. States
 * change by name and layer, with an argument. Attachments can be added, removed, queried by type
 * or index, and counted.
 */
using pure.entity.core;
using pure.entity.interfaces;
using pure.ticker;
using System;
using System.Collections.Generic;

namespace pure.stateMachine.interfaces
{
    /// <summary>
    /// 复合状态机
    /// </summary>
    public interface IComplexEntity : IEntity, ITicker, IDisposable {        
        /// <summary>
        /// A TimeVo struct, so reading it yields a copy and changing that copy leaves the entity
        /// unchanged.
        /// </summary>
        TimeVo time { get; set; }

        bool serverControl { get; set; }

        machine.RpxController runtimeController { get; }

        void ChangeState(string tb, int layer, object arg);

        T Attach<T>(T aux) where T : IAuxiliary;

        T Detach<T>(T aux) where T : IAuxiliary;

        void DetachAll<T>() where T : IAuxiliary;

        bool Detach(int at);

        T GetAttach<T>();

        T[] GetAttachs<T>();

        int GetAttackCount<T>();

        void GetAttachs<T>(IList<T> to);

        int countAttaches { get; }

        IAuxiliary GetAttachAt(int at);
    }
}
