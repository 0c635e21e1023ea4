using game.ai.state;
using game.ai.state.impl;
using game.data;
using game.data.spec;
using pure;
using UnityEngine;

namespace game.ui.skill
{
}
