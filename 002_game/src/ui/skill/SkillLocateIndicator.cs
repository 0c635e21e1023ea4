using pure;
using UnityEngine;

namespace game.ui.skill
{
}
