/*
 * Moves the camera along x only. It either smooth-follows a target transform or follows one
 * tracked touch drag, and in both cases stays between clampLeft and clampRight. Gameplay events
 * choose the target for each game mode. After a drag ends, LateUpdate waits lastFreeToAuto seconds
 * with no drag, then picks a hero through FindTarget and resumes following. OnDragStart and
 * OnDragEnd record and release the finger id that ManualDragCam reads. Both clamp bounds are 0
 * until SetClamp is called.
 */
using System;
using UnityEngine;

namespace Gameplay
{
    public class CamFollow : MonoBehaviour
    {
        private Transform trans;
        [SerializeField] private Camera mainCamera;
        /// <summary>
        /// SmoothDamp time: Start sets it to 0.1 and the Start event to 0.5; smaller values catch
        /// up faster.
        /// </summary>
        [SerializeField] private float smooth = 0.5f;
        /// <summary>
        /// Distance kept ahead of the target on the side its scale faces.
        /// </summary>
        [SerializeField] private float offsetFollowX = 1f;
        private Transform followTarget;
        private float clampLeft;
        private float clampRight;
        private Vector3 velocity = Vector3.zero;

        private bool isManualMove;
        private float freeTime; //sau bao nhiêu thời gian tự focus lại
        /// <summary>
        /// Seconds without dragging before the camera tries to refocus.
        /// </summary>
        private float lastFreeToAuto = 5;

        /// <summary>
        /// Sentinel meaning no finger is tracked; trackingConsorID starts equal to it so the first
        /// drag can claim a finger.
        /// </summary>
        private int defauleTrackingId = -9999;
        private bool isDragging;
        [SerializeField] private float dragSpeed = 3;
        private Vector3 dragOrigin = Vector3.zero;
        private int trackingConsorID = -9999;

        private GameMode gameMode;

        public float OrthographicSize
        {
            get => mainCamera.orthographicSize;
            set => mainCamera.orthographicSize = value;
        }

        private void Awake()
        {
            GameplayManager.Instance.gameEvent += GameplayEventCallback;
            trans = transform;
        }

        private void Start()
        {
            var gameplayParameters = GameplayComponentCacher.Instance.GameplayParameters;
            gameMode = gameplayParameters.GameMode;
            smooth = 0.1f;
        }

        /// <summary>
        /// Runs after other objects move, so the camera sees their final positions for the frame.
        /// While in manual mode and not dragging, it only counts time and returns. When FindTarget
        /// gives null, the timer resets and the camera tries again after another interval;
        /// ARAM_Campaign never refocuses this way.
        /// </summary>
        private void LateUpdate()
        {
            //// auto free sau khi k drag vào
            if (!isDragging && isManualMove)
            {
                freeTime += Time.deltaTime;
                if (freeTime > lastFreeToAuto)
                {
                    freeTime = 0;
                    if (gameMode == GameMode.ARAM_Campaign) return;
                    var newTarget = FindTarget();
                    if (newTarget != null)
                    {
                        isManualMove = false;
                        SetTargetToFollow(newTarget);
                    }
                }
                return;
            }

            // A missing target, including a destroyed one, switches the camera to manual mode.
            if (followTarget != null)
                FollowPlayer();
            else
                isManualMove = true;

            ////dragcam
            if (isManualMove)
            {
                if (isDragging) ManualDragCam();
            }
        }

        private void FollowPlayer()
        {
            // y is kept and z is fixed at -10, so only x follows the target.
            var newTargetPosition = new Vector3(0, trans.position.y, -10);
            // The sign of localScale.x gives the facing, so a target at x 3 with offset 1 and
            // scale -1 aims at 2.
            newTargetPosition.x = followTarget.localPosition.x +
                                  offsetFollowX * Mathf.Sign(followTarget.localScale.x);
            // The clamp runs after SmoothDamp, so the bound always wins; velocity is carried
            // between frames through the ref.
            trans.position = Vector3.SmoothDamp(trans.position, newTargetPosition, ref velocity, smooth);

            newTargetPosition = trans.position;
            newTargetPosition.x = Mathf.Clamp(newTargetPosition.x, clampLeft, clampRight);
            trans.position = newTargetPosition;
        }

        /// <summary>
        /// A negative offset keeps the current offsetFollowX. OnDragEnd only releases the drag if
        /// the tracked finger is ending this frame.
        /// </summary>
        public void SetTargetToFollow(Transform target, float offsetFollow = -1)
        {
            if (isDragging)
            {
                OnDragEnd();
            }

            isManualMove = false;
            followTarget = target;
            if (offsetFollow >= 0) offsetFollowX = offsetFollow;
        }

        public void SetClamp(float left, float right)
        {
            clampLeft = left;
            clampRight = right;
        }

