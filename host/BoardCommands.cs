// Host commands for the match-3 board of scene "scene1": the mouse on board cells (tap, drag), the grid print (board),
// and the device input the board reads through the stand-ins (shake, tilt, and the EasyTouch pinch, pan, double tap).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using HedgehogTeam.EasyTouch;
using Match3Board;
using UnityEngine;

namespace GameHost
{
	public static class BoardCommands
	{
		static Vector3 hintFrom;
		static bool watching;

		/// <summary>Keeps where the hint arrow stood when it was shown: its bob then moves it on by up to a cell.</summary>
		public static void WatchHint()
		{
			if (watching) return;
			watching = true;
			Engine.Tick += () =>
			{
				LevelInterface li = LevelInterface.instance;
				if (li != null && li.HintArrow != null && li.HintArrow.gameObject.activeInHierarchy && li.HintArrow.TickCount <= Time.deltaTime)
					hintFrom = li.HintArrow.transform.position;
			};
		}

		public static bool Execute(string[] w)
		{
			string cmd = w[0].ToLowerInvariant();
			switch (cmd)
			{
				case "tap":
				case "drag":
					if (w.Length < (cmd == "tap" ? 3 : 5) || w.Length % 2 == 0) throw new ArgumentException("expected COL ROW pairs");
					if (Board.board == null) { Engine.Log("[host] no board"); return true; }
					MoveTo(w[1], w[2]);
					Press(true);
					for (int i = 3; i < w.Length; i += 2) MoveTo(w[i], w[i + 1]);
					Press(false);
					return true;
				case "board":
					Print(Board.board);
					return true;
				case "shake":
					Vector3 rest = Input.acceleration;
					Input.acceleration = rest + new Vector3(3, 0, 0);
					Engine.Step();
					Input.acceleration = rest;
					return true;
				case "tilt":
					Input.deviceOrientation = (DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), w[1], true);
					return true;
				case "pinch": EasyTouch.FirePinch(Number(w[1])); break;
				case "pan": EasyTouch.FireDrag2Fingers(new Vector2(Number(w[1]), Number(w[2]))); break;
				case "doubletap": EasyTouch.FireDoubleTap(Vector2.zero); break;
				default: return false;
			}
			PrintCamera();
			return true;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>Moves the mouse over a cell (its screen point through the board camera) for one frame.</summary>
		static void MoveTo(string col, string row)
		{
			Board b = Board.board;
			Input.SimulateMousePosition(b.BoardCamera.WorldToScreenPoint(b.Tabs[int.Parse(col), int.Parse(row)].transform.position));
			Engine.Step();
		}

		static void Press(bool down)
		{
			Input.SimulateMouseButton(0, down);
			Engine.Step();
		}

		static void PrintCamera()
		{
			if (BoardCamera.instance == null) return;
			Transform t = BoardCamera.instance.transform;
			Engine.Log(string.Format(CultureInfo.InvariantCulture, "[camera] zoom {0:0.00} at ({1:0.#}, {2:0.#})",
				BoardCamera.instance.GetComponent<tk2dCamera>().ZoomFactor, t.position.x, t.position.y));
		}

		/// <summary>The visible cells row by row: the token's sprite ("." when empty), the tile marks (gold layers, wood,
		/// metal state, a lock) and "~" while the token shakes (the pop and chain hint), then the swap hint's arrow, the
		/// goals (counted/needed) and the moves; "no board" when there is no visible cell (no level loaded).</summary>
		static void Print(Board b)
		{
			BoardTab[,] tabs = b == null ? null : b.Tabs;
			int cols = tabs == null ? 0 : tabs.GetLength(0), rows = tabs == null ? 0 : tabs.GetLength(1);
			var visible = Enumerable.Range(0, cols * rows).Where(i => tabs[i % cols, i / cols] != null && tabs[i % cols, i / cols].Visible).ToList();
			if (visible.Count == 0) { Engine.Log("[host] no board"); return; }
			int c0 = visible.Min(i => i % cols), c1 = visible.Max(i => i % cols);
			Engine.Log("[board] " + b.MatchMode + ", " + b.Status + ", level " + Main.main.player.Level + ", " + Main.main.player.GameMode);
			StringBuilder line = new StringBuilder("     ");
			for (int c = c0; c <= c1; c++) line.Append(c.ToString().PadRight(12));
			Engine.Log(line.ToString().TrimEnd());
			for (int r = visible.Min(i => i / cols); r <= visible.Max(i => i / cols); r++)
			{
				line.Clear().Append(r.ToString().PadLeft(3) + "  ");
				for (int c = c0; c <= c1; c++) line.Append((Cell(tabs[c, r]) + " ").PadRight(12));
				Engine.Log(line.ToString().TrimEnd());
			}
			HintArrow arrow = LevelInterface.instance.HintArrow;
			if (arrow.gameObject.activeInHierarchy)
			{
				BoardTab from = visible.Select(i => tabs[i % cols, i / cols]).OrderBy(t => Mathf.Abs(t.transform.position.x - hintFrom.x) + Mathf.Abs(t.transform.position.y - hintFrom.y)).First();
				Engine.Log("hint: arrow " + arrow.Direction + " from " + from.Coluna + " " + from.Linha);
			}
			BoardObjectives o = b.Objectives;
			var goals = new[] { Tuple.Create(o.Token1SpriteName, o.Token1), Tuple.Create(o.Token2SpriteName, o.Token2),
				Tuple.Create(o.Token3SpriteName, o.Token3), Tuple.Create("goldtile", o.GoldTile), Tuple.Create("metal", o.Metal),
				Tuple.Create("chests", o.Chests), Tuple.Create("box", o.Box), Tuple.Create("rock", o.Rock), Tuple.Create("ice", o.Ice),
				Tuple.Create("wood", o.Wood), Tuple.Create("chain", o.Chain) };
			Engine.Log("goals: " + string.Join(", ", goals.Where(g => g.Item2.Needed > 0).Select(g => g.Item1 + " " + g.Item2.Value + "/" + g.Item2.Needed)));
			Engine.Log("moves: " + b.Statistics.Movements + " of " + b.Info.TotalMovimentos + ", score " + b.Statistics.Score + ", gold " + b.Statistics.Gold);
			PrintCamera();
		}

		static string Cell(BoardTab tab)
		{
			if (!tab.Visible) return "#";
			string s = tab.Token != null ? tab.Token.tokenSprite.CurrentSprite.name : ".";
			if (tab.GoldTile > 0) s += "/gold" + (tab.GoldTile > 1 ? tab.GoldTile.ToString() : "");
			if (tab.Wood) s += "/wood";
			if (tab.MetalTile > 0) s += "/metal" + tab.MetalTile;
			if (tab.Token != null && tab.Token.PresoPattern != "") s += "/" + tab.Token.PresoPattern;
			if (tab.Token != null && LeanTween.isTweening(tab.Token.gameObject)) s += "~";
			return s;
		}
	}
}
