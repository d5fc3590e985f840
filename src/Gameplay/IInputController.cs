namespace Gameplay
{
    public interface IInputController
    {
        void OnPointerDownSkill(int skillID);
        void OnJoystickMove(float directionX);
        void OnJoystickTouchUp();
        void OnJoystickTouchDown();
        void OnPointerDownRight();
        void OnPointerUpRight();
        void OnPointerDownLeft();
        void OnPointerUpLeft();
    }
}
