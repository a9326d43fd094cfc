/*
 * Declares an empty class whose constructor does nothing.
 */
using Match3Board;
using UnityEngine;
using DG.Tweening;
using PathologicalGames;

public class Helpers  {

	
	public Helpers()
	{

		
	}
}