        /// <summary>
        /// On Start the smoothing is relaxed and a target is chosen per mode. Win and loss retarget
        /// the camera, except that DailyBoss and Event keep their target on a win.
        /// </summary>
        private void GameplayEventCallback(EGameplayEvents receivedEvent)
        {
            switch (receivedEvent)
            {
                case EGameplayEvents.Start:
                    smooth = 0.5f;
                    switch (gameMode)
                    {
                        case GameMode.Campaign:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.WorldBoss:
                        case GameMode.DailyBoss:
                        case GameMode.Event:
                            // With x of 0, this takes the enemy hero nearest the world origin.
                            var firstHero = EnemyManager.Instance.GetTheNearstTargetableHero(0f);
                            SetTargetToFollow(firstHero);
                            break;
                        case GameMode.DarkTower:
                        case GameMode.Arena:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.ARAM_Campaign:
                            SetTargetToFollow(AllyManager.Instance.GetNexusTransform());
                            break;
                    }

                    break;
                case EGameplayEvents.AllyWin:
                    switch (gameMode)
                    {
                        case GameMode.Campaign:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.WorldBoss:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.DailyBoss:
                            break;
                        case GameMode.DarkTower:
                        case GameMode.Arena:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.Event:
                            break;
                        case GameMode.ARAM_Campaign:
                            SetTargetToFollow(EnemyManager.Instance.GetNexusTransform());
                            break;
                    }

                    break;
                case EGameplayEvents.AllyLose:
                    switch (gameMode)
                    {
                        case GameMode.Campaign:
                        case GameMode.WorldBoss:
                        case GameMode.DailyBoss:
                        case GameMode.DarkTower:
                        case GameMode.Arena:
                        case GameMode.Event:
                            SetTargetToFollow(AllyManager.Instance.CurrentSelectedHero.GetTransform());
                            break;
                        case GameMode.ARAM_Campaign:
                            SetTargetToFollow(AllyManager.Instance.GetNexusTransform());
                            break;
                        default:
                            // Reached by any game mode missing from the cases above.
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
            }
        }

        #region DragCam

        /// <summary>
        /// A finger is only claimed when none is tracked and at least one touch exists; it takes
        /// the last touch in Input's list and records where it points in the world.
        /// </summary>
        public void OnDragStart()
        {
            if (isDragging) return;
            isDragging = true;
            if (trackingConsorID == defauleTrackingId && Input.touchCount > 0)
            {
                int trackIndex = Input.touchCount - 1;
                trackingConsorID = Input.GetTouch(trackIndex).fingerId;
                Debug.Log("FingerTrackId: " + trackingConsorID);
                isManualMove = true;
                freeTime = 0;
                dragOrigin = GetWorldPosition(Input.GetTouch(trackIndex).position);
            }
        }

        /// <summary>
        /// Each frame the camera moves opposite to how far the tracked finger's world point has
        /// moved from dragOrigin, scaled by dragSpeed, so the view follows the finger. Ending or
        /// cancelling the touch releases the drag.
        /// </summary>
        private void ManualDragCam()
        {
            var diff = Vector3.zero;
            var translate = Vector3.zero;
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == trackingConsorID)
                {
                    diff = GetWorldPosition(touch.position) - dragOrigin;
                    translate = new Vector3(diff.x * dragSpeed, 0, 0);
                    trans.Translate(-translate, Space.World);
                    // Clamps x and forces z back to -10.
                    trans.position = new Vector3(Mathf.Clamp(trans.position.x, clampLeft, clampRight), trans.position.y,
                        -10);

                    switch (touch.phase)
                    {
                        case TouchPhase.Began:
                        case TouchPhase.Moved:
                        case TouchPhase.Stationary:
                            break;
                        case TouchPhase.Canceled:
                        case TouchPhase.Ended:
                            OnDragEnd();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    return;
                }
            }

            // Reached when the tracked finger is not among the current touches; diff is still
            // zero, so this only re-clamps x and keeps z.
            translate = new Vector3(diff.x * dragSpeed, 0, 0);
            trans.Translate(-translate, Space.World);
            trans.position = new Vector3(Mathf.Clamp(trans.position.x, clampLeft, clampRight), trans.position.y,
                trans.position.z);
        }

        /// <summary>
        /// The drag is only released when the tracked finger is present and in its Ended or
        /// Canceled phase; otherwise isDragging stays true.
        /// </summary>
        public void OnDragEnd()
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.fingerId == trackingConsorID &&
                    (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled))
                {
                    isDragging = false;
                    trackingConsorID = defauleTrackingId;
                    break;
                }
            }
        }


        private Vector3 GetWorldPosition(Vector3 mousePosition)
        {
            // Uses Camera.main, not the serialized mainCamera.
            return Camera.main.ScreenToWorldPoint(mousePosition);
        }

        #endregion

        /// <summary>
        /// Boss and Event modes return the enemy hero nearest the camera's x, Campaign, DarkTower
        /// and Arena return the nearest ally hero, and ARAM_Campaign or any other mode returns
        /// null.
        /// </summary>
        public Transform FindTarget()
        {
            switch (gameMode)
            {
                case GameMode.WorldBoss:
                case GameMode.DailyBoss:
                case GameMode.Event:
                    return EnemyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                case GameMode.Campaign:
                case GameMode.DarkTower:
                case GameMode.Arena:
                    return AllyManager.Instance.GetTheNearstTargetableHero(trans.position.x);
                case GameMode.ARAM_Campaign:
                    return null;
                default:
                    return null;
            }
        }
    }
}
