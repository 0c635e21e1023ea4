/*
 * Base for components that expose a UI element to the tutorial. Each one registers under tutorKey
 * with TutorCenter in Start, and subclasses map an arrow's argument to the element through
 * GetFocus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using XLua;
using pure.lua;
using pure.ui;
using pure.utils.debug;
using game.ui;
using pure.refactor.attributes;

namespace game.tutor
{
    [DisallowMultipleComponent]
    public abstract class TutorRegister:UIBehaviour
    {
        public string tutorKey;
        protected sealed override void Start()
        {
            TutorCenter.Register(tutorKey,this);
        }

        public abstract UIBehaviour GetFocus(object arg);

        public abstract TutorRegisterType registerType { get;}
    }
}
