/*
 * Camera follow state that stores the ProCamera2D it is given; its update and transition methods
 * are all empty.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Gameplay.GameCamera
{
    public class CamFollowState : ICameraState
    {
        private ProCamera2D proCam;
        private Transform target;
        public CamFollowState(ProCamera2D proCam) { this.proCam = proCam; }

        public void UpdateState(float deltaTime)
        {
        }

        public void ToIdleState()
        {
        }

        public void ToFollowState()
        {
        }

        public void ToDragState()
        {
        }
    }
}
