/*
 * Tracks a level's goals for tokens and several board piece kinds, each with a target Needed, an
 * achieved Value and a displayed ValueAnim that trails it. Start must run first: it reads three
 * token sprite names from Board.board, unlinks every task button, and gives each goal with Needed
 * above zero the next free button with a sprite and localized text. Each frame Update animates
 * every goal, and every three seconds it recounts wood, metal and gold tiles. Completed needs all
 * eleven goals done, and Skip forces them all there.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

namespace Match3Board
{
	/// <summary>
	/// One goal: Value is the achieved count, ValueAnim is the displayed count that climbs toward
	/// it, and Needed is the target.
	/// </summary>
	[Serializable]
	public class BoardObjectiveUpdate
	{
		public int Value;
		public float ValueAnim;
		public int _Needed;
		public Task _Task;
		
		
		public int Needed {
			get { return _Needed; }
			// Setting a new target also resets progress to zero, so assign Needed before any
			// Value.
			set {
				_Needed = value;
				Value = 0;
				ValueAnim = 0;
			}
		}

		public Task Task {
			get { return _Task; }
			set {
				_Task = value;
				// Unity's object-to-bool check skips the back link for null or destroyed
				// components; that link is what lets EmptyTask treat the button as taken.
				if(value)
				{
					_Task.Objective = this;
				}
			}
		}

		/// <summary>
		/// ValueAnim rises 5 per second, clamped to Value; for example, with Value 3 it climbs from
		/// 0 to 3 in 0.6 s. Task.Completed fires in the frame ValueAnim reaches Needed, and after
		/// that the outer check stops all updates unless Needed is set again. With no Task, nothing
		/// animates.
		/// </summary>
		public void Update()
		{
			if(Task != null)
			{
				if(ValueAnim < Needed)
				{
					if(ValueAnim < Value)
					{
						ValueAnim += Time.deltaTime*5;
						ValueAnim = Mathf.Clamp(ValueAnim, 0, Value);

						if(ValueAnim >= Needed)
						{
							Task.Completed();
						}
					}
					Task.Value = (ValueAnim);
					Task.MaxValue = Needed;
				}
			}
		}

		/// <summary>
		/// Uses the animated value, so a goal counts as done only after its animation catches up; a
		/// goal with Needed 0 is done at once.
		/// </summary>
		public bool Completed()
		{
			return ValueAnim >= Needed;
		}
	}
	
	[Serializable]
	public class BoardObjectives
	{
		public BoardObjectiveUpdate Box;
		public BoardObjectiveUpdate Chain;

		public BoardObjectiveUpdate Chests;
		public BoardObjectiveUpdate GoldTile;
		public BoardObjectiveUpdate Ice;
		public BoardObjectiveUpdate Metal;
		public BoardObjectiveUpdate Rock;
		public BoardObjectiveUpdate Token1;
		public string Token1SpriteName;
		public BoardObjectiveUpdate Token2;
		public string Token2SpriteName;
		public BoardObjectiveUpdate Token3;
		public string Token3SpriteName;
		public BoardObjectiveUpdate Wood;
		/// <summary>
		/// Countdown in seconds until the next board recount.
		/// </summary>
		public float NeedCheckValidObjetives = 3.0f;
		public BoardObjectives()
		{
		}

		public void Update()
		{
			Token1.Update();
			Token2.Update();
			Token3.Update();
			Metal.Update();
			GoldTile.Update();
			Chests.Update();
			Box.Update();
			Rock.Update();
			Ice.Update();
			Wood.Update();
			Chain.Update();

			NeedCheckValidObjetives -= Time.deltaTime;
			if(NeedCheckValidObjetives <= 0)
			{
				NeedCheckValidObjetives = 3.0f;

				int totalWoods = 0;
				int totalMetal = 0;
				int totalGold = 0;

				BoardTab tab;
				
				var tabs = Board.board.Tabs;
				
				
				var columns = tabs.GetLength(0);
				var rows = tabs.GetLength(1);
				
				for (int col = 0; col < columns; col++)
				{
					for (int row = 0; row < rows; row++)
					{
						tab = tabs[col,row];

						// Only visible tabs count toward what the board still offers.
						if(tab.Wood && tab.Visible)
							totalWoods++;
						
						if(tab.MetalTile > 0 && tab.Visible)
							totalMetal++;
						
						if(tab.GoldTile > 0 && tab.Visible)
							totalGold++;
					}
				}

				// If fewer matching tiles remain than the goal still needs, the goal is marked
				// fully achieved; for example, Wood with Needed 10, Value 6 and 3 visible wood
				// tabs gives 4 > 3, so Value becomes 10.
				if(Wood.Needed - Wood.Value > totalWoods)
				{
					Wood.Value = Wood.Needed;
				}
				
				if(Metal.Needed - Metal.Value > totalMetal)
				{
					Metal.Value = Metal.Needed;
				}
				
				if(GoldTile.Needed - GoldTile.Value > totalGold)
				{
					GoldTile.Value = GoldTile.Needed;
				}
			}
		}

		public bool Completed()
		{
			return Token1.Completed() && Token2.Completed() && Token3.Completed() && Metal.Completed() && GoldTile.Completed() && Chests.Completed() && Box.Completed() && Rock.Completed() && Ice.Completed() && Wood.Completed() && Chain.Completed();
		}

		/// <summary>
		/// Returns the first button whose Task has no linked Objective, or null when every button
		/// is taken.
		/// </summary>
		public Task EmptyTask(GameObject[] taskButtons)
		{
			foreach(var task in taskButtons)
			{
				if(task.GetComponent<Task>().Objective == null)
				{
					return task.GetComponent<Task>();
				}
			}
			return null;
		}

		public void Start()
		{
			// AvailableTokens needs at least three entries.
			Token1SpriteName = Board.board.AvailableTokens[0];
			Token2SpriteName = Board.board.AvailableTokens[1];
			Token3SpriteName = Board.board.AvailableTokens[2];
			
			var taskButtons = Board.board.taskButtons;
			foreach(var task in taskButtons)
			{
				// Clears earlier links so every button is free before the goals below claim them
				// in this fixed order.
				task.GetComponent<Task>().Objective = null;
			}
			
			if(Token1.Needed > 0)
			{
				Token1.Task = EmptyTask(taskButtons);
				Token1.Task.taskSprite.SetSprite(Token1SpriteName);
				// The translated term is used as a format string, with Needed as argument {0}.
				Token1.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation(Token1SpriteName+"name"),Token1.Needed);
			}
			
			if(Token2.Needed > 0)
			{
				Token2.Task = EmptyTask(taskButtons);
				Token2.Task.taskSprite.SetSprite(Token2SpriteName);
				Token2.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation(Token2SpriteName+"name"),Token2.Needed);
			}
			
			if(Token3.Needed > 0)
			{
				Token3.Task = EmptyTask(taskButtons);
				Token3.Task.taskSprite.SetSprite(Token3SpriteName);
				Token3.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation(Token3SpriteName+"name"),Token3.Needed);
			}
			
			if(GoldTile.Needed > 0)
			{
				GoldTile.Task = EmptyTask(taskButtons);
				GoldTile.Task.taskSprite.SetSprite("gold_tile");
				GoldTile.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskgoldtile"),GoldTile.Needed);
			}
			
			if(Metal.Needed > 0)
			{
				Metal.Task = EmptyTask(taskButtons);
				Metal.Task.taskSprite.SetSprite("metal1");
				Metal.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskmetaltile"),Metal.Needed);
			}
			
			if(Chests.Needed > 0)
			{
				Chests.Task = EmptyTask(taskButtons);
				Chests.Task.taskSprite.SetSprite("chests");
				
				// Exactly one chest uses the singular term; any other count uses the plural one.
				if(Chests.Needed == 1)
				{
					Chests.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskchest"),Chests.Needed);
				}
				else
				{
					Chests.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskchests"),Chests.Needed);
				}
			}
			
			if(Box.Needed > 0)
			{
				Box.Task = EmptyTask(taskButtons);
				Box.Task.taskSprite.SetSprite("box1");
				Box.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskbox"),Box.Needed);
			}
			
			if(Rock.Needed > 0)
			{
				Rock.Task = EmptyTask(taskButtons);
				Rock.Task.taskSprite.SetSprite("rock1");
				Rock.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskrock"),Rock.Needed);
			}
			
			if(Ice.Needed > 0)
			{
				Ice.Task = EmptyTask(taskButtons);
				Ice.Task.taskSprite.SetSprite("ice1");
				Ice.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskice"),Ice.Needed);
			}
			
			if(Wood.Needed > 0)
			{
				Wood.Task = EmptyTask(taskButtons);
				Wood.Task.taskSprite.SetSprite("wood");
				Wood.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskwood"),Wood.Needed);
			}
			
			if(Chain.Needed > 0)
			{
				Chain.Task = EmptyTask(taskButtons);
				Chain.Task.taskSprite.SetSprite("chain1");
				Chain.Task.TaskText = string.Format(LocalizationManager.GetTermTranslation("taskchain"),Chain.Needed);
			}
		}

		/// <summary>
		/// Sets both Value and ValueAnim to Needed, so Completed is true at once and Update no
		/// longer touches the tasks, which means Task.Completed is not called along this path.
		/// </summary>
		public void Skip()
		{
			Token1.Value = Token1.Needed;
			Token2.Value = Token2.Needed;
			Token3.Value = Token3.Needed;
			
			Metal.Value = Metal.Needed;
			GoldTile.Value = GoldTile.Needed;
			Chests.Value = Chests.Needed;
			Box.Value = Box.Needed;
			Rock.Value = Rock.Needed;
			Ice.Value = Ice.Needed;
			Wood.Value = Wood.Needed;
			Chain.Value = Chain.Needed;
			
			Token1.ValueAnim = Token1.Needed;
			Token2.ValueAnim = Token2.Needed;
			Token3.ValueAnim = Token3.Needed;
			
			Metal.ValueAnim = Metal.Needed;
			GoldTile.ValueAnim = GoldTile.Needed;
			Chests.ValueAnim = Chests.Needed;
			Box.ValueAnim = Box.Needed;
			Rock.ValueAnim = Rock.Needed;
			Ice.ValueAnim = Ice.Needed;
			Wood.ValueAnim = Wood.Needed;
			Chain.ValueAnim = Chain.Needed;
		}
	}
}
