/*
 * Declares an empty internal class with no fields or behaviour.
 */
using BossSystem.UiControler;
using Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Tower.UiControlder
{
    class TeamVisualHandler
    {
    }
}
