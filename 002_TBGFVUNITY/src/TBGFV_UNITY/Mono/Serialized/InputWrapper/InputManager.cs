using App.TextLabels;
using WelteLor;
using WelteLor.TBGFV;
using Rewired;
using System;
using System.Collections.Generic;
using System.Text;
using TBGFV.DataModel;
using UnityEngine;

namespace TBGFV_UNITY.Mono.Serialized.InputWrapper
{
    /// <summary>
    /// Wraps Rewired players per game slot and forwards plain device queries to UnityEngine.Input.
    /// Static members read _instance directly, so Instance must have been read at least once before
    /// they are used, or they throw a NullReferenceException.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// Assigned only by the Instance getter. The constructor checks it but never sets it.
        /// </summary>
        public static InputManager _instance;
        private Dictionary<int, Player> _playerConfig;

        /// <summary>
        /// Slots One and Two start mapped to Rewired players 0 and 1. Constructing again after
        /// Instance has been read throws.
        /// </summary>
        public InputManager()
        {
            if (_instance != null)
            {
                throw new Exception("InputManager Already Initialized!");
            }
            // Capacity 4 is only a starting size. AssignPlayer can add more slots.
            _playerConfig = new Dictionary<int, Player>(4);
            _playerConfig[(int)PlayerNum.One] = ReInput.players.GetPlayer(0);
            _playerConfig[(int)PlayerNum.Two] = ReInput.players.GetPlayer(1);
        }

        /// <summary>
        /// Creates the single instance on first read. Nothing guards against two threads making
        /// that first read at once.
        /// </summary>
        public static InputManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new InputManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Maps a slot to the Rewired player whose ID is the integer value of config. This replaces
        /// any earlier mapping, or adds the slot if it had none.
        /// </summary>
        public void AssignPlayer(PlayerNum player, CtrlPresets config)
        {
            _playerConfig[(int)player] = ReInput.players.GetPlayer((int)config);
        }

        //
        // Summary:
        //     Returns true while the virtual button identified by buttonName is held down.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True while the user holds down the button.
        public bool IsButtonHeld(int buttonName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            // The indexer throws KeyNotFoundException for a slot never assigned. The log and false
            // result only cover a slot that was mapped to null. Every per-slot query below follows
            // this same lookup rule.
            if ((config = _playerConfig[(int)player]) != null)
            {
                return config.GetButton(buttonName);
            }
            Debug.LogError(String.Format("A button named '{0}' does not exist in the active input configuration for player {1}", buttonName, player));
            return false;
        }

        //
        // Summary:
        //     Returns true while the virtual button identified by buttonName is held down
        //     in the negative direction.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True while the user holds down the button.
        public bool IsNegativeButtonHeld(int buttonName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            if ((config = _playerConfig[(int)player]) != null)
            {
                return config.GetNegativeButton(buttonName);
            }
            Debug.LogError(String.Format("A button named '{0}' does not exist in the active input configuration for player {1}", buttonName, player));
            return false;
        }

        //
        // Summary:
        //     Returns true during the frame the user pressed down the virtual button identified
        //     by buttonName.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True during the frame the user starts pressing down the button.
        public bool IsButtonDown(int buttonName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            if ((config = _playerConfig[(int)player]) != null)
            {
                return config.GetButtonDown(buttonName);
            }
            Debug.LogError(String.Format("A button named '{0}' does not exist in the active input configuration for player {1}", buttonName, player));
            return false;
        }

        //
        // Summary:
        //     Returns true during the frame the user pressed down the virtual button identified
        //     by buttonName in the negative direction.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True during the frame the user starts pressing down the button.
        public bool IsNegativeButtonDown(int buttonName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            if ((config = _playerConfig[(int)player]) != null)
            {
                return config.GetNegativeButtonDown(buttonName);
            }
            Debug.LogError(String.Format("A button named '{0}' does not exist in the active input configuration for player {1}", buttonName, player));
            return false;
        }

        //
        // Summary:
        //     Returns the value of the virtual axis identified by axisName.
        //
        // Parameters:
        //   axisName:
        //     The action ID of the axis.
        //
        //   player:
        //      Which player from which to query the input.
        //
        //
        // Returns:
        //     The axis vlaue.
        public float GetAxisValue(int axisName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            if ((config = _playerConfig[(int)player]) != null)
            {
                // A slot mapped to null yields 0, so the axis tests below read it as centred.
                return config.GetAxis(axisName);
            }
            Debug.LogError(String.Format("An axis named '{0}' does not exist in the active input configuration for player {1}", axisName, player));
            return 0;
        }

