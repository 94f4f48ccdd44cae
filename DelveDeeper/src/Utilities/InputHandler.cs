/*
 * Maps game commands to keyboard keys and gamepad buttons and turns their held state into a
 * per-command active flag on each call of CheckInput. Each command latches the first held trigger
 * found in registration order. While that trigger stays down, the command fires at once and then
 * repeats only after more than inputresolution ticks, and releasing it clears the latch. Callers
 * register triggers, call one CheckInput overload every frame, then read results with
 * IsCommandActive.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace DelveDeeper.Utilities
{
	public class InputHandler
	{
		/// <summary>
		/// Repeat delay in TimeSpan ticks of 100 ns, so 5000000 ticks is half a second between
		/// repeats of a held trigger.
		/// </summary>
		int inputresolution = 5000000;
		
		bool allowInput = true;
		
		/// <summary>
		/// Holds an entry only for commands that have had a trigger registered; any other command
		/// reads as inactive.
		/// </summary>
		Dictionary<Command, CommandData> commands = new Dictionary<Command, CommandData>();
		
		public void CheckInput(GameTime gt, PlayerIndex pi)
		{
			KeyboardState kb = Keyboard.GetState();
			GamePadState gp = GamePad.GetState(pi);
			bool isdown = false;
			
			// While input is off, no command reads as active; the latched inputs are kept.
			if (!allowInput) {
				foreach (var command in commands)
					command.Value.triggered = false;
				return;
			}
			
			foreach (var command in commands) {
				// Cleared first so a command is active only in a frame where a check below sets
				// it.
				command.Value.triggered = false;
				if (command.Value.lastTrigger != null) {
					if (command.Value.lastTrigger.is_button)
						isdown = gp.IsButtonDown(command.Value.lastTrigger.button);
					else
						isdown = kb.IsKeyDown(command.Value.lastTrigger.key);
					if (isdown) {
						// Repeat gate: with lastInput at 10,000,000, a check at 13,000,000 gives
						// 3,000,000, not above 5,000,000, so false; at 15,000,001 it fires and
						// restarts the wait.
						command.Value.triggered = gt.TotalGameTime.Ticks - command.Value.lastInput > inputresolution;
						// Zoom commands skip the delay and stay active in every frame their
						// trigger is held.
						if ((command.Key == Command.ZOOMIN) || (command.Key == Command.ZOOMOUT))
							command.Value.triggered = true;
						if(command.Value.triggered)
							command.Value.lastInput = gt.TotalGameTime.Ticks;
					} else {
						// On release the command is inactive this frame even if another of its
						// triggers is down; the scan below finds that one on the next call.
						command.Value.lastTrigger = null;
						command.Value.lastInput = 0;
					}
				} else {
					// The first held trigger in list order wins and fires immediately, since a
					// fresh press has no delay.
					foreach (var el in command.Value.triggers) {
						if (el.is_button)
							command.Value.triggered = gp.IsButtonDown(el.button);
						else
							command.Value.triggered = kb.IsKeyDown(el.key);
						if (command.Value.triggered) {
							command.Value.lastTrigger = el;
							command.Value.lastInput = gt.TotalGameTime.Ticks;
							break;
						}
					}
					if (!command.Value.triggered) {
						command.Value.lastInput = 0;
						command.Value.lastTrigger = null;
					}
				}
			}
		}
		
		/// <summary>
		/// Keyboard-only variant of the check above: it never reads a gamepad and tests every
		/// trigger through its key field.
		/// </summary>
		public void CheckInput(GameTime gt)
		{
			KeyboardState kb = Keyboard.GetState();
			bool isdown = false;
			
			if (!allowInput) {
				foreach (var command in commands)
					command.Value.triggered = false;
				return;
			}
			
			foreach (var command in commands) {
				command.Value.triggered = false;
				if (command.Value.lastTrigger != null) {
					isdown = kb.IsKeyDown(command.Value.lastTrigger.key);
					if (isdown) {
						command.Value.triggered = gt.TotalGameTime.Ticks - command.Value.lastInput > inputresolution;
						if ((command.Key == Command.ZOOMIN) || (command.Key == Command.ZOOMOUT))
							command.Value.triggered = true;
						if(command.Value.triggered)
							command.Value.lastInput = gt.TotalGameTime.Ticks;
					} else {
						command.Value.lastTrigger = null;
						command.Value.lastInput = 0;
					}
				} else {
					foreach (var el in command.Value.triggers) {
						command.Value.triggered = kb.IsKeyDown(el.key);
						if (command.Value.triggered) {
							command.Value.lastTrigger = el;
							command.Value.lastInput = gt.TotalGameTime.Ticks;
							break;
						}
					}
					if (!command.Value.triggered) {
						command.Value.lastInput = 0;
						command.Value.lastTrigger = null;
					}
				}
			}
		}
		
		public void RegisterTrigger(Command command, Keys key)
		{
			if (!commands.ContainsKey(command))
				commands[command] = new CommandData();
			// A key already bound to this command is not added twice.
			foreach (var el in commands[command].triggers)
				if ((!el.is_button) && el.key == key)
					return;
			commands[command].triggers.Add(new InputElement(key));
		}
		
		public void RegisterTrigger(Command command, Buttons button)
		{
			if (!commands.ContainsKey(command))
				commands[command] = new CommandData();
			foreach (var el in commands[command].triggers)
				if (el.is_button && el.button == button)
					return;
			commands[command].triggers.Add(new InputElement(button));
		}
		
		public void DeregisterTrigger(Command command, Keys key)
		{
			if (!commands.ContainsKey(command))
				return;
			foreach (var el in commands[command].triggers) {
				if ((!el.is_button) && el.key == key) {
					// Returning right after Remove is required, because continuing the foreach
					// over the changed list would throw InvalidOperationException; only the first
					// match is removed.
					commands[command].triggers.Remove(el);
					return;
				}
			}
		}
		
		public void DeregisterTrigger(Command command, Buttons button)
		{
			if (!commands.ContainsKey(command))
				return;
			foreach (var el in commands[command].triggers) {
				if (el.is_button && el.button == button) {
					commands[command].triggers.Remove(el);
					return;
				}
			}
		}
		
		public bool IsCommandActive(Command command)
		{
			if (!commands.ContainsKey(command))
				return false;
			return commands[command].triggered;
		}

		public bool AllowInput
		{
			get
			{
				return allowInput;
			}
			set
			{
				allowInput = value;
			}
		}
	}
}
