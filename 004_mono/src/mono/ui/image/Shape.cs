/*
 * Sealed subclass of ShapeImage_Dll in mono.ui.image, declaring no members.
 */
using UnityEngine;
using UnityEngine.UI;

using pure;
using pure.ui;
using pure.net.http;
using pure.refactor.attributes;


namespace mono.ui.image {
    public sealed class Shape : ShapeImage_Dll {        
    }
}
