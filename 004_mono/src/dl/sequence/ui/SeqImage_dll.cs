/*
 * Builds a layered UI character out of SeqImageRenderer children, one per bone hash, under a
 * hidden container RectTransform. ChangeRenderer routes render slots to bone children named after
 * their hash and starts an async load for each. It then restarts all children. SetAnimator records
 * a parameter in a shared collection and writes it into every child controller. Each Update
 * reorders children by their frame zorder and passes all controllers with that collection to
 * _adst.Update. It then applies scale and advances each child with the current orientation.
 */
using System.Linq;
using dl.sequence.scene;
using game.ai.entity;
using game.ai.entity.avatar;
using pure.ui;
using pure.utils.animation;
using pure.utils.memory;
using UnityEngine;
using XLua;

namespace dl.sequence.ui
{
    public abstract class SeqImage_Dll : UnityEngine.EventSystems.UIBehaviour, IUIElement
    {
        [ SerializeField] private RectTransform _rectTransform;

       

        public float scale = 1;
        public float speed = 1;
        public float orientation = 180;
        public string[] bones = new string[0];
        private AnimCollection.Collection _animStandard = new AnimCollection.Collection();
        private AnimCollection.Collection _adst = new AnimCollection.Collection();


        private int[] _bonehash;

        /// <summary>
        /// Slots showing any of these display flags are skipped by ChangeRenderer.
        /// </summary>
        private const RenderDisplay IGNORE = RenderDisplay.FullBody | RenderDisplay.P3 | RenderDisplay.P4;

        public RectTransform rectTransform => _rectTransform;

        private void make_hash()
        {
            // The array is reallocated only when the bone count changes. Running in both Awake and
            // OnEnable picks up edits to bones made between enables.
            if (_bonehash == null || _bonehash.Length != bones.Length)
                _bonehash = new int[bones.Length];
            for (var i = 0; i < _bonehash.Length; i++)
            {
                _bonehash[i] = RoleBone.Hash(bones[i]);
            }
        }

        protected override void Awake()
        {
            base.Awake();
            make_hash();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            make_hash();
            // The container is created on first enable, hidden in the hierarchy, placed first
            // among siblings and given this object's layer.
            if (!_rectTransform)
            {
                _rectTransform = UIUtiltiy.GetUIContainer(HideFlags.HideInHierarchy);
                _rectTransform.SetParent(transform, false);
                _rectTransform.SetSiblingIndex(0);
            }

            _rectTransform.gameObject.layer = gameObject.layer;
        }


        private SeqImageRenderer get_image(int hash)
        {
            // Children are found by name, the decimal text of the bone hash. If none is found, a
            // new container with that name gets a fresh renderer.
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var child = _rectTransform.GetChild(i);
                if (child.name == hash.ToString())
                    return child.GetComponent<SeqImageRenderer>();
            }

            var uiContainer = UIUtiltiy.GetUIContainer(HideFlags.DontSave);
            uiContainer.name = hash.ToString();
            uiContainer.SetParent(_rectTransform, false);
            return uiContainer.gameObject.AddComponent<SeqImageRenderer>()!;
        }

        private SeqImageRenderer tryget_renderer(int hash)
        {
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var child = _rectTransform.GetChild(i);
                if (child.name == hash.ToString())
                    return child.GetComponent<SeqImageRenderer>();
            }

            return null;
        }

        public void ChangeRenderer(RenderSlot[] slots)
        {
            
            foreach (var info in slots)
            {
              
                // Skips slots with no display flags or any IGNORE flag. A NoWeapon slot sets the
                // WeaponMode parameter and draws nothing. Other slots are drawn only if their bone
                // is listed in bones.
                if(info.rdisplay == 0 || (info.rdisplay&IGNORE)!=0)
                    continue;
                if (info.rdisplay== RenderDisplay.NoWeapon)
                {
                    SetAnimator(AnimatorType.WeaponMode,info.prefab.m3);
                    continue;
                }
                
                
                if (!_bonehash.Contains(info.bone))
                    continue;
                var ui = get_image(info.bone);
                ui.SetInfoAsync(info);
            }

            // Every child, including ones loaded earlier, is restarted and stepped once with the
            // current orientation.
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var r = _rectTransform.GetChild(i).GetComponent<SeqImageRenderer>();
                r.ResetAnimator();
                r.MoveNext(orientation);
            }
        }

        public void ChangeRenderer(LuaTable tb)
        {
            ChangeRenderer(tb.Cast<RenderSlot[]>());
        }

        public void ChangeModel(RenderPartPrefab body)
        {
        }

        /// <summary>
        /// Checks the Body child, then the Coat child, taking the type from the first controller
        /// whose asset declares the parameter. It gives up as soon as one of these children does
        /// not exist.
        /// </summary>
        private bool get_anmatortype(int p_name,out AnimatorControllerParameterType t)
        {
            int[] tag = {RoleBone.Body, RoleBone.Hash("Coat")};
            t = AnimatorControllerParameterType.Int;
            foreach (var n in tag)
            {
                var v = tryget_renderer(n);
                if (!v)
                    return false;
                if (v.GetController().GetParameterType(p_name, out t)) 
                    return true;
            }

            return false;
        }
        
        public void SetAnimator(int p_name, float value)
        {
            // The parameter type is required because the controller treats triggers differently.
            // Parameters whose type cannot be found are dropped entirely.
            if(!get_anmatortype(p_name,out var t))
                return;
            var s = _animStandard[p_name];
            s.frame++;
            s.value = value;
            s.type = t;
            _animStandard[p_name] = s;
            // Both the slot counter and the collection counter are incremented, so each call
            // counts as a new change.
            _animStandard.frame++;
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var im = _rectTransform.GetChild(i).GetComponent<SeqImageRenderer>();
                var c = im.GetController();
                c.SetValue(p_name,s.type,s.value);
                c.speed = speed;
            }
                
        }

        protected void Update()
        {
            using var holder = PooledList<SeqImageRenderer>.Get();
            var list = holder.list;
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var im = _rectTransform.GetChild(i).GetComponent<SeqImageRenderer>();
                list.Add(im);
            }

            // Ascending order puts higher zorder parts later among siblings, so Unity UI draws
            // them on top.
            list.Sort((a, b) => a.order < b.order ? -1 : 1);

            for (int i = 0; i < list.Count; i++)
            {
                list[i].transform.SetSiblingIndex(i);
            }
            
            using var controllers = PooledList<IAnimatorController>.Get();
            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var im = _rectTransform.GetChild(i).GetComponent<SeqImageRenderer>();
                var c = (IAnimatorController)im.GetController();
                controllers.list.Add(c);
            }
            
            // Controllers are collected after reordering, so the list follows the new sibling
            // order.
            _adst.Update(controllers.list,_animStandard);
            

            for (int i = 0; i < _rectTransform.childCount; i++)
            {
                var im = _rectTransform.GetChild(i).GetComponent<SeqImageRenderer>();
                im.scale = scale;
                im.MoveNext(orientation);
            }
        }


        private void clear()
        {
            if (!_rectTransform)
                return;
            _rectTransform.RemoveAllChildrent();
        }

        protected override void OnDisable()
        {
            clear();
            // Clears the recorded parameter values, so re-enabling starts with a fresh standard
            // collection.
            _animStandard.Reset();
            base.OnDisable();
        }
        
        string IUIElement.name=>name;

        Transform IUIElement.transform => transform;
    }
}
