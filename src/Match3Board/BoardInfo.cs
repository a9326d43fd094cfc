/*
 * Serializable data record of integer board layout fields and a movement total, with no behaviour
 * of its own.
 */
using System;
using DG.Tweening;
using I2.Loc;
using UnityEngine;

namespace Match3Board
{
	[Serializable]
	public class BoardInfo
	{
		public int Offsetx;
		public int Offsety;
		public int TabHeight;
		public int TabWidth;
		public int TotalColunas;
		public int TotalLinhas;
		public int TotalMovimentos;
	}
}
