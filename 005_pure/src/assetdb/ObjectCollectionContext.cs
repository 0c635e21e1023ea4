/*
 * Carries state for a walk over Unity objects of type T: a per-object callback, the root and
 * current GameObject, the scene, and the error lines collected so far.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using pure.utils.fileTools;
using Object = UnityEngine.Object;

namespace pure.assetdb
{
    public class ObjectCollectionContext<T>where T:Object
    {
        public Action<T>    callback;

        public GameObject   root;
        public GameObject   current;

        public Scene        scene;

        public List<string> errorInfo = new List<string>();

        public void AppendError(string str)
        {
            string   errmsg = string.Format("{0} {1} {2}",scene.name, current, str);
            errorInfo.Add(errmsg);
        }
    }
}
