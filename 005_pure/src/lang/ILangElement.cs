/*
 * An element whose content can be keyed for several languages and restored from a string.
 */
using UnityEngine;

namespace pure.lang
{
    public interface ILangElement
    {
        bool multiLang { get; set; }
        string langContent { get; }
        string langKey { get; set; }
        void Restore(string val);
    }
}
