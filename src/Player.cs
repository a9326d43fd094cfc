/*
 * Serializable record of one player's progress and settings, whose field initializers give the
 * defaults a new player starts from.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Player {

    public string Name = String.Empty;
    public GameMode GameMode = GameMode.gmChallenge;
    public int Level = 1;
    public float Score = 0;
    public int Gold = 0;
    public int ExtraMoves = 0;
    public Powers Powers = new Powers();
    public Match3Board.MatchMode MatchMode = Match3Board.MatchMode.mmToChoose;
    public List<VillageSave> VillageSaveList = new List<VillageSave>();
    public PlayerMessages Messages;

    /// <summary>
    /// Leaves Messages unset; only the named constructor creates it and its goals.
    /// </summary>
    public Player()
    {

    }

	public Player(string _name)
	{
		Name = _name; 
		Messages = new PlayerMessages ();
        Messages.CreateGoals();
	}

    public string GoldText()
    {
        // Pads with zeros to eight digits, e.g. 1234 gold gives "00001234"; larger values print in
        // full.
        return String.Format("{0:00000000}", Gold); 
    }

}
