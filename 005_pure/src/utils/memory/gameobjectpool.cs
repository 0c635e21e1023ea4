/*
 * Keeps reusable instances of prefabs, grouped first by LifeMode and then by prefab name in the
 * static bank. Static Get, TryGet and PreInstantiate find or create the pool for a name, and each
 * pool pops an idle instance or instantiates a new one that carries a GameObjectPoolInfo. Back
 * reads that component to find the pool again by mode and key, then parks the object inactive
 * under the mode's root transform, or destroys it when no pool or root exists. ClearPool and
 * PurgePool destroy idle instances; objects already handed out stay alive and are routed by name
 * when returned.
 */
using System;
using System.Collections.Generic;
using System.Text;

using UnityEngine;

namespace pure.utils.memory
{
    /// <summary>
    /// 分层次的 对象池
    /// 主要由于部分对象长期存活，比如背包某个物品的记录会几个用户甚至几个游戏都会用户
    /// 而部分对象的记录卸载特定场景后，没有强引用。应该被释放
    /// </summary>
    public class GameObjectPool
    {
        /// <summary>
        /// Holds exactly the two modes LongLife and SceneLife, so lookups for any other mode miss.
        /// Pools are keyed by prefab name, so a second prefab with the same name reuses the first
        /// one's pool and gets its instances.
        /// </summary>
        private static readonly Dictionary<LifeMode, Dictionary<string, GameObjectPool>> bank
            = new Dictionary<LifeMode, Dictionary<string, GameObjectPool>>(new LifeModeComparer())
            {
                { LifeMode.LongLife, new Dictionary<string, GameObjectPool>() },
                { LifeMode.SceneLife, new Dictionary<string, GameObjectPool>()},
            };

        public static bool TryGet(string name, LifeMode mode, out GameObject go)
        {
            Dictionary<string, GameObjectPool> bybank;
            GameObjectPool pool;
            // Only finds existing pools and never creates one; the bool result is the GameObject's
            // Unity truth test, false when no pool matched or instantiation returned null.
            go = bank.TryGetValue(mode, out bybank) && bybank.TryGetValue(name, out pool) ? pool.Get() : null;

            return go;
        }

        public static bool TryGetPrefab(string name, LifeMode mode, out GameObject prefab)
        {
            Dictionary<string, GameObjectPool> bybank;
            GameObjectPool pool;
            prefab = bank.TryGetValue(mode, out bybank) && bybank.TryGetValue(name, out pool)
                ? pool.prefab
                : null;

            return prefab;
        }

        /// <summary>
        /// Indexes bank directly, so mode must be one of the two registered ones. As a side effect,
        /// pools whose prefab has been destroyed are logged, have their idle instances destroyed
        /// and are removed from the bank.
        /// </summary>
        public static GameObject[] GetPoolingPrefabs(LifeMode mode)
        {
            var bybank = bank[mode];

            using (var temp = new RecycleListVO<GameObject>())
            using (var invalidTemp = new RecycleListVO<GameObjectPool>())
            {
                var tempList = temp.list;
                var invalidPool = invalidTemp.list;
                foreach (var pair in bybank)
                {
                    if (pair.Value.prefab)
                    {
                        tempList.Add(pair.Value.prefab);
                    }
                    else
                    {
                        Debug.LogError($"{pair.Key} in cache pool but prefab lost");
                        //添加到pool待回收
                        invalidPool.Add(pair.Value);
                    }
                }

                // Removal runs after the loop because changing a Dictionary while enumerating it
                // throws.
                foreach (var pool in invalidPool)
                {
                    pool.clear();
                    bybank.Remove(pool._name);
                }

                // ToArray copies the prefabs out before the using blocks dispose the temporary
                // lists.
                return tempList.ToArray();
            }
        }


        /// <summary>
        /// Creates the pool on first use of this prefab name. The returned instance may be one
        /// parked by back, so it can still be inactive and parented under the pool root; activating
        /// and reparenting it is left to the caller.
        /// </summary>
        public static GameObject Get(GameObject prefab, LifeMode mode)
        {
            Dictionary<string, GameObjectPool> bybank;
            if (bank.TryGetValue(mode, out bybank))
            {
                GameObjectPool pool;
                if (!bybank.TryGetValue(prefab.name, out pool))
                {
                    pool = new GameObjectPool(prefab, mode);
                    bybank.Add(prefab.name, pool);
                }

                return pool.Get();
            }

            return null;
        }

