using UnityEngine;
using UnityEngine.UI;

// 我的纸牌类
public class Card  {

    public int _number;     // 值
    public CardType _color;     // 颜色

    // ---------------------- 构造函数 -------------------------------
    // number范围 0~51
    // 点数，花色
    public Card(int num)
    {
        // num 0..51 gives _number 1..13 and a suit of 1..4, so none is never produced. For
        // example, 27 gives 2 of Club, and 51 gives 13 of Diamond.
        _number = num % 13 + 1;
        _color = (CardType)(num / 13 + 1);
    }
}
// 花色
public enum CardType
{
    none,
    // 正常色 
    Spades,  // 黑桃
    Heart,   // 红心
    Club,    // 梅花
    Diamond, // 方块
}
