/*
 * Camera drag state that stores the ProCamera2D it is given; its update and state-change methods
 * do nothing.
 */
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine;

namespace Gameplay.GameCamera
{
    public class CamDragState : ICameraState
    {
        private ProCamera2D proCam;

        public CamDragState(ProCamera2D proCam) { this.proCam = proCam; }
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
