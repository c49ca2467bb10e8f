using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace SplashEngine
{
    /// <summary>
    /// One player's gamepad and keyboard. Each frame: controllerUpdate() first, the checks,
    /// then SetPreviousState(). A press is down now and up in the previous state.
    /// The keyboard belongs to PlayerIndex.One; the other players see no keys.
    /// </summary>
    public class Input
    {
        static readonly Buttons[] allButtons = (Buttons[])Enum.GetValues(typeof(Buttons));

        PlayerIndex playerIndex;

        public GamePadState currentState;
        GamePadState previousState;
        KeyboardState currentKeyboardState;
        KeyboardState previousKeyboardState;

        /// <summary>
        /// Game time of the current and of the previous state, and when each button now down
        /// went down, for the held (auto-repeat) checks.
        /// </summary>
        TimeSpan currentTime;
        TimeSpan previousTime;
        Dictionary<Buttons, TimeSpan> downSince = new Dictionary<Buttons, TimeSpan>();

        public Input(PlayerIndex playerIndex, Game game)
        {
            this.playerIndex = playerIndex;
        }

        public GamePadState CurrentState
        {
            get { return currentState; }
        }

        public GamePadState PreviousState
        {
            get { return previousState; }
        }

        public GamePadThumbSticks ThumbSticks
        {
            get { return currentState.ThumbSticks; }
        }

        public PlayerIndex GetPlayerIndex()
        {
            return playerIndex;
        }

        public void SetPlayerIndex(PlayerIndex index)
        {
            playerIndex = index;
        }

        /// <summary>
        /// Reads the current gamepad and keyboard state.
        /// </summary>
        public void controllerUpdate()
        {
            currentState = GamePad.GetState(playerIndex);
            if (playerIndex == PlayerIndex.One)
                currentKeyboardState = Keyboard.GetState();
            else
                currentKeyboardState = new KeyboardState();
            currentTime = EngineResources.gameTime.TotalGameTime;

            foreach (Buttons button in allButtons)
            {
                if (!currentState.IsButtonDown(button))
                    downSince.Remove(button);
                else if (!downSince.ContainsKey(button))
                    downSince[button] = currentTime;
            }
        }

        /// <summary>
        /// Keeps the current state as the previous one.
        /// </summary>
        public void SetPreviousState()
        {
            previousState = currentState;
            previousKeyboardState = currentKeyboardState;
            previousTime = currentTime;
        }

        public bool isButtonPressed(Buttons button)
        {
            return currentState.IsButtonDown(button) && previousState.IsButtonUp(button);
        }

        public bool isKeyPressed(Keys key)
        {
            return currentKeyboardState.IsKeyDown(key) && previousKeyboardState.IsKeyUp(key);
        }

        public bool isKeyboardButtonHeld(Keys key)
        {
            return currentKeyboardState.IsKeyDown(key);
        }

        /// <summary>
        /// Auto-repeat: true once the button has been held for seconds, and again every seconds
        /// while it stays down. The press itself is isButtonPressed.
        /// </summary>
        public bool isButtonHeld(Buttons button, float seconds)
        {
            TimeSpan since;
            if (!downSince.TryGetValue(button, out since))
                return false;

            double heldNow = (currentTime - since).TotalSeconds;
            double heldBefore = (previousTime - since).TotalSeconds;

            return heldNow >= seconds && Math.Floor(heldNow / seconds) > Math.Floor(heldBefore / seconds);
        }

        /// <summary>
        /// The thumbstick checks test the stick direction named by the Buttons argument
        /// (LeftThumbstickUp and so on) with the isButtonHeld auto-repeat.
        /// </summary>
        public bool isThumstickHeldUp(Vector2 stick, Buttons button, float repeatSeconds)
        {
            return isButtonHeld(button, repeatSeconds);
        }

        public bool isThumstickHeldDown(Vector2 stick, Buttons button, float repeatSeconds)
        {
            return isButtonHeld(button, repeatSeconds);
        }

        public bool isThumstickHeldLeft(Vector2 stick, Buttons button, float repeatSeconds)
        {
            return isButtonHeld(button, repeatSeconds);
        }

        public bool isThumstickHeldRight(Vector2 stick, Buttons button, float repeatSeconds)
        {
            return isButtonHeld(button, repeatSeconds);
        }

        /// <summary>
        /// The stick's direction in radians, clockwise from up: up 0, right PI/2, down PI,
        /// left -PI/2. Stick Y is up-positive.
        /// </summary>
        public float UpdateThumbStickAngle(Vector2 stick)
        {
            return (float)Math.Atan2(stick.X, stick.Y);
        }
    }
}
