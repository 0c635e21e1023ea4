using pure.ui;
using UnityEngine;
using UnityEngine.EventSystems;
using pure.utils.events.simple;
using UnityEngine.Events;
using pure.loader;

namespace game.ui
{
}
