/*
 * Sealed subclass of EntityNearByRetriever_Dll, declaring no members of its own.
 */
using UnityEngine;

using XLua;

using pure.refactor.attributes;

using game.ui;

namespace mono.ui.elements {
    public sealed class EntityNeayByRetriever : EntityNearByRetriever_Dll {
    }
}
