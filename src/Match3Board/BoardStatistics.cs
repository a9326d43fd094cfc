/*
 * Serializable integer counters (Gold, Matchs, Movements, Score), all starting at zero.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

namespace Match3Board
{
	[Serializable]
	public class BoardStatistics
	{
		public int Gold = 0;
		public int Matchs = 0;
		public int Movements = 0;
		public int Score = 0;
	}
}
