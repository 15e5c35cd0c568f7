using System;

/// <summary>
/// One bet area: atariDice 0 bets on the sum (atariNum, '|'-joined), 1-6 on a face, 10 any triple, 11-16 a triple.
/// </summary>
[Serializable]
public class CasinoBetCell
{
    public int id;
    public int atariDice;
    public string atariNum;
    public int odds;
}