        /// <summary>
        /// Tops the pool up to qty idle instances rather than adding qty: with 2 parked and qty 5,
        /// three are created.
        /// </summary>
        public static void PreInstantiate(GameObject prefab, LifeMode mode, int qty = 1)
        {
            var pool = try_getpool(prefab, mode);
            pool.pre_instantiate(qty);
        }
        /// <summary>
        /// Same lookup-or-create as Get, but returns the pool itself, or null for a mode not in
        /// bank.
        /// </summary>
        private static GameObjectPool try_getpool(GameObject prefab, LifeMode mode)
        {
            Dictionary<string, GameObjectPool> bybank;
            if (bank.TryGetValue(mode, out bybank))
            {
                GameObjectPool pool;
                if (!bybank.TryGetValue(prefab.name, out pool))
                {
                    pool = new GameObjectPool(prefab, mode);
                    bybank.Add(prefab.name, pool);
                }

                return pool;
            }

            return null;
        }
        /// <summary>
        /// 检查是否为相同的产生模板
        /// </summary>
        /// <returns>使用对象池创建的对象才能比较</returns>
        public static bool IsSamePrefab(GameObject a, GameObject b)
        {
            if (!a || !b) return false;

            var poolInfoA = a.GetComponent<GameObjectPoolInfo>();
            if (!poolInfoA) return false;
            var poolInfoB = b.GetComponent<GameObjectPoolInfo>();
            if (!poolInfoB) return false;

            // True only when both objects carry pool info that points to the same pool instance,
            // so objects not created by a pool always compare false.
            return poolInfoA.source == poolInfoB.source;
        }


        public static bool isUsingPrefab(GameObject a, GameObject prefab)
        {
            if (!a || !prefab) return false;

            var poolInfoA = a.GetComponent<GameObjectPoolInfo>();
            if (!poolInfoA) return false;
            // Compares the owning pool's current prefab with the given one using Unity object
            // equality.
            return poolInfoA.source.prefab == prefab;
        }



        /// <summary>
        /// 将对象返回池
        /// </summary>
        public static void Back(GameObject obj)
        {
            Back(obj, null);
        }
        public static void Back(GameObject obj, UnityEngine.Object ctx)
        {
            if (!obj) return;

            var info = obj.GetComponent<GameObjectPoolInfo>();

            // Objects without pool info were not made by any pool and are destroyed instead of
            // parked.
            if (!info)
            {
                GameObjectUtils.DestroyImmediate(obj);
                return;
            }

            // An empty key is only logged; the object is neither pooled nor destroyed.
            if (string.IsNullOrEmpty(info.key))
            {
                Debug.LogError($"go {obj.name} GameObjectPoolInfo.key is null");
                return;
            }


            Dictionary<string, GameObjectPool> bybank;
            GameObjectPool pool;
            // The pool is found by the stored mode and name, not by info.source. After ClearPool
            // or PurgePool, the object therefore joins a newer pool of the same name if one
            // exists, and otherwise it is destroyed.
            if (bank.TryGetValue(info.mode, out bybank)
                && bybank.TryGetValue(info.key, out pool))
            {
                pool.back(obj);
            }
            else
            {
                //没有对象池,要销毁,否则泄露
                GameObjectUtils.DestroyImmediate(obj);
            }
        }

        public static bool Contains(LifeMode mode, GameObject prefab)
        {
            Dictionary<string, GameObjectPool> bybank;
            return prefab && bank.TryGetValue(mode, out bybank) && bybank.ContainsKey(prefab.name);
        }

        /// <summary>
        /// Destroys the idle instances of every pool in the mode and forgets the pools; instances
        /// in use survive and are handled by Back when returned.
        /// </summary>
        public static void ClearPool(LifeMode mode)
        {
            Dictionary<string, GameObjectPool> bybank;
            if (bank.TryGetValue(mode, out bybank))
            {
                foreach (var pool in bybank.Values)
                    pool.clear();
                bybank.Clear();
            }
        }

        /// <summary>
        /// Unlike ClearPool, drops only pools whose prefab has been destroyed. Candidates are
        /// gathered first so the dictionary is not modified during enumeration.
        /// </summary>
        public static void PurgePool(LifeMode mode)
        {
            Dictionary<string, GameObjectPool> bybank;
            if (!bank.TryGetValue(mode, out bybank))
                return;

            var poolsToRemove = new List<GameObjectPool>();
            foreach (var pool in bybank.Values)
            {
                if (!pool.prefab)
                {
                    poolsToRemove.Add(pool);
                }
            }

            for (int i = 0; i < poolsToRemove.Count; i++)
            {
                var pool = poolsToRemove[i];
                bybank.Remove(pool._name);
                pool.clear();
            }
        }