        //
        // Summary:
        //     Returns true if a virtual axis identified by axisName is moving
        //     in the positive direction.
        //
        //
        // Parameters:
        //   axisName:
        //     The action ID of the axis.
        //
        //   player:
        //      Which player from which to query the input.
        //
        //
        // Returns:
        //     True or false depending on if the axis identified by axisName
        //     is moving in the positive direction.
        public bool IsAxisPositive(int axisName, PlayerNum player = PlayerNum.One)
        {
            // 0.25 acts as a dead zone: 0.2 reads false and 0.25 reads true.
            return GetAxisValue(axisName, player) >= 0.25f;
        }

        //
        // Summary:
        //     Returns true if a virtual axis identified by axisName is moving
        //     in the negative direction.
        //
        //
        // Parameters:
        //   axisName:
        //     The action ID of the axis.
        //
        //   player:
        //      Which player from which to query the input.
        //
        //
        // Returns:
        //     True or false depending on if the axis identified by axisName
        //     is moving in the negative direction.
        public bool IsAxisNegative(int axisName, PlayerNum player = PlayerNum.One)
        {
            // Mirror of IsAxisPositive: -0.25 counts and -0.2 does not.
            return GetAxisValue(axisName, player) <= -0.25f;
        }

        //
        // Summary:
        //     Returns the value of the virtual axis identified by axisName
        //     with no smoothing filtering applied.
        //
        //
        // Parameters:
        //   axisName:
        //     The action ID of the axis.
        //
        //
        // Returns:
        //     The axis vlaue.
        public static float GetAxisRaw(int axisName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            // Reads _instance directly, so Instance must already have been created.
            if ((config = _instance._playerConfig[(int)player]) != null)
            {
                return config.GetAxisRaw(axisName);
            }
            Debug.LogError(String.Format("An axis named '{0}' does not exist in the active input configuration for player {1}", axisName, player));
            return 0;
        }

        //
        // Summary:
        //     Returns true while the virtual button identified by buttonName is held down.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True while the user holds down the button.
        public static bool CheckButtonHeld(int buttonName, PlayerNum player = PlayerNum.One)
        {
            // Needs Instance created first, otherwise _instance is null here.
            return _instance.IsButtonHeld(buttonName, player);
        }

        //
        // Summary:
        //     Returns true during the frame the user pressed down the virtual button identified
        //     by buttonName.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True during the frame the user starts pressing down the button.
        public static bool CheckButtonDown(int buttonName, PlayerNum player = PlayerNum.One)
        {
            return _instance.IsButtonDown(buttonName, player);
        }

        //
        // Summary:
        //     Returns true during the frame the user releases the virtual button identified
        //     by buttonName.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True during the frame the user releases the button.
        public static bool CheckButtonUp(int buttonName, PlayerNum player = PlayerNum.One)
        {
            Player config;
            // Same precondition and lookup rule as GetAxisRaw.
            if ((config = _instance._playerConfig[(int)player]) != null)
            {
                return config.GetButtonUp(buttonName);
            }
            Debug.LogError(String.Format("A button named '{0}' does not exist in the active input configuration for player {1}", buttonName, player));
            return false;
        }

        //
        // Summary:
        //     Returns true while the virtual button identified by buttonName is held down
        //     in the negative direction.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True while the user holds down the button.
        public static bool CheckNegativeButtonHeld(int buttonName, PlayerNum player = PlayerNum.One)
        {
            return _instance.IsNegativeButtonHeld(buttonName, player);
        }

        //
        // Summary:
        //     Returns true during the frame the user pressed down the virtual button identified
        //     by buttonName in the negative direction.
        //
        // Parameters:
        //   buttonName:
        //     The action ID of the button.
        //
        //   player:
        //      Which player from which to query the input.
        //
        // Returns:
        //     True during the frame the user starts pressing down the button.
        public static bool CheckNegativeButtonDown(int buttonName, PlayerNum player = PlayerNum.One)
        {
            return _instance.IsNegativeButtonDown(buttonName, player);
        }

        /// <summary>
        /// System-player queries bypass the slot table. They answer the same whatever AssignPlayer
        /// has mapped.
        /// </summary>
        internal static bool IsSystemButtonHeld(int actionID)
        {
            return ReInput.players.SystemPlayer.GetButton(actionID);
        }

        internal static bool IsSystemButtonDown(int actionID)
        {
            return ReInput.players.SystemPlayer.GetButtonDown(actionID);
        }

        public static bool IsSystemNegativeButtonHeld(int actionID)
        {
            return ReInput.players.SystemPlayer.GetNegativeButton(actionID);
        }

        public static bool IsSystemNegativeButtonDown(int actionID)
        {
            return ReInput.players.SystemPlayer.GetNegativeButtonDown(actionID);
        }

        /// <summary>
        /// True on the frame that slot's player presses the menu action (the NavAction value is
        /// its action ID).
        /// </summary>
        public static bool GetInput(NavAction action, PlayerNum player)
        {
            return CheckButtonDown((int)action, player);
        }

