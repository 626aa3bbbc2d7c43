/*
 * Drives a hex-grid selection cursor and camera pan from a gamepad on the robot map. It turns
 * stick and button input into cursor steps, accept and battle events, and hover info pop-ups. Init
 * must run first: it builds the input controller and the mouse camera controller and subscribes to
 * input-mode changes, and from then on the cursor counts as visible only while it is both active
 * and in gamepad mode. Show binds the player robot and snaps the cursor near it. UpdateController,
 * called each frame, reads gamepad input only when active and in gamepad mode, steps the cursor,
 * pans the camera and then advances the mouse camera controller. Each step is checked through
 * CanMoveToDirection, CanMoveToHex and CanAttackRobotOnHexData against the grid model and the
 * bound robot.
 */
using InControl;
using System;
using System.Linq;
using UnityEngine;

public class RMGamePadCursorController
{
    /// <summary>
    /// Raised with the new cursor coordinate after each successful step and whenever UpdateHexCoord
    /// re-snaps the cursor.
    /// </summary>
    public event Action<AxCoord> OnMove;
    /// <summary>
    /// Raised on Action1 when the cursor hex has no robot.
    /// </summary>
    public event Action<AxCoord> OnAccept;
    /// <summary>
    /// Raised on Action1 when the cursor hex holds a robot other than the bound one.
    /// </summary>
    public event Action<AxCoord> OnBattle;
    public event Action<bool> OnVisibleChange;
    public RMScene scene { get; private set; }
    /// <summary>
    /// Hex under the cursor; it is first set by UpdateHexCoord, which returns without setting it
    /// while no robot is bound.
    /// </summary>
    public HexData hexData { get; private set; }
    public RMRobotController robotController { get; private set; }
    public bool isActive { get; private set; }
    public bool isVisible { get; private set; }

    /// <summary>
    /// Minimum seconds between cursor steps while a direction is held.
    /// </summary>
    private const float cursorRepeatTime = 0.25f;
    private InputController inputController;
    private bool inCameraMove;
    /// <summary>
    /// Counts up every frame and is reset only by a successful step, so after a pause the first
    /// push steps at once and a held stick repeats every 0.25 s.
    /// </summary>
    private float cursorRepeatTimer;
    private RMMouseCameraController cameraController;
    private const int cameraDirectionY = 1;
    private const float cameraMoveSpeed = 25f;
    /// <summary>
    /// Seconds the cursor has rested on the current hex; the info pop-up is probed once this
    /// exceeds 1.5.
    /// </summary>
    private float currentHexTimer;
    private bool isPopUpHelpEnabled;

    public void Init(RMScene scene)
    {
        this.scene = scene;
        inputController = new InputController(InputIndex.Any);
        inCameraMove = false;

        // Runs before cameraController is created, which is why SetCursorActive checks it for
        // null.
        SetCursorActive(false);

        cameraController = new RMMouseCameraController(scene);

        // Seeds isVisible from the current mode, because the event only reports later changes.
        HandleOnInputMethodChange(PersistentMonoSingleton<UIInputManager>.Instance.currentInputMode);
        // Removing the handler before adding it keeps a single subscription if Init runs more than
        // once.
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange += HandleOnInputMethodChange;
    }

    /// <summary>
    /// This class is not a MonoBehaviour, so Unity never calls this; the map scene calls it when it
    /// dies.
    /// </summary>
    public void OnDestroy()
    {
        if (PersistentMonoSingleton<UIInputManager>.Instance != null)
        {
            PersistentMonoSingleton<UIInputManager>.Instance.OnInputMethodChange -= HandleOnInputMethodChange;
        }
    }

    /// <summary>
    /// This is the value sent through OnVisibleChange.
    /// </summary>
    private bool IsCursorVisible
    {
        get
        {
            return isActive && isVisible;
        }
    }

    public void SetCursorActive(bool isActive)
    {
        this.isActive = isActive;
        if (isActive)
        {
            // Activation re-snaps the cursor to the bound robot and re-reads the pop-up preference
            // from the save, so a changed setting takes effect on the next activation.
            UpdateHexCoord();
            isPopUpHelpEnabled = GameSaveManager.RetrieveBoolValue(GameSaveDataId.isPopUpHelpEnabled);

        }
        else
        {
            // Deactivation clears the hover timer and hides any open pop-up.
            currentHexTimer = 0f;
            RMapMessageBus.DispatchOnHideInfoPopUp();
        }

        if (OnVisibleChange != null)
        {
            OnVisibleChange(IsCursorVisible);
        }

        if (cameraController != null)
        {
            cameraController.SetActive(isActive);
        }
    }