        /// <summary>
        /// Writes one line per life mode giving the number of pools registered in it, not the
        /// number of instances.
        /// </summary>
        public static string GetStatusInfo()
        {
            var sb = new StringBuilder();
            foreach (var env in bank)
            {
                sb.AppendFormat("gpool:{0} count= {1}\r\n", env.Key, env.Value.Count);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Compares by value and hashes by the enum's integer value.
        /// </summary>
        private class LifeModeComparer : IEqualityComparer<LifeMode>
        {
            public bool Equals(LifeMode x, LifeMode y)
            {
                return x == y;
            }

            public int GetHashCode(LifeMode obj)
            {
                return (int)obj;
            }
        }



        //池化的产生物模板
        private GameObjectPool(GameObject go, LifeMode mode)
        {
            // Name and mode are fixed at construction; the name is the bank key and also the key
            // written into every instance's pool info.
            this.prefab = go;
            _name = prefab.name;
            this._mode = mode;
            ensure_root();
        }

        private void ensure_root()
        {
            // The root is the shared long-life or scene-life base object. Once that object is
            // destroyed the field tests false, and the next call resolves it again, which
            // recreates the base object through the GameObjectUtils getters.
            if (_root) return;

            GameObject goParent = _mode == LifeMode.LongLife ? GameObjectUtils.longLiveObject : GameObjectUtils.sceneLifeObject;
            _root = goParent ? goParent.transform : null;
        }
        private GameObject Get()
        {
            // Entries destroyed while parked test false and are discarded, so the loop returns the
            // newest live instance or falls through to a new one.
            while (_stack.Count > 0)
            {
                var v = _stack.Pop();
                if (v) { return v; }
            }
            return instantiate();
        }
        private void pre_instantiate(int qty)
        {
            ensure_root();

            // Existing idle entries count toward qty; new instances are hidden and parented the
            // way back parks returned objects.
            while (_stack.Count < qty)
            {
                var it = instantiate();
                GameObjectUtils.SetActive(it, false);
                it.transform.SetParent(_root, false);
                _stack.Push(it);
            }
        }

        /// <summary>
        /// 本身池
        /// </summary>
        private Stack<GameObject> _stack = new Stack<GameObject>();
        public GameObject prefab { get; private set; }
        private GameObject instantiate()
        {
            // A destroyed prefab yields null and a logged error instead of an exception, and Get
            // passes that null on.
            if (!prefab)
            {
                Debug.LogError($"gamepool[{_name}, {_mode}] instantiate fail, the prefab is nil");
                return null;
            }

            var go = GameObject.Instantiate(prefab);
            // Resetting the name drops the suffix Instantiate adds, so instances carry the
            // prefab's name.
            go.name = prefab.name;

            // This component is what lets Back, IsSamePrefab and isUsingPrefab find the pool
            // later.
            var info = go.AddComponent<GameObjectPoolInfo>();
            info.source = this;
            info.key = _name;
            info.mode = _mode;
            return go;
        }
        private void clear()
        {
            // Only parked instances are destroyed; objects currently handed out are not tracked by
            // the pool.
            while (_stack.Count > 0)
                GameObjectUtils.DestroyImmediate(_stack.Pop());
        }

        /// <summary>
        /// 将对象返回池,对象保持被池池索引的状态
        /// </summary>
        private void back(GameObject obj)
        {
            if (!obj) return;

            // A missing root, such as after the scene-life base object is destroyed, means the
            // object is destroyed rather than parked, because back does not call ensure_root.
            if (!_root)
            {
                GameObjectUtils.DestroyImmediate(obj);
                return;
            }

            // Only the top of the stack is compared, so returning the same object twice in a row
            // is ignored with a warning.
            if (_stack.Count > 0 && ReferenceEquals(_stack.Peek(), obj))
            {
                Debug.LogWarning($"instance already in pool :{obj}, at poll[{_stack.Count}]");
                return;
            }

            //返回到父节点的一个空的需要回收节点
            obj.transform.SetParent(_root, false);
            // The object stays parked inactive under the root until Get pops it.
            GameObjectUtils.SetActive(obj, false);
            _stack.Push(obj);
        }

        private readonly LifeMode _mode;
        private readonly string _name;
        private Transform _root;
    }
}
