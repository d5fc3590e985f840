// Stand-in for DOTween Pro's DOTweenAnimation component (held in a serialized field only).
using UnityEngine;

namespace DG.Tweening
{
    public class DOTweenAnimation : MonoBehaviour { }
}