    public void UpdateController(float deltaTime)
    {
        if (!isActive)
        {
            return;
        }
        // Outside gamepad mode all gamepad handling is skipped, but the mouse camera controller
        // below still updates.
        if(PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode)
        {
            inputController.Update();

            // Any left or right stick direction counts as leaving the hover, so the timer resets
            // and the pop-up closes.
            if (inputController.IsDirectionPressed() || inputController.IsRightStickDirectionPressed())
            {
                currentHexTimer = 0f;
                RMapMessageBus.DispatchOnHideInfoPopUp();
            }

            if (inputController.GetButtonDown(InputController.ButtonName.Action1))
            {
                // On a robot hex, Action1 only starts a battle against a different robot; pressing
                // on the bound robot's own hex raises no event.
                if (hexData.HasRobot)
                {
                    if (hexData.robotController != robotController && OnBattle != null)
                    {
                        OnBattle(hexData.hexCoord);
                    }
                }
                else
                {
                    if (OnAccept != null)
                    {
                        OnAccept(hexData.hexCoord);
                    }
                }

                currentHexTimer = 0f;
                RMapMessageBus.DispatchOnHideInfoPopUp();
            }
            else
            {
                // Hover time accumulates only on frames without Action1.
                currentHexTimer += Time.deltaTime;
                // After 1.5 s, with pop-ups enabled, outside video-capture mode and with no
                // tutorial running, the hex centre is projected to screen space and probed through
                // the mouse cursor's interactable lookup. This repeats every frame after the
                // threshold.
                if(isPopUpHelpEnabled && !GameConfig.isVideoCaptureMode && !PersistentMonoSingleton<Main>.Instance.useTutorial && currentHexTimer > 1.5f)
                {
                    var targetHexWorldCoordinate = scene.model.grid.model.RetrieveHexPosition(hexData.hexCoord);
                    var positionInScreenSpace = scene.view.gameCamera.cachedCamera.WorldToScreenPoint(targetHexWorldCoordinate);
                    var interactable = scene.model.mouseCursor.CheckForInteractable(positionInScreenSpace);
                    if (interactable != null && interactable.isPopUpInteractable)
                    {
                        RMapMessageBus.DispatchOnShowInfoPopUp(interactable);
                    }
                    else
                    {
                        RMapMessageBus.DispatchOnHideInfoPopUp();
                    }
                }
            }

            // Stepping runs after the Action1 check, so Action1 acts on the hex that was selected
            // before this frame's move.
            UpdateCursorMove();
            UpdateCameraMove();
        }

        cameraController.Update();
    }

