using UnityEngine;

using XLua;

using pure.algorithm;
using pure.refactor.attributes;

using game.misc;
using game.ui;
using game.model;
using game.model.map;

namespace mono.ui.elements {
    /// <summary>
    /// Type name EntityNeayByRetriever is used as it stands; the base spells it NearBy.
    /// </summary>
    public sealed class EntityNeayByRetriever : EntityNearByRetriever_Dll {
    }
}