        /// <summary>
        /// Gets the name of the element bound to an Action
        /// </summary>
        /// <param name="actionid">The ID of the input action</param>
        /// <param name="ax">The Axis to analyze. (Optional)</param>
        /// <returns>The element name, or "Action Not Found"</returns>
        public static string GetActionElementName(int actionid, Pole ax = Pole.Positive)
        {
            // Always reads Rewired player 0, not the player mapped to a slot, so remapping a slot
            // never changes the name returned.
            var maps = ReInput.players.GetPlayer(0).controllers.maps.ButtonMapsWithAction(actionid, false);

            ActionElementMap act = null;
            foreach (var m in maps)
            {
                // Takes the first map whose contribution matches ax. When maps exist but none
                // matches that pole, the result is still "Action Not Found".
                if (m.axisContribution == ax)
                {
                    act = m;
                    break;
                }
            }
            return act == null ? "Action Not Found" : act.elementIdentifierName;
        }

        public override string ToString()
        {
            // Key 0 must be present or the indexer throws before the null check.
            Player p = _playerConfig[0];
            if (p == null)
            {
                return "No Configurations Loaded For P1";
            }
            StringBuilder sb = new StringBuilder();
            return sb.ToString();
        }

        #region Double Bindings
        /// <summary>
        /// Pass-throughs to UnityEngine.Input so callers use one input class. Only anyKey and
        /// anyKeyDown also consult a controller.
        /// </summary>
        public static Vector3 acceleration
        {
            get
            {
                return Input.acceleration;
            }
        }
        public static int accelerationEventCount
        {
            get
            {
                return Input.accelerationEventCount;
            }
        }
        public static AccelerationEvent[] accelerationEvents
        {
            get
            {
                return Input.accelerationEvents;
            }
        }
        public static bool anyKey
        {
            get
            {
                // Needs _instance set and a non-null player stored under key 0.
                return Input.anyKey || _instance._playerConfig[0].GetAnyButton();
            }
        }
        public static bool anyKeyDown
        {
            get
            {
                // Same requirements as anyKey.
                return Input.anyKeyDown || _instance._playerConfig[0].GetAnyButtonDown();
            }
        }
        public static Compass compass
        {
            get
            {
                return Input.compass;
            }
        }
        public static bool compensateSensors
        {
            get
            {
                return Input.compensateSensors;
            }
            set
            {
                Input.compensateSensors = value;
            }
        }
        public static string compositionString
        {
            get
            {
                return Input.compositionString;
            }
        }
        public static Vector2 compositionCursorPos
        {
            get
            {
                return Input.compositionCursorPos;
            }
            set
            {
                Input.compositionCursorPos = value;
            }
        }
        public static DeviceOrientation deviceOrientation
        {
            get
            {
                return Input.deviceOrientation;
            }
        }
        public static Gyroscope gyro
        {
            get
            {
                return Input.gyro;
            }
        }
        public static IMECompositionMode imeCompositionMode
        {
            get
            {
                return Input.imeCompositionMode;
            }
            set
            {
                Input.imeCompositionMode = value;
            }
        }
        public static bool imeIsSelected
        {
            get
            {
                return Input.imeIsSelected;
            }
        }
        public static string inputString
        {
            get
            {
                return Input.inputString;
            }
        }
        public static LocationService location
        {
            get
            {
                return Input.location;
            }
        }
        public static Vector2 mousePosition
        {
            get
            {
                return Input.mousePosition;
            }
        }
        public static bool mousePresent
        {
            get
            {
                return Input.mousePresent;
            }
        }
        public static bool multiTouchEnabled
        {
            get
            {
                return Input.multiTouchEnabled;
            }
            set
            {
                Input.multiTouchEnabled = value;
            }
        }
        public static int touchCount
        {
            get
            {
                return Input.touchCount;
            }
        }
        public static Touch[] touches
        {
            get
            {
                return Input.touches;
            }
        }
        public static AccelerationEvent GetAccelerationEvent(int index)
        {
            return Input.GetAccelerationEvent(index);
        }
        public static bool IsKeyHeld(KeyCode key)
        {
            return Input.GetKey(key);
        }
        public static bool IsKeyDown(KeyCode key)
        {
            return Input.GetKeyDown(key);
        }
        public static bool IsKeyUp(KeyCode key)
        {
            return Input.GetKeyUp(key);
        }
        public static bool IsMouseButtonHeld(int button)
        {
            return Input.GetMouseButton(button);
        }
        public static bool IsMouseButtonDown(int button)
        {
            return Input.GetMouseButtonDown(button);
        }
        public static bool IsMouseButtonUp(int button)
        {
            return Input.GetMouseButtonUp(button);
        }
        public static Touch GetTouch(int index)
        {
            return Input.GetTouch(index);
        }
        public static string[] GetJoystickNames()
        {
            return Input.GetJoystickNames();
        }
        public static void ResetInputAxes()
        {
            Input.ResetInputAxes();
        }
        #endregion
    }
}
