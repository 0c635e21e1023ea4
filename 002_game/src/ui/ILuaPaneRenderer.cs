using pure.lua;
using UnityEngine.EventSystems;
using XLua;

namespace game.ui
{
}
