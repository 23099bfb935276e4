/*
 * Switches the menu between gaze selection and gamepad selection and, in gamepad mode, routes
 * button presses to one of four navigation grids. Each frame in gamepad mode, Update reads the
 * head's forward direction and picks the grid for left, right, forward or back. It then applies at
 * most one button press to that grid. Cancel returns to gaze mode. In gaze mode, any of Submit,
 * Left, Right, Up or Down switches to gamepad mode through ToggleInputMode. BeginListening and
 * EndListening turn polling on and off by enabling the component.
 */
using UnityEngine;

namespace Runner.Menu
{
    using InputEngine;

    public class InputModule : MonoBehaviour
    {
        /// <summary>
        /// Gaze-mode selector; its running confirmation countdown is stopped when switching to the
        /// gamepad.
        /// </summary>
        public MenuItemManager menuItemManager;

        /// <summary>
        /// One navigation grid per direction the head can face. Any may be left unset, which leaves
        /// no grid active while facing that way.
        /// </summary>
        public VRNavigation leftVRNavigation, rightVRNavigation, forwardVRNavigation, backVRNavigation;
        /// <summary>
        /// Half-angle of the cone around the left, right and forward axes. It is turned into a
        /// cosine only in Awake, so later changes take effect only after the next Awake.
        /// </summary>
        [Range(0f, 90f)]
        public float facingAngle;
        /// <summary>
        /// True while the gamepad drives the menu; false means gaze selection through the reticle
        /// raycaster.
        /// </summary>
        public bool isUsingJoystick;

        /// <summary>
        /// Cosine of facingAngle, compared directly against the dot products of the head direction
        /// with the world axes.
        /// </summary>
        private float facingDotThreshold;
        private VRNavigation currentVRNavigation;


        protected virtual void Awake()
        {
            facingDotThreshold = Mathf.Cos(facingAngle * Mathf.Deg2Rad);
        }
        protected virtual void Update()
        {
            if (isUsingJoystick)
            {
                // switch back to gaze input if cancel button is hit
                // esential when using a gamepad controller
                if (Input.GetButtonDown("Cancel"))
                {
                    ToggleInputMode();
                }
                else
                {
                    // self-VR navigation logic
                    var forward = Global.mainPlayer.body.head.forward;
                    // With facingAngle 45 the threshold is about 0.707. A head forward of (0.6, 0,
                    // 0.8) gives x = 0.6 and z = 0.8, so the forward grid is chosen.
                    float x = Vector3.Dot(forward, Vector3.right);
                    float z = Vector3.Dot(forward, Vector3.forward);

                    // Left and right are tested before forward, so at facingAngle 90 (threshold 0)
                    // any sideways tilt wins. Whatever matches none of the three falls to back,
                    // including looking straight up or down.
                    if (x < -facingDotThreshold)
                    {
                        SetVRNavigation(leftVRNavigation);
                    }
                    else if (x > facingDotThreshold)
                    {
                        SetVRNavigation(rightVRNavigation);
                    }
                    else if (z > facingDotThreshold)
                    {
                        SetVRNavigation(forwardVRNavigation);
                    }
                    else
                    {
                        SetVRNavigation(backVRNavigation);
                    }

                    // menu item selection logic
                    if (currentVRNavigation != null)
                    {
                        // Only one button acts per frame, in this priority order. Submit invokes
                        // the selected item's action directly, without any gaze countdown.
                        if (Input.GetButtonDown("Submit"))
                        {
                            currentVRNavigation.currentSelectedMenuItem.action.Invoke();
                        }
                        else if (Input.GetButtonDown("Left"))
                        {
                            currentVRNavigation.MoveLeft();
                        }
                        else if (Input.GetButtonDown("Right"))
                        {
                            currentVRNavigation.MoveRight();
                        }
                        else if (Input.GetButtonDown("Up"))
                        {
                            currentVRNavigation.MoveUp();
                        }
                        else if (Input.GetButtonDown("Down"))
                        {
                            currentVRNavigation.MoveDown();
                        }
                    }
                }
            }
            else
            {
                // switch to controller input if any input button is hit
                // essential when using a gamepad controller
                if (Input.GetButtonDown("Submit"))
                {
                    // The press that switches modes only switches. Moves and submits are read from
                    // the next frame on.
                    ToggleInputMode();
                }
                else if (Input.GetButtonDown("Left"))
                {
                    ToggleInputMode();
                }
                else if (Input.GetButtonDown("Right"))
                {
                    ToggleInputMode();
                }
                else if (Input.GetButtonDown("Up"))
                {
                    ToggleInputMode();
                }
                else if (Input.GetButtonDown("Down"))
                {
                    ToggleInputMode();
                }
            }
        }
        public void ToggleInputMode()
        {
            // Both branches flip the flag and swap which selector is live: the grid highlight for
            // gamepad mode, the reticle raycaster for gaze mode.
            if (isUsingJoystick) // was using joystick
            {
                isUsingJoystick = false;
                // Removes the gamepad highlight so it does not stay visible in gaze mode.
                if (currentVRNavigation != null)
                {
                    currentVRNavigation.Deactivate();
                }
                Global.mainPlayer.reticleRaycaster.Activate();
            }
            else // was not using joystick
            {
                // prevent automatic highlighting of current menu item
                menuItemManager.Cancel();
                // The grid last chosen by head direction gets its highlight back at once, before
                // the next Update re-evaluates the facing.
                isUsingJoystick = true;
                if (currentVRNavigation != null)
                {
                    currentVRNavigation.Activate();
                }
                // Deactivated here and reactivated when returning to gaze mode or ending
                // listening, so the raycaster is off while the gamepad is in use.
                Global.mainPlayer.reticleRaycaster.Deactivate();
            }
        }
        public void BeginListening()
        {
            // A disabled MonoBehaviour receives no Update calls, so enabling the component is what
            // starts input polling.
            this.enabled = true;
        }
        /// <summary>
        /// Leaves gaze mode set, with the reticle raycaster back on if the gamepad had turned it
        /// off, so the next BeginListening starts without a highlighted gamepad item.
        /// </summary>
        public void EndListening()
        {
            // The raycaster is only reactivated if gamepad mode had switched it off.
            if (isUsingJoystick)
            {
                Global.mainPlayer.reticleRaycaster.Activate();
            }
            isUsingJoystick = false;
            if (currentVRNavigation != null)
            {
                currentVRNavigation.Deactivate();
            }
            this.enabled = false;
        }

        /// <summary>
        /// Called every gamepad frame. The early return keeps an unchanged grid from being
        /// re-highlighted each frame. The old grid is dehighlighted before the new one is
        /// highlighted, so at most one grid shows a highlight. A null grid leaves none current, and
        /// Update then ignores buttons.
        /// </summary>
        private void SetVRNavigation(VRNavigation vrNavigation)
        {
            if (vrNavigation == currentVRNavigation)
                return;

            if (currentVRNavigation != null)
                currentVRNavigation.Deactivate();

            currentVRNavigation = vrNavigation;
            if (vrNavigation != null)
                currentVRNavigation.Activate();
        }
    }
}
