using ForieroEngine.Extensions;
using UnityEngine;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

namespace Match3Board
{
    /// <summary>
    /// bsShowing is 0, the default status.
    /// </summary>
    public enum BoardStatus { bsShowing, bsPlaying, bsCompleted }

    public enum MatchMode { mmSwap, mmChain, mmPop, mmToChoose }

}
