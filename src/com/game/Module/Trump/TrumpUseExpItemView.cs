/*
 * Declares TrumpUseExpItemView in the Trump module, a class with no members.
 */
using com.game.module.test;
using com.game.vo;
using UnityEngine;
using Com.Game.Module.Tips;
using Com.Game.Module.Manager;
using com.game.manager;
using Com.Game;
using com.game.utils;

namespace Com.Game.Module.Trump
{
    class TrumpUseExpItemView
    {
    }
}
