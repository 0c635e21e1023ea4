/*
 * Holds four public Inspector fields and defines no behaviour.
 */
using UnityEngine;

namespace mono.log
{
    public class TestLog : MonoBehaviour
    {
        public int pool;
        public string content;
        public GameObject prefab;
        public GameObject reference;
    }
}
