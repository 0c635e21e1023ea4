using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events.simple;
using pure.loader;

namespace game.ui
{
}
