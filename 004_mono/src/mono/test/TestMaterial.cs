/*
 * Checks how a Renderer's material arrays relate after a prefab is cloned. Start clones the prefab
 * and compares sharedMaterials with the first read of materials, then compares two reads of
 * materials in a row. For each pair it logs whether the arrays hold the same instances, and
 * finally it clones the prefab once more.
 */
using UnityEngine;

namespace mono.test
{
    /// <summary>
    /// 材质属性检查
    /// </summary>
    public class TestMaterial : MonoBehaviour
    {
        public GameObject prefab;
        
        public void Start()
        {
            GameObject go           = GameObject.Instantiate( prefab );
            go.name                 = prefab.name + "__clone0__";
            
            Renderer render         = go.GetComponentInChildren<Renderer>();
            Material[] list_begin   = render.sharedMaterials;
            Material[] list_0       = render.materials;
            
            is_same(list_begin,list_0);
            
            var list_1              = render.materials;
            is_same(list_0,list_1);
            
            //强制新对象
            GameObject.Instantiate( prefab );
        }
        
        private void is_same( Material[] lista, Material[] listb)
        {
            // Arrays of different lengths count as different; arrays of equal length match only
            // when every slot compares equal under UnityEngine.Object equality.
            bool is_same        = true;
            if ( lista.Length == listb.Length )
            {
                for(int i = 0; i < lista.Length;i++)
                {
                    if(lista[i] != listb[i])
                    {
                        is_same = false;
                    }
                }
            }
            else
            {
                is_same         = false;
            }
            Debug.Log(string.Format( "{0} = {1} is {2}", lista, listb, is_same));
        }
    }
}
