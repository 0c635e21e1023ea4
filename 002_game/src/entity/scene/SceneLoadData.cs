/*
 * Holds what one scene load shares between actions: scene and extra names, the transition panel
 * and a list of named progress slots. Actions and loaders write progress into slots. Update sums
 * them and refreshes the attached bar, which reads current and total values through IProgressable.
 */
using pure.utils.task.interfaces;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using game.mediator;

namespace game.entity.scene
{
    public class SceneLoadData : IProgressable
    {
        public class Slot
        {
            public string name;
            public float progress;
        }
        public string scene{get;set;}
        public string extra{get;set;}

        public MediatorCore transitionPanel{get;set;}

        private IProgressBar _bar;
        public IProgressBar progressBar
        {
            get
            {
                return _bar;
            }
            set
            {
                if (_bar != null) _bar.Remove(this);
                _bar = value;
                if (_bar != null) _bar.Add(this);
            }
        }

      
      
        private float _current;
        private List<Slot> _slots = new List<Slot>();
     

        /// <summary>
        /// The same name returns the same slot, so actions that use one name share its progress;
        /// lookup is linear.
        /// </summary>
        public Slot AddSlot(string value)
        {
            Slot slot;
            for (int i = 0; i < _slots.Count; i++)
            {
                if (_slots[i].name == value)
                {
                    return _slots[i];
                }
            }

            slot = new Slot() { name = value };
            _slots.Add(slot);
            return slot;
        }

        public void Update()
        {
            // Without a bar nothing is summed, so _current changes only while a bar is attached.
            if(_bar==null)return;
            float value  =0;
            for (int i = 0; i < _slots.Count; i++)
            {
                value += _slots[i].progress;
            }

            _current = value;

            _bar.Update();
        }
        string IProgressable.description => "Scene Loading";
        float IProgressable.currentValue => _current;
        /// <summary>
        /// Each slot counts up to 1; e.g. slots at 1, 0.5 and 0 give 1.5 of 3. With no slots the
        /// total is 1, not 0.
        /// </summary>
        float IProgressable.totalValue => Math.Max(1,_slots.Count);

    }
}
