/*
 * Two serializable holders that group the scene references for a village hint form and a village
 * buy form, filled in through the Inspector. They contain no behaviour of their own.
 */
using UnityEngine;

/// <summary>
/// Because these classes are serializable, Unity shows and saves their fields inline inside any
/// MonoBehaviour that holds an instance.
/// </summary>
[System.Serializable]
public class VillageHint
{
    public GameObject formHint;
    public TMPro.TextMeshPro hintDescription;
    public tk2dSprite hintSprite;
    public TMPro.TextMeshPro hintTitle;
}

[System.Serializable]
public class VillageBuy
{

    public VillageBuyItem Bt1;
    public VillageBuyItem Bt2;
    public VillageBuyItem Bt3;
    public VillageBuyItem Bt4;

    public VillageBuyItem ActiveButton;

    public GameObject formBuy;
    public tk2dUIItem ButtonBuy;
    public tk2dUIHoverDisabledItem BuyButton;
    public TMPro.TextMeshPro BuyDescription;
    public GameObject BuyExtraMoves;
    public TMPro.TextMeshPro BuyExtraMovesLabel;
    public tk2dSprite BuySprite;
    public TMPro.TextMeshPro BuyTitle;
    public GameObject InssuficientGold;
    public TMPro.TextMeshPro PriceLabel;
    public GameObject UnlockPower;
    public TMPro.TextMeshPro UnlockPowerLabel;
}
