/*
 * Serializable holder for two integer speed settings, defaulting to 5 and 400.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

namespace Match3Board
{
	[Serializable]
	public class BoardConfiguration
	{
		public int FadeOutSpeed = 5;
		public int QuedaSpeed = 400;
	}
}