    /// <summary>
    /// Each axis falls back to the D-pad only when that stick axis is exactly 0, and at most one
    /// step is made per repeat interval.
    /// </summary>
    private void UpdateCursorMove()
    {
        float x = inputController.GetAxis(InputController.AxisName.LHorizontal);
        float y = inputController.GetAxis(InputController.AxisName.LVertical);

        if (x == 0f)
        {
            x = inputController.GetAxis(InputController.AxisName.DPadX);
        }
        if (y == 0f)
        {
            y = inputController.GetAxis(InputController.AxisName.DPadY);
        }            

        cursorRepeatTimer += Time.deltaTime;
        if (cursorRepeatTimer >= cursorRepeatTime)
        {            
            // Dead zone of 0.1: below it nothing moves and the timer keeps running.
            if (Mathf.Abs(x) > 0.1f || Mathf.Abs(y) > 0.1f)
            {
                // Y is negated before the angle is measured against up. The branches treat 45–135
                // as the right-hand arc and 225–315 as the left-hand arc, with the arcs near 0/360
                // and 180 as up and down. A boundary value goes to the first branch that matches,
                // so exactly 45 is treated as right-hand.
                var angle = CustomMath.SignedAngle(new Vector2(0, 1f), new Vector2(x, -y));                

                // The right-hand arc has three bands: 45–75 tries up-right then right, 115–135
                // tries down-right then right, and 75–115 tries right, then up-right, then
                // down-right. For example, 60 tries AxUpRight and, if that is blocked, AxRight.
                if(angle >= 45 && angle <= 135)
                {
                    if(angle <= 75)
                    {
                        if(CanMoveToDirection(HexMath.AxUpRight))
                        {
                            MoveCursorToDirection(HexMath.AxUpRight);
                        }
                        else if (CanMoveToDirection(HexMath.AxRight))
                        {
                            MoveCursorToDirection(HexMath.AxRight);
                        }
                    }
                    else if(angle >= 115)
                    {
                        if(CanMoveToDirection(HexMath.AxDownRight))
                        {
                            MoveCursorToDirection(HexMath.AxDownRight);
                        }
                        else if(CanMoveToDirection(HexMath.AxRight))
                        {
                            MoveCursorToDirection(HexMath.AxRight);
                        }
                    }
                    else
                    {
                        if (CanMoveToDirection(HexMath.AxRight))
                        {
                            MoveCursorToDirection(HexMath.AxRight);
                        }
                        else if (CanMoveToDirection(HexMath.AxUpRight))
                        {
                            MoveCursorToDirection(HexMath.AxUpRight);
                        }
                        else if (CanMoveToDirection(HexMath.AxDownRight))
                        {
                            MoveCursorToDirection(HexMath.AxDownRight);
                        }
                    }
                }
                else if (angle >= 225 && angle <= 315)
                {                    
                    if (angle >= 285)
                    {
                        if (CanMoveToDirection(HexMath.AxUpLeft))
                        {
                            MoveCursorToDirection(HexMath.AxUpLeft);
                        }
                        else if(CanMoveToDirection(HexMath.AxLeft))
                        {
                            MoveCursorToDirection(HexMath.AxLeft);
                        }
                    }
                    else if(angle <= 255)
                    {
                        if (CanMoveToDirection(HexMath.AxDownLeft))
                        {
                            MoveCursorToDirection(HexMath.AxDownLeft);
                        }
                        else if (CanMoveToDirection(HexMath.AxLeft))
                        {
                            MoveCursorToDirection(HexMath.AxLeft);
                        }
                    }
                    else
                    {
                        if (CanMoveToDirection(HexMath.AxLeft))
                        {
                            MoveCursorToDirection(HexMath.AxLeft);
                        }
                        else if (CanMoveToDirection(HexMath.AxUpLeft))
                        {
                            MoveCursorToDirection(HexMath.AxUpLeft);
                        }
                        else if (CanMoveToDirection(HexMath.AxDownLeft))
                        {
                            MoveCursorToDirection(HexMath.AxDownLeft);
                        }
                    }                 
                }
                else if (angle >= 0f && angle <= 45)
                {
                    if(CanMoveToDirection(HexMath.AxUpRight))
                    {
                        MoveCursorToDirection(HexMath.AxUpRight);
                    }
                    else if (angle <= 10 && CanMoveToDirection(HexMath.AxUpLeft))
                    {
                        MoveCursorToDirection(HexMath.AxUpLeft);
                    }                    
                }
                else if(angle <= 360f && angle >= 315)
                {
                    if (CanMoveToDirection(HexMath.AxUpLeft))
                    {
                        MoveCursorToDirection(HexMath.AxUpLeft);
                    }
                    else if (angle >= 350 && CanMoveToDirection(HexMath.AxUpRight))
                    {
                        MoveCursorToDirection(HexMath.AxUpRight);
                    }                    
                }
                else if (angle >= 135 && angle <= 180f)
                {
                    if (CanMoveToDirection(HexMath.AxDownRight))
                    {
                        MoveCursorToDirection(HexMath.AxDownRight);
                    }
                    else if (angle >= 145 && CanMoveToDirection(HexMath.AxDownLeft))
                    {
                        MoveCursorToDirection(HexMath.AxDownLeft);
                    }
                }
                else if (angle >= 180 && angle <= 225)
                {
                    if (CanMoveToDirection(HexMath.AxDownLeft))
                    {
                        MoveCursorToDirection(HexMath.AxDownLeft);
                    }
                    else if(angle <= 190 && CanMoveToDirection(HexMath.AxDownRight))
                    {
                        MoveCursorToDirection(HexMath.AxDownRight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Uses the right stick of user 0's active device, scaled by frame time and cameraMoveSpeed.
    /// Full right deflection at 60 fps moves about 1 × 0.0167 × 25 ≈ 0.42 world units along X per
    /// frame, and stick Y drives world Z.
    /// </summary>
    private void UpdateCameraMove()
    {
        InputDevice inputDevice = PersistentMonoSingleton<UserManager>.Instance.GetActiveInputDeviceForUser(0);
        var x = inputDevice.RightStick.Value.x;
        var y = inputDevice.RightStick.Value.y;

        x = x * Time.deltaTime * cameraMoveSpeed;
        y = y * Time.deltaTime * cameraMoveSpeed;        
        y *= cameraDirectionY;


        // inCameraMove detects edges, so start-drag and end-drag fire only on changes between
        // moving and still.
        if (x == 0f && y == 0f)
        {
            if (inCameraMove)
            {
                inCameraMove = false;
                scene.view.gameCamera.DispatchOnEndDrag();
            }
        }
        else
        {
            if (!inCameraMove)
            {
                inCameraMove = true;
                scene.view.gameCamera.DispatchOnStartDrag();
            }            
            
            Vector3 position = scene.view.gameCamera.transform.position + new Vector3(x, 0f, y);
            scene.view.gameCamera.SetPosition(position);
        }
    }

    /// <summary>
    /// Rechecks the target before moving; zeroing cursorRepeatTimer makes the next held step wait
    /// the full 0.25 s.
    /// </summary>
    private void MoveCursorToDirection(AxCoord direction)
    {        
        var axPosition = hexData.hexCoord + direction;
        var newHex = scene.model.grid.model.RetrieveHexData(axPosition);
        if (newHex != null && CanMoveToHex(newHex))
        {
            hexData = newHex;
            currentHexTimer = 0f;
            RMapMessageBus.DispatchOnHideInfoPopUp();
            cursorRepeatTimer = 0f;            
            if (OnMove != null)
            {
                OnMove(axPosition);
            }
        }
    }

    /// <summary>
    /// True only if the neighbouring coordinate exists in the grid and CanMoveToHex accepts it.
    /// </summary>
    public bool CanMoveToDirection(AxCoord direction)
    {
        var axPosition = hexData.hexCoord + direction;
        var newHex = scene.model.grid.model.RetrieveHexData(axPosition);
        if(newHex != null)
        {
            return CanMoveToHex(newHex);
        }
        return false;
    }

    /// <summary>
    /// A hex with an AI robot the bound robot can attack always allows entry. Any other hex must
    /// appear by coordinate in the grid model's move list, or the robot must be able to teleport
    /// and the hex must not be dark. The parameter shadows the cursor's hexData field.
    /// </summary>
    private bool CanMoveToHex(HexData hexData)
    {
        if (!CanAttackRobotOnHexData(hexData))
        {
            return scene.model.grid.model.hexMoveDataList.Select(h => h.hexCoord).ToList().Contains(hexData.hexCoord) ||
                (robotController.CanTeleport && !hexData.IsDark);
        }
        return true;
    }

    /// <summary>
    /// A hex without an AI robot is never attackable; one with an AI robot is attackable when the
    /// bound robot can move and attack it or already stands adjacent to it.
    /// </summary>
    public bool CanAttackRobotOnHexData(HexData hexData)
    {
        if (hexData.HasAIRobot)
        {
            var robotCanAttack = robotController.CanMoveAndAttackRobotOnHex(hexData);
            var hexAdjacent = scene.model.grid.model.isAdjacent(robotController.model.hexCoord, hexData.hexCoord);
            return robotCanAttack || hexAdjacent;
        }
        return false;
    }

    /// <summary>
    /// Binds the robot whose options the cursor reflects and snaps the cursor to it.
    /// </summary>
    public void Show(RMRobotController robotController)
    {
        this.robotController = robotController;        
        UpdateHexCoord();        
    }

    /// <summary>
    /// Starts on the robot's hex but jumps to the first neighbour, in retrieveNeighbours order,
    /// that holds an AI robot, so an adjacent enemy is preselected.
    /// </summary>
    private void UpdateHexCoord()
    {
        if (robotController == null)
        {
            return;
        }

        hexData = scene.model.grid.model.RetrieveHexData(robotController.model.hexCoord);

        var neighbours = scene.model.grid.model.retrieveNeighbours(robotController.model.hexCoord);

        for (int i = 0; i < neighbours.Count; i++)
        {
            var ndHexData = scene.model.grid.model.RetrieveHexData(neighbours[i]);
            if (ndHexData.HasAIRobot)
            {
                hexData = ndHexData;
                break;
            }
        }

        if (OnMove != null)
        {
            OnMove(hexData.hexCoord);
        }        
    }

    /// <summary>
    /// Visibility follows the manager's gamepad mode. Any mode change also re-snaps the cursor to
    /// the bound robot, and leaving gamepad mode clears the pop-up.
    /// </summary>
    private void HandleOnInputMethodChange(InputMode inputMode)
    {
        isVisible = PersistentMonoSingleton<UIInputManager>.Instance.IsGamepadInputMode;
        if (OnVisibleChange != null)
        {
            OnVisibleChange(IsCursorVisible);
        }

        if(robotController != null)
        {
            Show(robotController);
        }
        if(!isVisible)
        {
            currentHexTimer = 0f;
            RMapMessageBus.DispatchOnHideInfoPopUp();
        }
    }
}
